// Stand-in for the community ObjectPool script (CreatePool, Spawn and Recycle on a prefab's component): a small
// working pool written from the game's calls. A pool keeps inactive copies of its prefab; Spawn wakes one (or makes
// a copy when none is left), Recycle puts a spawned copy back to sleep, and destroys one that no pool gave out.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    static readonly Dictionary<Component, List<Component>> pools = new Dictionary<Component, List<Component>>();
    static readonly Dictionary<Component, Component> spawned = new Dictionary<Component, Component>();

    public static void CreatePool<T>(this T prefab, int initialSize = 0) where T : Component
    {
        List<Component> pool;
        if (!pools.TryGetValue(prefab, out pool)) pools[prefab] = pool = new List<Component>();
        pool.RemoveAll(c => !c);
        while (pool.Count < initialSize)
        {
            var copy = (T)Object.Instantiate(prefab);
            copy.gameObject.SetActive(false);
            pool.Add(copy);
        }
    }

    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        return Spawn(prefab, position, prefab.transform.rotation);
    }

    public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        List<Component> pool;
        if (!pools.TryGetValue(prefab, out pool)) return (T)Object.Instantiate(prefab, position, rotation);
        pool.RemoveAll(c => !c);
        T copy;
        if (pool.Count > 0)
        {
            copy = (T)pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
        }
        else copy = (T)Object.Instantiate(prefab, position, rotation);
        spawned[copy] = prefab;
        copy.gameObject.SetActive(true);
        return copy;
    }

    public static void Recycle<T>(this T obj) where T : Component
    {
        Component prefab;
        if (spawned.TryGetValue(obj, out prefab) && pools.ContainsKey(prefab))
        {
            spawned.Remove(obj);
            obj.gameObject.SetActive(false);
            pools[prefab].Add(obj);
        }
        else Object.Destroy(obj.gameObject);
    }
}
