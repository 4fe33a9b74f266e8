// Stand-in for the "Fast Pool" asset's FastPoolManager: one pool per prefab, made on first request, emptied on Engine.Reset.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;

public static class FastPoolManager
{
    private static readonly Dictionary<GameObject, FastPool> pools = new Dictionary<GameObject, FastPool>(ReferenceEqualityComparer.Instance);

    static FastPoolManager()
    {
        Engine.OnReset += () => pools.Clear();
    }

    public static FastPool GetPool(GameObject prefab)
    {
        FastPool pool;
        if (!pools.TryGetValue(prefab, out pool)) pools.Add(prefab, pool = new FastPool(prefab));
        return pool;
    }
}
