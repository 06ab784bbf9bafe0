/*
 * Keeps a static count of currently enabled Collect04 blocks, raised on enable and lowered on
 * disable.
 */
using UnityEngine;

public class Collect04 : Block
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
