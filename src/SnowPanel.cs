/// <summary>
/// Snow fills the cell in layers (durability). Each hit or match beside it takes one layer, which
/// flies to the snow goal; the last leaves a plain cell.
/// </summary>
public class SnowPanel : PanelDefinition
{
    /// <summary>
    /// Cells of snow left on the board.
    /// </summary>
    public static int TotalCount
    { get { return JMFUtils.GM.Boards.FindAll(delegate(Board bd) { return bd.PND is SnowPanel; }).Count; } }

    /// <summary>
    /// Layers of snow left on the board, the snow goal: two cells of 3 and 1 layers give 4.
    /// </summary>
    public static int GetTotalDurability()
    {
        int total = 0;
        foreach (Board bd in JMFUtils.GM.Boards)
        {
            if (bd.PND is SnowPanel)
                total += bd.PanelDurability;
        }
        return total;
    }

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
        BlockCrash bc = BMPool.GetItem<BlockCrash>("BlockCrash");
        bc.ShowEffectCloud(bd.Position);

        score += destroyScore;
        CollectLayer(bd, "Snow", delegate()
        {
            JMFRelay.onChangeRemainSnow(GetTotalDurability());
        });
        return true;
    }
}
