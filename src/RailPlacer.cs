using System.Collections.Generic;
using UnityEngine;


#if UNITY_EDITOR
using UnityEditor;

#endif

[ExecuteInEditMode]
public class RailPlacer : MonoBehaviour
{

    [SerializeField] private List<Transform> Rails = new List<Transform>();

    

    public bool MakeStatic;

    private float Distance;

    public bool InvertDirection;
    public enum Axis
    {
        X,
        Y,
        Z
    }

    public Axis SelectedAxis;

    public int Number;

    public GameObject Prefab;

    public Vector3 Scale;

    private void OnEnable()
    {
        if(Application.isPlaying)
        {
            if(MakeStatic)
            {
                foreach(Transform Rail in Rails)
                {
                   Rail.gameObject.isStatic = true;
                }
            }
        }
    }

}
