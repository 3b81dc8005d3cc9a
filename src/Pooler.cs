/*
 * Scene-wide object pool keyed by prefab name. Awake builds one Pool per prefab in ObjectsToPool.
 * Each SpawnObject overload finds the pool by name, takes an inactive or new instance, applies the
 * given transform values and activates it. VanishObjects deactivates instances. Clear only drops
 * them from the pools' lists. The static instance gives Pool a parent transform for new instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pooler : MonoBehaviour
{
    [SerializeField]
    GameObject[] ObjectsToPool;

    /// <summary>
    /// One Pool per ObjectsToPool entry, named after the prefab. When two prefabs share a name,
    /// name lookups reach only the first pool, because every search stops at the first match.
    /// </summary>
    List<Pool> PooledObjects = new List<Pool>();

    public static Pooler instance;

    [HideInInspector]
    public GameObject LastPooledObj;

    void Awake()
    {
        if (instance != null)
        {
            if (instance != this)
            {
                Destroy(this);
            }
        }
        else
        {
            instance = this;
        }

        foreach (GameObject go in ObjectsToPool)
        {
            PooledObjects.Add(new Pool(go.name, go));
        }
    }

    public void SpawnObject(string GameObjectName)
    {
        GameObject go = GetAvailObject(GameObjectName);
        // Null means no pool has that name; the error is already logged, so spawning is skipped.
        if (go != null)
        {
            go.SetActive(true);
        }
    }

    public void SpawnObject(string GameObjectName, Vector3 Position)
    {
        GameObject go = GetAvailObject(GameObjectName);
        {
            if (go != null)
            {
                go.transform.position = Position;
                go.SetActive(true);
            }
        }
    }

    public void SpawnObject(string GameObjectName, Vector3 Position, Vector3 Scale)
    {
        GameObject go = GetAvailObject(GameObjectName);
        {
            if (go != null)
            {
                go.transform.position = Position;
                go.transform.localScale = Scale;
                go.SetActive(true);
            }
        }
    }

    public void SpawnObject(string GameObjectName, Vector3 Position, Quaternion Rotation)
    {
        GameObject go = GetAvailObject(GameObjectName);
        {
            if (go != null)
            {
                go.transform.position = Position;
                go.transform.rotation = Rotation;
                go.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Position, rotation and scale are all set before activation, so the object is already placed
    /// when it becomes active.
    /// </summary>
    public void SpawnObject(string GameObjectName, Vector3 Position, Quaternion Rotation, Vector3 Scale)
    {
        GameObject go = GetAvailObject(GameObjectName);
        if (go != null)
        {
            go.transform.position = Position;
            go.transform.rotation = Rotation;
            go.transform.localScale = Scale;
            go.SetActive(true);
        }
    }

    public void VanishObjects()
    {
        foreach (Pool pool in PooledObjects)
        {
            pool.Deactivate();
        }
    }

    public void VanishObjects(string ObjectName)
    {
        foreach (Pool pool in PooledObjects)
        {
            if (pool.PoolName == ObjectName)
            {
                pool.Deactivate();
                break;
            }
        }
    }

    /// <summary>
    /// Forgets the tracked instances without deactivating or destroying them. They stay in the
    /// scene but are no longer reused or reached by VanishObjects.
    /// </summary>
    public void Clear()
    {
        foreach (Pool pool in PooledObjects)
        {
            pool.ClearPool();
        }
    }

    public void Clear(string ObjectName)
    {
        foreach (Pool pool in PooledObjects)
        {
            if (pool.PoolName == ObjectName)
            {
                pool.ClearPool();
                break;
            }
        }
    }

    private GameObject GetAvailObject(string ObjectName)
    {
        foreach (Pool pool in PooledObjects)
        {
            if (pool.PoolName == ObjectName)
            {
                LastPooledObj = pool.GetAvailObject();
                return LastPooledObj;
            }
        }
        Debug.LogError("No Object With That Name Has Been Added To The Pooler");
        return null;
    }
}
