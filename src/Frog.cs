public class Frog : Block
{
    /// <summary>
    /// Pieces eaten from matches beside the frog; GameManager lets it jump once this reaches its
    /// frogJumpCount and sets it back to 0 when it has.
    /// </summary>
    public int EatingCount
    { get; set; }

    #region Unity

    public override void Reset()
    {
        base.Reset();
        // A pooled frog starts hungry again.
        EatingCount = 0;
    }

    #endregion
}
