/*
 * Declares an empty component; its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour
{
	void Start ()
    {
    }
	void Update ()
    {
    }
}
