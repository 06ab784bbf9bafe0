/*
 * Keeps a static count of currently enabled Collect05 blocks, raised on enable and lowered on
 * disable.
 */
using UnityEngine;

public class Collect05 : Block
{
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
