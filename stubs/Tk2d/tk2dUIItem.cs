// Stand-in for 2D Toolkit's tk2dUIItem: a button that a tap (SimulateClick) presses, raising its events and messages.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    /// <summary>Asked before every click; the game's framework sets it (null = input allowed).</summary>
    public static Func<bool> InputEnabled;

    /// <summary>The object the messages below are sent to, with this item as argument (null = none).</summary>
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";
    public string SendMessageOnReleaseMethodName = "";

    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action OnRelease;

    /// <summary>
    /// A tap on the item: OnDown, OnUp, OnClick (and a toggle button on this object flips), then
    /// OnRelease, each followed by its message. Refused (false) while the object is inactive, its
    /// BoxCollider is disabled or input is off.
    /// </summary>
    public bool SimulateClick()
    {
        if (!CanTap(gameObject))
        {
            return false;
        }
        Raise(OnDown, SendMessageOnDownMethodName);
        Raise(OnUp, SendMessageOnUpMethodName);
        Raise(OnClick, SendMessageOnClickMethodName);
        tk2dUIToggleButton toggle = GetComponent<tk2dUIToggleButton>();
        if (toggle != null && (toggle.uiItem == null || toggle.uiItem == this))
        {
            toggle.Flip();
        }
        Raise(OnRelease, SendMessageOnReleaseMethodName);
        return true;
    }

    internal static bool CanTap(GameObject go)
    {
        if (!go.activeInHierarchy)
        {
            return false;
        }
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box != null && !box.enabled)
        {
            return false;
        }
        return InputEnabled == null || InputEnabled();
    }

    private void Raise(Action handler, string methodName)
    {
        handler?.Invoke();
        if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
        {
            sendMessageTarget.SendMessage(methodName, this);
        }
    }
}
