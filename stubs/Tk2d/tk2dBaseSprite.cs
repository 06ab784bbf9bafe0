// Stand-in for 2D Toolkit's tk2dBaseSprite: the sprite name, colour and scale shared by tk2dSprite and tk2dSlicedSprite.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName { get; set; } = "";

    public Color color { get; set; } = Color.white;

    public Vector3 scale { get; set; } = Vector3.one;

    /// <summary>Shows the named sprite; every name is taken.</summary>
    public bool SetSprite(string name)
    {
        spriteName = name;
        return true;
    }
}
