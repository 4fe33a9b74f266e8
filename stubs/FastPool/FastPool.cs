// Stand-in for the "Fast Pool" asset's FastPool: hands out released (inactive) instances of one prefab, or new clones.
using System.Collections.Generic;
using UnityEngine;

public class FastPool
{
    private readonly GameObject prefab;
    private readonly Stack<GameObject> cache = new Stack<GameObject>();

    public FastPool(GameObject prefab)
    {
        this.prefab = prefab;
    }

    /// <summary>A released instance (or a new clone) placed at the given world position and rotation under <paramref name="parent"/>, active.</summary>
    public GameObject FastInstantiate(Vector3 position, Quaternion rotation, Transform parent)
    {
        GameObject go = null;
        while (cache.Count > 0 && go == null) go = cache.Pop();   // instances destroyed meanwhile (scene loads) are skipped
        if (go == null) go = Object.Instantiate(prefab, position, rotation);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.SetActive(true);
        return go;
    }

    /// <summary>Deactivates the instance, takes it off its parent and keeps it for reuse.</summary>
    public void FastDestroy(GameObject go)
    {
        if (go == null) return;
        go.SetActive(false);
        go.transform.SetParent(null, false);
        if (!cache.Contains(go)) cache.Push(go);
    }

    public void FastDestroy<T>(T component) where T : Component
    {
        if (component != null) FastDestroy(component.gameObject);
    }
}
