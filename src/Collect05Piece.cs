/*
 * Treasure piece for COLLECT05: its destroy effect plays the collect-05 burst from a pooled
 * BlockCrash and reports effectTime as its duration.
 */
using UnityEngine;

public class Collect05Piece : TreasurePiece
{
    public float effectTime = 0.15f;

    public override TREASURE_TYPE Type
    {
        get { return TREASURE_TYPE.COLLECT05; }
    }

    public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
    {
        var effect = BMPool.GetItem<BlockCrash>("BlockCrash", null);

        effect.ShowEffectCollect05(gp.Position);

        return effectTime;
    }

    public override bool CanSpawn()
    {
        int i = (int)Type;
        // With a level treasures entry of 3, a GM.TreasureCounts entry of 1 and 2 enabled blocks,
        // 3 < 3 is false, so none spawns.
        return GM.TreasureCounts[i] + Collect05.TotalCount < JMFUtils.GM.CurrentLevel.treasures[i];
    }
}
