/// <summary>
/// Two results, CLOSE as 0 and PLAY as 1.
/// </summary>
public enum READY_RESULT
{
    CLOSE,
    PLAY,
}
