// Stand-in for 2D Toolkit's tk2dUIScrollableArea: plain, only what the game's scripts call.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    [SerializeField] private float contentLength;

    /// <summary>The length of the scrolled content.</summary>
    public float ContentLength
    {
        get { return contentLength; }
        set { contentLength = value; }
    }
}
