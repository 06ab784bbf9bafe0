/*
 * Treasure piece for the ice-pop type that plays a collect effect when destroyed and may spawn
 * only while GM.TreasureCounts plus on-board ice pops stays below the level's treasure target.
 */
using UnityEngine;

public class IcePopPiece : TreasurePiece
{
    public float effectTime = 0.15f;

    public override TREASURE_TYPE Type { get { return TREASURE_TYPE.ICE_POP; } }
    
    public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
    {
        Debug.Log("ShowEffectCollect01");
        BlockCrash bc = BMPool.GetItem<BlockCrash>("BlockCrash");
        bc.ShowEffectCollect01(gp.Position);

        return effectTime;
    }

    public override bool CanSpawn()
    {
        int type = (int)Type;
        // With a target of 5 and a stored count of 3, spawning continues while at most one ice pop
        // is on the board.
        return GM.TreasureCounts[type] + IcePop.TotalCount < JMFUtils.GM.CurrentLevel.treasures[type];
    }
}
