using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Special piece made by an L or T of five. It clears the cells within distance 2; with another
/// bomb within 4; with a line piece three rows and three columns.
/// </summary>
public class BombPiece : SpecialPiece
{
	public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, out int score)
	{
		// Two boards or more on both links; a cross through the middle was already taken by XPiece.
		if (linkX.Count < 2 || linkY.Count < 2)
		{
			score = 0;
			return false;
		}

		score = CreateByMatch(ref bd, linkX, linkY);
		return true;
	}

	public override void PerformPower(GamePiece gp)
	{
		PerformBombPower(gp.Owner, 2);

		GM.CollectSpecialJewel(gp.Owner, gp.PD, SJ_COMBINE_TYPE.B);
	}

	// combinable piece? An X piece or a special five combines from its own side.
	public override bool IsCombinable(GamePiece gp, GamePiece other)
	{
		return other.PD is LinePiece || other.PD is BombPiece;
	}

	// combined power effect
	public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		from.RemovePiece(startDelay);
		to.RemovePiece(startDelay);

		if (other.PD is BombPiece)
		{
			PerformBombPower(to, 4);
		}
		else
		{
			PerformLineBombPower(to, other.ColorIndex);
		}

		StartCoroutine(CoIncreaseScore(to, gp.PD.destroyScore + other.PD.destroyScore, other.ColorIndex, startDelay));

		GM.CollectSpecialJewel(from, gp.PD, SJ_COMBINE_TYPE.B);
		if (other.PD is BombPiece)
		{
			GM.CollectSpecialJewel(to, other.PD, SJ_COMBINE_TYPE.B);
			GM.CollectSpecialJewel(to, gp.PD, SJ_COMBINE_TYPE.BB);
		}
		else
		{
			GM.CollectSpecialJewel(to, other.PD, SJ_COMBINE_TYPE.L);
			GM.CollectSpecialJewel(to, gp.PD, SJ_COMBINE_TYPE.LB);
		}

		return startDelay;
	}

	// bomb power: every cell within radius is hit together after startDelay.
	void PerformBombPower(Board bd, int radius)
	{
		BlockCrash _bc = BMPool.GetItem<BlockCrash>("BlockCrash");
		_bc.ShowEffectBomb(bd.Position);

		DestroyBySequencial(bd.GetRhombusBoardsFromDistance(radius), startDelay, 0f);

		BMSoundHelper.Play("bomb");
	}

	// line bomb power: each cell of the three rows and three columns is hit once, one
	// sequenceDelay later per step away from bd.
	void PerformLineBombPower(Board bd, int colorIndex)
	{
		BlockCrash _bc = BMPool.GetItem<BlockCrash>("BlockCrash");
		_bc.ShowEffectLineBomb(bd.Position, colorIndex);

		foreach (Board each in GM.Boards)
		{
			int _dx = Mathf.Abs(each.X - bd.X);
			int _dy = Mathf.Abs(each.Y - bd.Y);
			if ((_dx > 1 && _dy > 1) || each == bd)
				continue;

			each.Hit(startDelay + sequenceDelay * (Mathf.Max(_dx, _dy) - 1));
		}

		BMSoundHelper.Play("line");
	}
}
