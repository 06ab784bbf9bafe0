/// <summary>
/// Treasure piece for the ice-cream cone type that plays the second collect effect when destroyed
/// and may spawn only while GM.TreasureCounts plus on-board cones stays below the level's treasure
/// target.
/// </summary>
public class IcecreamConePiece : TreasurePiece
{
    public float effectTime = 0.15f;

    public override TREASURE_TYPE Type { get { return TREASURE_TYPE.ICECREAM_CONE; } }
    
    public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
    {
        BlockCrash bc = BMPool.GetItem<BlockCrash>("BlockCrash");
        bc.ShowEffectCollect02(gp.Position);

        return effectTime;
    }

    public override bool CanSpawn()
    {
        int type = (int)Type;
        return GM.TreasureCounts[type] + IcecreamCone.TotalCount < JMFUtils.GM.CurrentLevel.treasures[type];
    }
}
