/*
 * Rainbow bomb piece that, when its power fires, hits every board within rhombus distance 1 of its
 * own board after a short delay and reports the collected special jewel. Destroying it scores
 * destroyScore plus any shaded bonus, and its own destroy effect only reports a duration.
 */
using System.Collections.Generic;

public class RainbowBombPiece : PieceDefinition
{
    public float effectTime = 0.15f;
    public float startDelay = 0.15f;
    public float sequenceDelay = 0.05f;

    protected override void OnPieceCreate(GamePiece gp)
    {
        // Sound plays only during play, so pieces placed outside the PLAY state stay silent.
        if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY)
        {
            BMSoundHelper.Play("tm");
        }
    }

    protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
    {
        int accScore = destroyScore;
        
        if (gp.Owner.ShadedDurability >= 0)
        {
            gp.Owner.ShadedDurability--;
            accScore += (GM.shadedScore);
        }

        return accScore;
    }

    public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
    {
        // No visual here; the caller only gets the duration.
        return effectTime;
    }

    public override void PerformPower(GamePiece gp)
    {
        PerformBombPower(gp.Owner, 1);
        // Collection is reported with combine type B after the surrounding boards are hit.
        GM.CollectSpecialJewel(gp.Owner, gp.PD, SJ_COMBINE_TYPE.B);
    }

    private void PerformBombPower(Board bd, int radius)
    {
        BlockCrash bc = BMPool.GetItem<BlockCrash>("BlockCrash");
        bc.ShowEffectRainbowBomb(bd.Position);
        
        List<Board> boards = bd.GetRhombusBoardsFromDistance(radius);

        // A sequence delay of 0 makes every board in the list hit at startDelay, 0.15 by default.
        DestroyBySequencial(boards, startDelay, 0f, false);
        
        BMSoundHelper.Play("bomb");
    }

    private void DestroyBySequencial(List<Board> boards, float _startDelay, float _sequenceDelay, bool isLiner, int ignoreCount = 0)
    {
        for (int i = 0; i < boards.Count; i++)
        {
            if (i < ignoreCount)
            {
                continue;
            }
            
            // Board i is hit after startDelay plus sequenceDelay times i, so 0.15 and 0.05 give
            // 0.25 for i = 2; the first ignoreCount boards are skipped.
            boards[i].Hit(_startDelay + (_sequenceDelay * i));
        }
    }
}
