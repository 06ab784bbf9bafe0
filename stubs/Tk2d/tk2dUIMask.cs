// Stand-in for 2D Toolkit's tk2dUIMask: a rectangle that hides what lies behind it.
using UnityEngine;

public class tk2dUIMask : MonoBehaviour
{
    public Vector2 size = new Vector2(1f, 1f);

    /// <summary>Rebuilds the mask mesh on the toolkit; here the size is used as it is set.</summary>
    public void Build()
    {
    }
}
