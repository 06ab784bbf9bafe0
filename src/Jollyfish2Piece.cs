/*
 * Jollyfish blocker spawn rule driven by relay events, using egg-effect variant 1. OnGameReady
 * resets the counters, each player move advances interval while on-board jollyfish are below
 * maxCount, and CanSpawn grants spawns once interval reaches the level setting. OnBoardStable
 * refills the per-settle budget and restarts interval after any granted spawn. It reports
 * BLOCKER_TYPE.JOLLYFISH, so it reads the same blockerInfos entry as JollyfishPiece but keeps its
 * own counters.
 */
using UnityEngine;

public class Jollyfish2Piece : BlockerPiece
{
    /// <summary>
    /// Set by CanSpawn and consumed by OnBoardStable to restart interval.
    /// </summary>
    private bool spawned;
    private int interval;

    /// <summary>
    /// Spawns still allowed before the board next settles.
    /// </summary>
    private int spawnableCount;

    public override BLOCKER_TYPE Type { get { return BLOCKER_TYPE.JOLLYFISH; } }
    public override int AfterPieceIndex { get { return 17; } }

    private void OnEnable()
    {
        JMFRelay.OnGameReady += OnGameReady;
        JMFRelay.OnPlayerMove += OnPlayerMove;
        JMFRelay.OnBoardStable += OnBoardStable;
    }

    private void OnDisable()
    {
        JMFRelay.OnGameReady -= OnGameReady;
        JMFRelay.OnPlayerMove -= OnPlayerMove;
        JMFRelay.OnBoardStable -= OnBoardStable;
    }

    private void OnGameReady()
    {
        spawned = false;
        interval = 0;
        // Max keeps at least one spawn per settle even when spawnCount is zero or negative.
        spawnableCount = Mathf.Max(1, GM.CurrentLevel.blockerInfos[(int)Type].spawnCount);
    }

    private void OnPlayerMove()
    {
        if (Jollyfish.TotalCount < JMFUtils.GM.CurrentLevel.blockerInfos[(int)Type].maxCount)
        {
            interval++;
        }
    }

    private void OnBoardStable()
    {
        spawnableCount = Mathf.Max(1, GM.CurrentLevel.blockerInfos[(int)Type].spawnCount);

        if (spawned)
        {
            interval = 0;
            spawned = false;
        }
    }

    public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
    {
        BlockCrash bc = BMPool.GetItem<BlockCrash>("BlockCrash");
        bc.ShowEffectEgg(gp.Position, 1);

        return 0.2f;
    }

    public override bool CanSpawn()
    {
        int type = (int)Type;

        if (!JMFUtils.GM.CurrentLevel.blockerInfos[type].enable)
        {
            return false;
        }

        if (interval < JMFUtils.GM.CurrentLevel.blockerInfos[type].interval)
        {
            return false;
        }

        // With maxCount 0 the limit becomes 1, so one jollyfish may still appear.
        if (Jollyfish.TotalCount >= Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos[type].maxCount))
        {
            return false;
        }

        // With spawnCount 2, the first two calls after a settle return true and later ones false.
        if (spawnableCount > 0)
        {
            spawnableCount--;
            spawned = true;
            return true;
        }
        
        return false;
    }
}
