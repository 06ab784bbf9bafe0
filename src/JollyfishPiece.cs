/*
 * Jollyfish blocker spawn rule driven by relay events, using egg-effect variant 0 and an
 * AfterPieceIndex of -1. OnGameReady resets the counters, each player move advances interval while
 * on-board jollyfish are below maxCount, and CanSpawn grants spawns once interval reaches the
 * level setting. OnBoardStable refills the per-settle budget and, if anything spawned, sets
 * interval back to zero so the wait starts again.
 */
using UnityEngine;

public class JollyfishPiece : BlockerPiece
{
    /// <summary>
    /// Marks that CanSpawn granted a spawn since the last settle.
    /// </summary>
    private bool spawned;
    private int interval;

    private int spawnableCount;

    public override BLOCKER_TYPE Type { get { return BLOCKER_TYPE.JOLLYFISH; } }
    public override int AfterPieceIndex { get { return -1; } }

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
        // Max guarantees at least one spawn per settle even when spawnCount is zero.
        spawnableCount = Mathf.Max(1, GM.CurrentLevel.blockerInfos[(int)Type].spawnCount);
    }

    private void OnPlayerMove()
    {
        if (Jollyfish.TotalCount < JMFUtils.GM.CurrentLevel.blockerInfos[(int)Type].maxCount)
        {
            // Moves made while the board is full do not count toward the wait.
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
        bc.ShowEffectEgg(gp.Position, 0);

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
        
        // A maxCount of 0 is treated as 1.
        if (Jollyfish.TotalCount >= Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos[type].maxCount))
        {
            return false;
        }
        
        // Each granted spawn uses one unit of the budget that OnBoardStable refills.
        if (spawnableCount > 0)
        {
            spawnableCount--;
            spawned = true;
            return true;
        }
        
        return false;
    }
}
