/*
 * Penguin piece definition that counts matched penguins and decides when a new one may spawn.
 * Relay events drive the spawn clock: OnGameReady resets it, each player move advances
 * movePerPenguin while penguins on screen stay below the level maximum, and OnBoardStable refills
 * the per-settle budget and restarts the clock after a spawn. IsChanceOfSpawn applies the move
 * wait, the on-screen cap, the remaining-penguin total and the budget in that order.
 * OnPieceDestroy updates the shared match count, reports remaining penguins and returns the score.
 */
using UnityEngine;

public class PenguinPiece : PieceDefinition
{
    /// <summary>
    /// Moves counted since the last spawn; the level setting of the same name is the wait needed.
    /// </summary>
    private int movePerPenguin;

    private int spawnableCount;
    private bool spawned;
    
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
        movePerPenguin = 0;
        // The budget is taken from the level's movePerPenguin, with a floor of one.
        spawnableCount = Mathf.Max(1, JMFUtils.GM.CurrentLevel.movePerPenguin);
    }

    private void OnPlayerMove()
    {
        if (Penguin.TotalCount < JMFUtils.GM.CurrentLevel.maxPenguinOnScreen)
        {
            movePerPenguin++;
        }
    }

    private void OnBoardStable()
    {
        spawnableCount = Mathf.Max(1, JMFUtils.GM.CurrentLevel.movePerPenguin);

        if (spawned)
        {
            movePerPenguin = 0;
            spawned = false;
        }
    }

    protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
    {
        JMFUtils.GM.PenguinMatchCount++;

        // With numberOfPenguin 10, the tenth destroy gives r = 0 and still fires; an eleventh
        // gives -1 and fires nothing.
        int r = JMFUtils.GM.CurrentLevel.numberOfPenguin - JMFUtils.GM.PenguinMatchCount;

        if (r >= 0)
        {
            JMFRelay.FireOnChangeRemainPenguin(r);

            if (JMFUtils.GM.CurrentLevel.isPenguinGame)
            {
                JMFUtils.GM.AnimateGainPenguin(gp, r);
            }  
        }

        // destroyScore is added whether or not the destroy came from a match.
        int s = destroyScore;
        
        if (gp.Owner.ShadedDurability >= 0)
        {
            gp.Owner.ShadedDurability--;
            s += (JMFUtils.GM.shadedScore);
        }

        BMSoundHelper.Play("penguin_destroy", false);

        return s;
    }

    public bool IsChanceOfSpawn()
    {
        if (movePerPenguin < JMFUtils.GM.CurrentLevel.movePerPenguin)
        {
            return false;
        }

        if (Penguin.TotalCount >= Mathf.Max(0, JMFUtils.GM.CurrentLevel.maxPenguinOnScreen))
        {
            return false;
        }

        // In penguin games, stops once penguins on screen plus matched ones reach numberOfPenguin;
        // 10 total, 2 on screen and 8 matched gives 0, so no spawn.
        if (JMFUtils.GM.CurrentLevel.isPenguinGame &&
            JMFUtils.GM.CurrentLevel.numberOfPenguin - (Penguin.TotalCount + JMFUtils.GM.PenguinMatchCount) <= 0)
        {
            return false;
        }
        
        // At least one penguin on screen, as SpiralSnowPiece keeps its minimum; more wait for
        // spawnableCount.
        if (Penguin.TotalCount < 1)
        {
            // This branch ignores the budget, so spawnableCount can go below zero until
            // OnBoardStable refills it.
            spawnableCount--;
            spawned = true;
            return true;
        }
        
        if (spawnableCount > 0)
        {
            spawnableCount--;
            spawned = true;
            return true;
        }
        
        return false;
    }
}
