/*
 * Keeps a static count of enabled Penguin blocks, rising on enable and falling on disable.
 */
using UnityEngine;


public class Penguin : Block
{
    public static int TotalCount { get; private set; }

    void OnEnable()
    {
        TotalCount++;
    }

    void OnDisable()
    {
        TotalCount--;
    }
}
