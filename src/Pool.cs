/*
 * Keeps reusable instances of one prefab under a name. A request returns the first inactive
 * instance, or creates a new one under the Pooler singleton when every instance is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool
{
    public string PoolName;
    GameObject Prefab;
    List<GameObject> SpawnedObjs = new List<GameObject>();

    public Pool(string Name, GameObject PooledObj)
    {
        PoolName = Name;
        Prefab = PooledObj;
    }

    public void Deactivate()
    {
        foreach (GameObject go in SpawnedObjs)
        {
            go.SetActive(false);
        }
    }

    public void ClearPool()
    {
        SpawnedObjs.Clear();
    }

    public GameObject GetAvailObject()
    {
        foreach (GameObject go in SpawnedObjs)
        {
            if (!go.activeSelf)
            {
                return go;
            }
        }

        // Needs Pooler.instance to be set already; Pooler.Awake assigns it.
        GameObject ob = GameObject.Instantiate(Prefab, Pooler.instance.transform);
        SpawnedObjs.Add(ob);
        return ob;
    }
}
