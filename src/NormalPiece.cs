/*
 * Definition for ordinary colored pieces: Match succeeds only with enough linked boards, feeds a
 * frog found near the match and takes its score from Board.Hit. Destroying adds score for shaded
 * boards, and for destruction not caused by a match.
 */
using System.Collections.Generic;

public class NormalPiece : PieceDefinition
{
    public float effectTime = 0.15f;
    
    public override PieceDefinition GetSpawnableDefinition(Point pt)
    {
        return this;
    }

    public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, out int score)
    {
        // Needs at least two entries in linkX or in linkY; otherwise no match and zero score.
        if (linkX.Count < 2 && linkY.Count < 2)
        {
            score = 0;
            return false;
        }

        Board sb = FindFrogBoard(bd, linkX, linkY);
        if (sb != null)
        {
            Frog frog = sb.Piece.GO.GetComponent<Frog>();
            // The frog eats one unit per linked board on both axes, so linkX 2 and linkY 3 add 5.
            frog.EatingCount += linkX.Count;
            frog.EatingCount += linkY.Count;
        }
        
        score = bd.Hit();
        return true;
    }

    public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
    {
        BlockCrash bc = BMPool.GetItem<BlockCrash>("BlockCrash");

        if (hitPD is SpecialFive)
        {
            // A hit from SpecialFive plays the rainbow burst instead of the normal crash.
            bc.PlayRainbow(gp.Position, gp.ColorIndex);
        }
        else
        {
            bc.Play(gp.Position, gp.ColorIndex);
        }
        
        return effectTime;
    }

    protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
    {
        int accScore = 0;

        if (!isByMatch)
        {
            accScore += destroyScore;
        }
        
        // Durability 0 still counts: it drops to -1 and adds shadedScore, after which this check
        // fails.
        if (gp.Owner.ShadedDurability >= 0)
        {
            gp.Owner.ShadedDurability--;
            accScore += (GM.shadedScore);
        }

        return accScore;
    }
}
