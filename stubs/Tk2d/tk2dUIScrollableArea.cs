// Stand-in for 2D Toolkit's tk2dUIScrollableArea: plain, only what the game's scripts call.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    public float ContentLength { get; set; }
}
