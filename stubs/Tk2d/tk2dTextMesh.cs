// Stand-in for 2D Toolkit's tk2dTextMesh: plain, only what the game's scripts call.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = "";

    public Color color { get; set; } = Color.white;

    public Vector3 scale { get; set; } = Vector3.one;

    /// <summary>Rebuilds the mesh on the toolkit; here the text is shown as it is set.</summary>
    public void Commit()
    {
    }
}
