// Stand-in for 2D Toolkit's tk2dUIToggleButton: a click flips IsOn and sends the toggle message.
using UnityEngine;

public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
    [SerializeField] private bool isOn;

    /// <summary>The object the toggle message is sent to, with this toggle as argument (null = none).</summary>
    public GameObject sendMessageTarget;
    public string SendMessageOnToggleMethodName = "";

    /// <summary>Setting it sends nothing.</summary>
    public bool IsOn
    {
        get { return isOn; }
        set { isOn = value; }
    }

    /// <summary>A tap on the toggle, through its uiItem (or the item on this object) when it has one.</summary>
    public bool SimulateClick()
    {
        tk2dUIItem item = uiItem != null ? uiItem : GetComponent<tk2dUIItem>();
        if (item == null)
        {
            if (!tk2dUIItem.CanTap(gameObject))
            {
                return false;
            }
            Flip();
            return true;
        }
        bool accepted = item.SimulateClick();
        if (accepted && item.gameObject != gameObject)
        {
            Flip();
        }
        return accepted;
    }

    internal void Flip()
    {
        isOn = !isOn;
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnToggleMethodName))
        {
            sendMessageTarget.SendMessage(SendMessageOnToggleMethodName, this);
        }
    }
}
