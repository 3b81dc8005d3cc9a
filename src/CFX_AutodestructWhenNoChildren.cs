/*
 * Destroys the game object in the first frame its transform has no children, which includes the
 * first frame if it started with none.
 */
using UnityEngine;

/// <summary>
/// Automatically destroys the object when it has no children left.
/// </summary>
public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{

	// Lifecycle Event functions

	void Update()
	{
		if (transform.childCount == 0)
        {
            GameObject.Destroy(gameObject);
        }
	}
}
