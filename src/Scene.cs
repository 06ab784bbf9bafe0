using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads scenes and popups by name through Resources and keeps the popup stack. Input (taps and
/// the back key) is off while the scene is locked or blocked.
/// </summary>
public static class Scene
{
    static MonoBehaviour current;
    static readonly List<MonoBehaviour> popups = new List<MonoBehaviour>();
    static readonly List<Action<object>> callbacks = new List<Action<object>>();
    /// <summary>
    /// One instance per popup name, kept inactive while closed so its Invokes still run.
    /// </summary>
    static readonly Dictionary<string, GameObject> popupObjects = new Dictionary<string, GameObject>();
    static Driver driver;
    static bool locked;
    static bool blocked;

    static Scene()
    {
        tk2dUIItem.InputEnabled = () => !IsBlocked;
        Engine.Resetting += () =>
        {
            current = null;
            popups.Clear();
            callbacks.Clear();
            popupObjects.Clear();
            driver = null;
            locked = false;
            blocked = false;
            Message = null;
        };
    }

    /// <summary>
    /// The open popups, bottom first.
    /// </summary>
    public static IList<MonoBehaviour> Popups
    {
        get { return popups; }
    }

    /// <summary>
    /// The text shown by LockWithMsg or BlockWithMsg; null when none.
    /// </summary>
    public static string Message { get; private set; }

    public static bool IsBlocked
    {
        get { return locked || blocked; }
    }

    /// <summary>
    /// The scene's own camera: the first one in the scene that is not under an overlay.
    /// </summary>
    public static Camera SceneCamera
    {
        get
        {
            if (current == null)
            {
                return null;
            }
            foreach (var cam in current.GetComponentsInChildren<Camera>(true))
            {
                var t = cam.transform;
                while (t != null && t.GetComponent<IUIOverlay>() == null)
                {
                    t = t.parent;
                }
                if (t == null)
                {
                    return cam;
                }
            }
            return null;
        }
    }

    public static MonoBehaviour CurrentScene()
    {
        return current;
    }

    public static void ChangeTo(string name, object param)
    {
        if (driver == null)
        {
            driver = new GameObject("Scene").AddComponent<Driver>();
        }

        // Popups left open are closed without their callbacks; queued ones are dropped.
        while (popups.Count > 0)
        {
            TakeTopPopup();
        }
        PopupQueue.Clear();

        if (current != null)
        {
            ((IGameScene)current).OnLeaveScene();
            foreach (var overlay in current.GetComponentsInChildren<IUIOverlay>(true))
            {
                overlay.OnLeaveUIOveray();
            }
            current.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(current.gameObject);
        }

        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(name));
        go.SetActive(true);
        current = (MonoBehaviour)go.GetComponent<IGameScene>();

        ((IGameScene)current).OnEnterScene(param);
        foreach (var overlay in go.GetComponentsInChildren<IUIOverlay>(true))
        {
            overlay.OnEnterUIOveray(param);
        }
    }

    public static void ShowPopup(string name, object param = null, Action<object> callback = null)
    {
        GameObject go;
        if (!popupObjects.TryGetValue(name, out go) || go == null)
        {
            go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(name));
            popupObjects[name] = go;
        }
        go.SetActive(true);

        var popup = (MonoBehaviour)go.GetComponent<IPopupWnd>();
        popups.Add(popup);
        callbacks.Add(callback);
        ((IPopupWnd)popup).OnEnterPopup(param);
    }

    /// <summary>
    /// Closes the top popup and hands the result to its callback; when no popup is left, the next
    /// queued one opens.
    /// </summary>
    public static void ClosePopup(object result = null)
    {
        if (popups.Count == 0)
        {
            return;
        }

        var callback = TakeTopPopup();
        if (callback != null)
        {
            callback(result);
        }

        if (popups.Count == 0)
        {
            PopupQueue.ShowNext();
        }
    }

    static Action<object> TakeTopPopup()
    {
        int top = popups.Count - 1;
        var popup = popups[top];
        var callback = callbacks[top];
        popups.RemoveAt(top);
        callbacks.RemoveAt(top);

        ((IPopupWnd)popup).OnLeavePopup();
        popup.gameObject.SetActive(false);
        return callback;
    }

    /// <summary>
    /// Sends the message to the handler of type T in the current scene or its overlays.
    /// </summary>
    public static void SendMessage<T>(string methodName, object param) where T : MonoBehaviour
    {
        var handler = current.GetComponentInChildren<T>(true);
        handler.SendMessage(methodName, param);
    }

    public static void Lock()
    {
        locked = true;
    }

    public static void Unlock()
    {
        locked = false;
    }

    public static void LockWithMsg(string msg)
    {
        locked = true;
        Message = msg;
    }

    public static void UnlockWithMsg()
    {
        locked = false;
        Message = null;
    }

    /// <summary>
    /// Blocks input with a message over the given camera.
    /// </summary>
    public static void BlockWithMsg(string msg, Camera cam)
    {
        blocked = true;
        Message = msg;
    }

    public static void UnBlock(Camera cam)
    {
        blocked = false;
        Message = null;
    }

    /// <summary>
    /// Sends the back key to the top popup, else to the scene, while input is on.
    /// </summary>
    class Driver : MonoBehaviour
    {
        void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Escape) || IsBlocked)
            {
                return;
            }
            if (popups.Count > 0)
            {
                popups[popups.Count - 1].SendMessage("OnEscape", null, SendMessageOptions.DontRequireReceiver);
            }
            else if (current != null)
            {
                current.SendMessage("OnEscape", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
