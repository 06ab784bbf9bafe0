/*
 * Keeps a static count of currently enabled CollectPenguin blocks, raised on enable and lowered on
 * disable.
 */
using UnityEngine;

public class CollectPenguin : Block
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
