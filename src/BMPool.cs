using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses objects made from the prefabs that Resources loads by name. Each object is named after
/// its prefab, so Abandon knows where to park it and GetItem(go.name) makes another of the same.
/// </summary>
public static class BMPool
{
    static readonly Dictionary<string, Stack<GameObject>> parked = new Dictionary<string, Stack<GameObject>>();

    static BMPool()
    {
        Engine.Resetting += () => parked.Clear();
    }

    public static T GetItem<T>(string name, Transform parent = null) where T : Component
    {
        return GetItem(name, parent).GetComponent<T>();
    }

    /// <summary>
    /// A parked object of that prefab (or a new one) under parent, active and Reset.
    /// </summary>
    public static GameObject GetItem(string name, Transform parent = null)
    {
        GameObject go = null;
        Stack<GameObject> stack;
        // Parked objects destroyed with their parent are skipped.
        while (go == null && parked.TryGetValue(name, out stack) && stack.Count > 0)
        {
            go = stack.Pop();
        }

        if (go == null)
        {
            go = (GameObject)Object.Instantiate(Resources.Load(name), parent);
            go.name = name;
        }
        else
        {
            go.transform.parent = parent;
        }
        go.SetActive(true);

        var recycler = go.GetComponent<BMRecycler>();
        if (recycler != null)
        {
            recycler.Reset();
        }
        return go;
    }

    /// <summary>
    /// Releases, hides and parks the object for reuse.
    /// </summary>
    public static void Abandon(GameObject go)
    {
        Stack<GameObject> stack;
        if (!parked.TryGetValue(go.name, out stack))
        {
            stack = new Stack<GameObject>();
            parked[go.name] = stack;
        }
        // An object abandoned twice is parked once.
        if (stack.Contains(go))
        {
            return;
        }

        var recycler = go.GetComponent<BMRecycler>();
        if (recycler != null)
        {
            recycler.Release();
        }
        go.SetActive(false);
        stack.Push(go);
    }
}
