// Stand-in for DOTween's Ease, LoopType and RotateMode enums and its TweenCallback delegate.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Kept for the callers; every ease plays as linear.</summary>
    public enum Ease
    {
        Unset,
        Linear,
        InCirc,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>Fast turns the short way; FastBeyond360 turns the full way to the angles; the Add modes turn by them.</summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }
}
