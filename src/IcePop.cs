public class IcePop : Block
{
    /// <summary>
    /// Number of IcePop blocks currently enabled. IcePopPiece.CanSpawn uses it.
    /// </summary>
    static public int TotalCount
    { get; private set; }
    #region Unity

    void OnEnable()
    {
        TotalCount++;
    }

    void OnDisable()
    {
        TotalCount--;
    }

    #endregion
}
