public class TimeBomb : Block
{
    /// <summary>
    /// Counts enabled time bomb blocks, so the goal drops as each one goes back to the pool.
    /// </summary>
    public static int TotalCount { get; private set; }

    void OnEnable()
    {
        TotalCount++;

        JMFRelay.onChangeRemainTimeBomb(TotalCount);
    }

    void OnDisable()
    {
        TotalCount--;

        JMFRelay.onChangeRemainTimeBomb(TotalCount);
    }
}
