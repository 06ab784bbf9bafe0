public class Jollyfish : Block
{
    /// <summary>
    /// Number of Jollyfish blocks currently enabled, of both jollyfish pieces. Their CanSpawn uses it.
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
