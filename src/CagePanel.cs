/// <summary>
/// A cage over the piece of the cell: the piece can't be swapped or fall, and hits (a match of the
/// piece too) break the cage a layer (durability) at a time before they reach the piece.
/// </summary>
public class CagePanel : PanelDefinition
{
    /// <summary>
    /// Cages left on the board.
    /// </summary>
    public static int TotalCount
    { get { return JMFUtils.GM.Boards.FindAll(delegate(Board bd) { return bd.PND is CagePanel; }).Count; } }

    public override bool IsSwappable()
    {
        return false;
    }

    public override bool HitPanel(Board bd, ref int score)
    {
        if (bd.PanelDurability > 1)
        {
            bd.ResetPanel(this, bd.PanelDurability - 1);
            return true;
        }

        BlockCrash bc = BMPool.GetItem<BlockCrash>("BlockCrash");
        bc.ShowEffectCage(bd.Position);

        // A copy of the cage flies to its goal; the count drops when it lands.
        score += destroyScore;
        CollectLayer(bd, "Cage", delegate()
        {
            JMFRelay.onChangeRemainCage(TotalCount);
        });
        return true;
    }
}
