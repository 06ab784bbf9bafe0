/*
 * Keeps a static count of enabled SpiralSnow blocks, raised on enable and lowered on disable.
 */
using UnityEngine;

public class SpiralSnow : Block
{
    public static int TotalCount
    {
        get;
        private set;
    }

    private void OnEnable()
    {
        TotalCount++;
    }

    private void OnDisable()
    {
        TotalCount--;
    }
}
