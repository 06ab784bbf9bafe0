// Stand-in for HOTween's EaseType, LoopType and PathType enums: the members the game names.
namespace Holoville.HOTween
{
    /// <summary>Every ease plays as linear.</summary>
    public enum EaseType
    {
        Linear,
        EaseInOutSine,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
        EaseInCirc,
        EaseOutBack,
        EaseOutElastic
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>Every path is followed as straight segments.</summary>
    public enum PathType
    {
        Curved
    }
}
