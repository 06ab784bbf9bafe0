/// <summary>
/// A snowman fills the cell. Hits and matches beside it wear it down a layer (durability) at a
/// time; the last leaves a plain cell.
/// </summary>
public class SnowmanPanel : PanelDefinition
{
    /// <summary>
    /// Snowmen left on the board.
    /// </summary>
    public static int TotalCount
    { get { return JMFUtils.GM.Boards.FindAll(delegate(Board bd) { return bd.PND is SnowmanPanel; }).Count; } }

    public override bool IsFillable()
    {
        return false;
    }

    public override bool IsSwappable()
    {
        return false;
    }

    public override bool IsSplashHittable()
    {
        return true;
    }

    public override bool HitPanel(Board bd, ref int score)
    {
        // The prefab of the layers left shows.
        if (bd.PanelDurability > 1)
        {
            bd.ResetPanel(this, bd.PanelDurability - 1);
            return true;
        }

        BlockCrash bc = BMPool.GetItem<BlockCrash>("BlockCrash");
        bc.ShowEffectSnowMan(bd.Position);

        score += destroyScore;
        bd.ResetPanel(GM.PanelDefinitions[0], 0);

        JMFRelay.onChangeRemainSnowman(TotalCount);
        return true;
    }
}
