using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Special piece made by a run of four: HorizontalPiece from a row clears its row, VerticalPiece
/// from a column its column. Two line pieces together clear the row and the column where they meet.
/// </summary>
public abstract class LinePiece : PieceDefinition
{
	public float effectTime = 0.15f;
	public float startDelay = 0.15f;
	public float sequenceDelay = 0.05f;

	protected abstract bool IsHorizontal { get; }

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
		// A run of four in the piece's line: three boards beside bd.
		if ((IsHorizontal ? linkX : linkY).Count != 3)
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

		// The lambda cannot capture the ref parameter, so bd is copied; the color is read before Hit.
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
		// play sound
		BMSoundHelper.Play("line");

		BlockCrash _bc = BMPool.GetItem<BlockCrash>("BlockCrash");
		if (IsHorizontal)
			_bc.ShowEffectHorizontal(gp.Owner.Position, gp.ColorIndex);
		else
			_bc.ShowEffectVertical(gp.Owner.Position, gp.ColorIndex);

		PerformLinePower(gp.Owner, IsHorizontal);

		GM.CollectSpecialJewel(gp.Owner, gp.PD, SJ_COMBINE_TYPE.L);
	}

	// combinable piece? A bomb or an X piece combines from its own side.
	public override bool IsCombinable(GamePiece gp, GamePiece other)
	{
		return other.PD is LinePiece;
	}

	// combined power effect
	public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		StartCoroutine(CoPerformLineLinePower(from, to, gp, other));

		GM.CollectSpecialJewel(from, gp.PD, SJ_COMBINE_TYPE.L);
		GM.CollectSpecialJewel(to, other.PD, SJ_COMBINE_TYPE.L);
		GM.CollectSpecialJewel(to, gp.PD, SJ_COMBINE_TYPE.LL);

		return startDelay;
	}

	// co routine
	IEnumerator CoPerformLineLinePower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		// Both pieces' scores and any shaded bonus are credited after startDelay, with the line hits.
		int score = gp.PD.destroyScore + other.PD.destroyScore;

		from.RemovePiece(startDelay);
		to.RemovePiece(startDelay);

		BlockCrash _bc = BMPool.GetItem<BlockCrash>("BlockCrash");
		_bc.ShowEffectHorizontal(to.Position, other.ColorIndex);
		_bc = BMPool.GetItem<BlockCrash>("BlockCrash");
		_bc.ShowEffectVertical(to.Position, other.ColorIndex);

		PerformLinePower(to, true);
		PerformLinePower(to, false);

		BMSoundHelper.Play("line");

		yield return new WaitForSeconds(startDelay);

		// if shaded jewel
		if (to.ShadedDurability >= 0)
		{
			--to.ShadedDurability;
			score += GM.shadedScore;
		}

		GM.IncreaseScore(score, to.PT, other.ColorIndex);
	}

	// line power: the row, or the column
	void PerformLinePower(Board bd, bool isHorizontal)
	{
		DestroyBySequencial(bd.GetBoardsInDirection(isHorizontal ? JMF_DIRECTION.LEFT : JMF_DIRECTION.UP, -1), startDelay, sequenceDelay);
		DestroyBySequencial(bd.GetBoardsInDirection(isHorizontal ? JMF_DIRECTION.RIGHT : JMF_DIRECTION.DOWN, -1), startDelay, sequenceDelay);
	}

	/// <summary>
	/// Board i is hit at _startDelay + _sequenceDelay * i, so the line sweeps outward.
	/// </summary>
	void DestroyBySequencial(List<Board> boards, float _startDelay, float _sequenceDelay)
	{
		for (int i = 0; i < boards.Count; ++i)
		{
			boards[i].Hit(_startDelay + _sequenceDelay * i);
		}
	}
}
