// Stand-in for HOTween's EaseType, LoopType and PathType enums: the members the game names.
namespace Holoville.HOTween
{
    /// <summary>Kept for the callers; every ease plays as linear.</summary>
    public enum EaseType
    {
        Linear,
        EaseInSine,
        EaseOutSine,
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

    /// <summary>Kept for the callers; every path is followed as straight segments.</summary>
    public enum PathType
    {
        Linear,
        Curved
    }
}
