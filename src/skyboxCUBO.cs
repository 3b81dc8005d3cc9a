/*
 * Sets the object's world rotation to rotacion after every Update, in edit mode too, so rotation
 * changes made during Update are undone each frame.
 */
using UnityEngine;

/// <summary>
/// Keeps the object's rotation fixed at the given euler angles
/// </summary>
 
[ExecuteInEditMode]
public class skyboxCUBO : MonoBehaviour
{
    public Vector3 rotacion = new Vector3(90, 0, 0);

    void Start()
    {
        gameObject.hideFlags = HideFlags.None;
    }

    void LateUpdate()
    {
        this.transform.eulerAngles = rotacion;
    }
}
