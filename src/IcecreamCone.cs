public class IcecreamCone : Block
{
    /// <summary>
    /// Number of IcecreamCone blocks currently enabled. IcecreamConePiece.CanSpawn uses it.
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
