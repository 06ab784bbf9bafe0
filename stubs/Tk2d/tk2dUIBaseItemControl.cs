// Stand-in for 2D Toolkit's tk2dUIBaseItemControl: a control driven by a tk2dUIItem.
using UnityEngine;

public class tk2dUIBaseItemControl : MonoBehaviour
{
    public tk2dUIItem uiItem;
}
