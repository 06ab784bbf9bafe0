// Stand-in for 2D Toolkit's tk2dUIToggleButton: a click on its item flips IsOn and sends the toggle message.
using UnityEngine;

public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
    /// <summary>The object the toggle message is sent to, with this toggle as argument (null = none).</summary>
    public GameObject sendMessageTarget;
    public string SendMessageOnToggleMethodName = "";

    /// <summary>Setting it sends nothing.</summary>
    public bool IsOn { get; set; }

    internal void Flip()
    {
        IsOn = !IsOn;
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnToggleMethodName))
        {
            sendMessageTarget.SendMessage(SendMessageOnToggleMethodName, this);
        }
    }
}
