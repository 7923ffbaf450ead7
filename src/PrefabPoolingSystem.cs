/*
 * Keeps reusable prefab instances in static state that the whole program shares. Spawn pops a
 * parked instance of the prefab, or instantiates a new one, and then calls Spawned on its poolable
 * components. Despawn deactivates an instance, calls Despawned and pushes it back onto its
 * prefab's stack. Each instance made here is recorded with its prefab, which is how Despawn tells
 * pooled objects from foreign ones.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool per prefab. Spawn hands out a parked instance or a new one, Despawn parks it again.
/// </summary>
public static class PrefabPoolingSystem
{
    /// <summary>
    /// For each prefab, a last-in-first-out stack of inactive instances waiting to be reused.
    /// </summary>
    private static readonly Dictionary<GameObject, Stack<GameObject>> _parkedByPrefab =
        new Dictionary<GameObject, Stack<GameObject>>();
    /// <summary>
    /// Maps each instance made here back to its prefab, so Despawn knows which stack it returns to.
    /// </summary>
    private static readonly Dictionary<GameObject, GameObject> _prefabOfInstance =
        new Dictionary<GameObject, GameObject>();
    /// <summary>
    /// Mirrors the contents of all the stacks for quick lookup, so despawning the same instance
    /// twice does not push it twice.
    /// </summary>
    private static readonly HashSet<GameObject> _parked = new HashSet<GameObject>();
    private static readonly List<GameObject> _made = new List<GameObject>();

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        var parked = Parked(prefab);
        GameObject go = null;
        // Instances destroyed with their scene are dropped, never handed out.
        while (parked.Count > 0 && go == null)
        {
            go = parked.Pop();
            _parked.Remove(go);
        }

        if (go == null)
        {
            go = Make(prefab, position, rotation);
        }
        else
        {
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.SetActive(true);
        }

        // This runs after activation, and without the include-inactive flag only components on
        // active objects under go are notified.
        foreach (var poolable in go.GetComponentsInChildren<IPoolableComponent>())
        {
            poolable.Spawned();
        }

        return go;
    }

    /// <summary>
    /// An instance already parked is left alone; an object that no pool made is destroyed.
    /// </summary>
    public static void Despawn(GameObject go)
    {
        if (!_prefabOfInstance.TryGetValue(go, out var prefab))
        {
            Object.Destroy(go);
            return;
        }

        if (_parked.Contains(go))
        {
            return;
        }

        go.SetActive(false);
        // The include-inactive flag is needed because go was just deactivated; without it, no
        // component would be found.
        foreach (var poolable in go.GetComponentsInChildren<IPoolableComponent>(true))
        {
            poolable.Despawned();
        }

        Park(prefab, go);
    }

    public static void Prespawn(GameObject prefab, int count)
    {
        for (var i = 0; i < count; i++)
        {
            // Prespawned instances start at the prefab's own position and rotation; Spawn moves
            // them when it hands them out.
            var go = Make(prefab, prefab.transform.position, prefab.transform.rotation);
            go.SetActive(false);
            Park(prefab, go);
        }
    }

    /// <summary>
    /// Every instance that the pools made since the last Reset.
    /// </summary>
    public static List<GameObject> GetAllPrespownGO()
    {
        return new List<GameObject>(_made);
    }

    /// <summary>
    /// Only the bookkeeping is forgotten, not the instances themselves; a later Despawn of one of
    /// them destroys it, because it is no longer known.
    /// </summary>
    public static void Reset()
    {
        _parkedByPrefab.Clear();
        _prefabOfInstance.Clear();
        _parked.Clear();
        _made.Clear();
    }

    private static GameObject Make(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        var go = Object.Instantiate(prefab, position, rotation);
        _prefabOfInstance.Add(go, prefab);
        _made.Add(go);
        return go;
    }

    private static Stack<GameObject> Parked(GameObject prefab)
    {
        if (!_parkedByPrefab.TryGetValue(prefab, out var parked))
        {
            parked = new Stack<GameObject>();
            _parkedByPrefab.Add(prefab, parked);
        }

        return parked;
    }

    private static void Park(GameObject prefab, GameObject go)
    {
        Parked(prefab).Push(go);
        _parked.Add(go);
    }
}
