// Stand-in for 2D Toolkit's tk2dSlicedSprite: a sprite stretched to its dimensions.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] private Vector2 _dimensions = new Vector2(50f, 50f);

    /// <summary>The size in pixels.</summary>
    public Vector2 dimensions
    {
        get { return _dimensions; }
        set { _dimensions = value; }
    }
}
