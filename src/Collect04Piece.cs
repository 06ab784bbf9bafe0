/*
 * Treasure piece for COLLECT04: its destroy effect plays the collect-04 burst from a pooled
 * BlockCrash and reports effectTime as its duration.
 */
using UnityEngine;

public class Collect04Piece : TreasurePiece
{
    public float effectTime = 0.15f;

    public override TREASURE_TYPE Type
    {
        get { return TREASURE_TYPE.COLLECT04; }
    }

    public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
    {
        var effect = BMPool.GetItem<BlockCrash>("BlockCrash", null);

        effect.ShowEffectCollect04(gp.Position);

        return effectTime;
    }

    public override bool CanSpawn()
    {
        int i = (int)Type;
        // With a level treasures entry of 5, a GM.TreasureCounts entry of 2 and 2 enabled blocks,
        // 4 < 5 allows one more spawn.
        return GM.TreasureCounts[i] + Collect04.TotalCount < JMFUtils.GM.CurrentLevel.treasures[i];
    }
}
