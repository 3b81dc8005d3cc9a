/*
 * Waits eight seconds of game time, starts one asynchronous load of GameManager.levelnum once
 * streaming allows it, then stretches the bar to the stream progress.
 */
using UnityEngine;

public class loading : MonoBehaviour
{
    public GameObject barraloading;
    bool levelcargado;
    float delay;
    bool admostrado;
    void Start()
    {
        // Reset here because a timeScale of zero left by an earlier scene would keep deltaTime at
        // zero, and the delay would never grow.
        Time.timeScale = 1;
    }

    // Update is called once per frame
    void Update ()
    {
        delay += 1 * Time.deltaTime;

        if (delay < 8)
            return;

        if (WebGLLevelStreaming.CanStreamedLevelBeLoaded(GameManager.levelnum) && !levelcargado)
        {
            Application.LoadLevelAsync(GameManager.levelnum);
            levelcargado = true;
        }
        else
        {

            barraloading.transform.localScale = new Vector3(WebGLLevelStreaming.GetStreamProgressForLevel(GameManager.levelnum), 1,1);
        }
    }
}
