/*
 * Object pool as extension methods: Spawn reuses an inactive instance of the prefab, or makes a
 * new one, at the given pose; Recycle switches a pooled instance off so Spawn can reuse it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    private static Dictionary<Transform, List<Transform>> pools = new Dictionary<Transform, List<Transform>>();
    private static HashSet<Transform> pooled = new HashSet<Transform>();

    public static Transform Spawn(this Transform prefab, Vector3 position)
    {
        return Spawn(prefab, position, prefab.rotation);
    }

    public static Transform Spawn(this Transform prefab, Vector3 position, Quaternion rotation)
    {
        List<Transform> pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new List<Transform>();
            pools[prefab] = pool;
        }

        // Instances destroyed with their scene leave the pool.
        pooled.RemoveWhere(t => !t);
        pool.RemoveAll(t => !t);

        Transform instance = pool.Find(t => !t.gameObject.activeSelf);
        if (!instance)
        {
            instance = Object.Instantiate(prefab);
            pool.Add(instance);
            pooled.Add(instance);
        }

        instance.position = position;
        instance.rotation = rotation;
        instance.gameObject.SetActive(true);
        return instance;
    }

    // Objects that no pool made are destroyed instead.
    public static void Recycle(this GameObject obj)
    {
        if (pooled.Contains(obj.transform))
        {
            obj.SetActive(false);
        }
        else
        {
            Object.Destroy(obj);
        }
    }
}
