/*
 * Runs in the editor as well as in play mode; on each enable it gives every found Text the font F
 * and enlarges the ones it changes.
 */
using UnityEngine;
using UnityEngine.UI;

 
 
[ExecuteInEditMode]
public class Assign_Font : MonoBehaviour {
     
    public Font F;
    public Text[] Objs;
    private int CurrentSize;

    void OnEnable()
    {
        if (F)
        {
            Objs = FindObjectsOfType<Text>();
            foreach (Text obj in Objs)
            {
                if (obj.font != F)
                {
                    obj.font = F;
                    CurrentSize = obj.fontSize;
                    // Adds a quarter with integer division, so 20 becomes 25 and 14 becomes 17.
                    CurrentSize = CurrentSize + CurrentSize / 4;
                    obj.fontSize = CurrentSize;
                }
                print("Done");
            }            
        }
    }



     
     
}
