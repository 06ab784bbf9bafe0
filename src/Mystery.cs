/*
 * Counts enabled Mystery blocks in a shared static total and sends the new total through JMFRelay
 * on every enable and disable.
 */
using UnityEngine;


public class Mystery : Block
{
    public static int TotalCount { get; private set; }

    void OnEnable()
    {
        TotalCount++;

        // 알림발송.
        JMFRelay.onChangeRemainMystery(TotalCount);
    }

    void OnDisable()
    {
        TotalCount--;

		// 알림발송.
		JMFRelay.onChangeRemainMystery(TotalCount);
    }
}
