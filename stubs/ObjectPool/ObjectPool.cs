// Stand-in for the object-pooling asset (ObjectPool, ObjectPoolExtensions): a small working pool.
// Spawn reuses a recycled instance of the prefab or instantiates it; Recycle deactivates an instance for
// reuse (an object the pool did not spawn is destroyed). The startup pools list the prefabs found by name.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    [Serializable]
    public class StartupPool
    {
        public GameObject prefab;
    }

    static ObjectPool _instance;

    public StartupPool[] startupPools = new StartupPool[0];

    readonly Dictionary<GameObject, List<GameObject>> recycled = new Dictionary<GameObject, List<GameObject>>();
    readonly Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();

    public static ObjectPool instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ObjectPool>();
                if (_instance == null)
                {
                    _instance = new GameObject("ObjectPool").AddComponent<ObjectPool>();
                }
            }
            return _instance;
        }
    }

    public static GameObject findPrefabByName(string name)
    {
        foreach (StartupPool pool in instance.startupPools)
        {
            if (pool.prefab != null && pool.prefab.name == name)
            {
                return pool.prefab;
            }
        }
        return null;
    }

    public static GameObject findPrefabByName(GameObject obj)
    {
        return findPrefabByName(obj.name);
    }

    public static void RecycleAll()
    {
        foreach (GameObject obj in new List<GameObject>(instance.spawned.Keys))
        {
            Recycle(obj);
        }
    }

    internal static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        List<GameObject> list;
        GameObject obj = null;
        if (instance.recycled.TryGetValue(prefab, out list))
        {
            list.RemoveAll(o => o == null);
            if (list.Count > 0)
            {
                obj = list[0];
                list.RemoveAt(0);
            }
        }
        if (obj == null)
        {
            obj = Instantiate(prefab);
        }
        obj.transform.parent = parent;
        obj.transform.localPosition = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
        instance.spawned[obj] = prefab;
        return obj;
    }

    internal static void Recycle(GameObject obj)
    {
        GameObject prefab;
        if (!instance.spawned.TryGetValue(obj, out prefab))
        {
            Destroy(obj);
            return;
        }
        instance.spawned.Remove(obj);
        if (obj == null)
        {
            return;
        }
        obj.SetActive(false);
        if (!instance.recycled.ContainsKey(prefab))
        {
            instance.recycled[prefab] = new List<GameObject>();
        }
        instance.recycled[prefab].Add(obj);
    }
}

public static class ObjectPoolExtensions
{
    public static GameObject Spawn(this GameObject prefab)
    {
        return ObjectPool.Spawn(prefab, null, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        return ObjectPool.Spawn(prefab, null, position, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return ObjectPool.Spawn(prefab, null, position, rotation);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
    {
        return ObjectPool.Spawn(prefab, parent, position, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        return ObjectPool.Spawn(prefab, parent, position, rotation);
    }

    public static void Recycle(this GameObject obj)
    {
        ObjectPool.Recycle(obj);
    }
}
