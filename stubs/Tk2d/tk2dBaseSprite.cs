// Stand-in for 2D Toolkit's tk2dBaseSprite: the sprite name, colour and scale shared by tk2dSprite and tk2dSlicedSprite.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] private string _spriteName = "";
    [SerializeField] private Color _color = Color.white;
    [SerializeField] private Vector3 _scale = Vector3.one;

    /// <summary>The name of the sprite shown from the collection.</summary>
    public string spriteName
    {
        get { return _spriteName; }
        set { _spriteName = value; }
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

    /// <summary>Shows the named sprite; every name is taken.</summary>
    public bool SetSprite(string name)
    {
        spriteName = name;
        return true;
    }
}
