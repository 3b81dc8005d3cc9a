/*
 * Displays a smoothed frame time and frame rate in the Text on this object, refreshing once scaled
 * time passes UpdateInterval.
 */
using UnityEngine;

public class FPSScript : MonoBehaviour {
    private float deltaTime = 0.0f;
    UnityEngine.UI.Text mytxt;
    private float Displaytime = 10f;
    [SerializeField]
    private float UpdateInterval = 0;
    public static string displayText;
    void Start()
    {
        mytxt = GetComponent<UnityEngine.UI.Text>();
    }
    void Update()
    {
        // Moves a tenth of the way toward each new unscaled frame time: a 16 ms average and a 26
        // ms frame give 17 ms.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        if (Displaytime > UpdateInterval)
        {
            mytxt.text = text;
            Displaytime = 0f;
        }
        Displaytime += Time.deltaTime;
    }
}
