/// <summary>
/// Two named results, CLOSE and REPLAY, numbered 0 and 1.
/// </summary>
public enum FAIL_RESULT
{
    CLOSE,
    REPLAY,
}
