// Stand-in for DOTween's Ease and RotateMode enums.
namespace DG.Tweening
{
    /// <summary>Every ease plays as linear.</summary>
    public enum Ease
    {
        Linear,
        InCirc,
        InBack,
        OutBack
    }

    /// <summary>Turns the full way to the angles.</summary>
    public enum RotateMode
    {
        FastBeyond360
    }
}
