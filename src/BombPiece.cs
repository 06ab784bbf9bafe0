using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Special piece made by an L or T of five. It clears the cells within distance 2; with another
/// bomb within 4; with a line piece three rows and three columns.
/// </summary>
public class BombPiece : PieceDefinition
{
	public float effectTime = 0.15f;
	public float startDelay = 0.15f;
	public float sequenceDelay = 0.05f;

	protected override void OnPieceCreate(GamePiece gp)
	{
		// play sound
		BMSoundHelper.Play("4m");
	}

	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		int _score = destroyScore;

		// if shaded jewel
		if (gp.Owner.ShadedDurability >= 0)
		{
			--gp.Owner.ShadedDurability;
			_score += GM.shadedScore;
		}

		return _score;
	}

	public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, out int score)
	{
		// Two boards or more on both links; a cross through the middle was already taken by XPiece.
		if (linkX.Count < 2 || linkY.Count < 2)
		{
			score = 0;
			return false;
		}

		SwapFrogPiece(ref bd, linkX, linkY);

		Board _frogBoard = FindFrogBoard(bd, linkX, linkY);
		if (_frogBoard != null)
		{
			Frog _frog = _frogBoard.Piece.GO.GetComponent<Frog>();
			_frog.EatingCount += linkX.Count;
			_frog.EatingCount += linkY.Count;
		}

		SwapMysteryPiece(ref bd, linkX, linkY);

		Board _bd = bd;
		int colorIndex = bd.ColorIndex;

		score = createScore + bd.Hit(true, true, delegate() {
			_bd.ResetPiece(this, colorIndex);
		});

		return true;
	}

	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		return effectTime;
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
		StartCoroutine(CoPerformCombinationPower(from, to, gp, other));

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

	// co routine
	IEnumerator CoPerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		int score = gp.PD.destroyScore + other.PD.destroyScore;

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

		yield return new WaitForSeconds(startDelay);

		// if shaded jewel
		if (to.ShadedDurability >= 0)
		{
			--to.ShadedDurability;
			score += GM.shadedScore;
		}

		GM.IncreaseScore(score, to.PT, other.ColorIndex);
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

	/// <summary>
	/// Board i is hit at _startDelay + _sequenceDelay * i.
	/// </summary>
	void DestroyBySequencial(List<Board> boards, float _startDelay, float _sequenceDelay)
	{
		for (int i = 0; i < boards.Count; ++i)
		{
			boards[i].Hit(_startDelay + _sequenceDelay * i);
		}
	}
}
