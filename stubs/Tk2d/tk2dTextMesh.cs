// Stand-in for 2D Toolkit's tk2dTextMesh: plain, only what the game's scripts call.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] private string _text = "";
    [SerializeField] private Color _color = Color.white;
    [SerializeField] private Vector3 _scale = Vector3.one;

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    /// <summary>Rebuilds the mesh on the toolkit; here the text is shown as it is set.</summary>
    public void Commit()
    {
    }
}
