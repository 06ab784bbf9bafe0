using UnityEngine;

/// <summary>
/// Icing over the piece of the cell, shown in the piece's colour as it breaks. The piece can't be
/// swapped or fall, and hits (a match of the piece too) break the icing a layer (durability) at a
/// time before they reach the piece.
/// </summary>
public class ColorIcingPanel : PanelDefinition
{
    /// <summary>
    /// Icings left on the board.
    /// </summary>
    public static int TotalCount
    { get { return JMFUtils.GM.Boards.FindAll(delegate(Board bd) { return bd.PND is ColorIcingPanel; }).Count; } }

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

        // A cell without a coloured piece shows the first colour.
        BlockCrash bc = BMPool.GetItem<BlockCrash>("BlockCrash");
        bc.ShowEffectColorIcing(bd.Position, Mathf.Max(0, bd.ColorIndex));

        score += destroyScore;
        CollectLayer(bd, "Icing", delegate()
        {
            JMFRelay.onChangeRemainIcing(TotalCount);
        });
        return true;
    }
}
