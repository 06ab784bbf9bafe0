using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a popup at once when none is open, else after the open ones have closed.
/// </summary>
public static class PopupQueue
{
    static readonly Queue<(string name, object param, Action<object> callback)> popups = new Queue<(string, object, Action<object>)>();

    static PopupQueue()
    {
        Engine.Resetting += Clear;
    }

    public static void Show(string name, object param = null, Action<object> callback = null)
    {
        if (Scene.Popups.Count == 0)
        {
            Scene.ShowPopup(name, param, callback);
        }
        else
        {
            popups.Enqueue((name, param, callback));
        }
    }

    /// <summary>
    /// Called by Scene when the last open popup has closed.
    /// </summary>
    internal static void ShowNext()
    {
        if (popups.Count > 0)
        {
            var next = popups.Dequeue();
            Scene.ShowPopup(next.name, next.param, next.callback);
        }
    }

    internal static void Clear()
    {
        popups.Clear();
    }
}
