// Stand-in for 2D Toolkit's tk2dUIItem: a button that a tap (SimulateClick) presses, raising its events and message.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    /// <summary>Asked before every click; the game's framework sets it (null = input allowed).</summary>
    public static Func<bool> InputEnabled;

    /// <summary>The object the click message is sent to, with this item as argument (null = none).</summary>
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";

    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action OnRelease;

    /// <summary>A tap: OnDown, OnUp, OnClick and message, a toggle here flips, OnRelease; false while inactive, collider off or input off.</summary>
    public bool SimulateClick()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (!gameObject.activeInHierarchy || box != null && !box.enabled || InputEnabled != null && !InputEnabled())
        {
            return false;
        }
        OnDown?.Invoke();
        OnUp?.Invoke();
        OnClick?.Invoke();
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
        {
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
        }
        GetComponent<tk2dUIToggleButton>()?.Flip();
        OnRelease?.Invoke();
        return true;
    }
}
