using System.Collections.Generic;

/// <summary>
/// Special piece made by a run of four: HorizontalPiece from a row clears its row, VerticalPiece
/// from a column its column. Two line pieces together clear the row and the column where they meet.
/// </summary>
public abstract class LinePiece : SpecialPiece
{
	protected abstract bool IsHorizontal { get; }

	public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, out int score)
	{
		// A run of four in the piece's line: three boards beside bd.
		if ((IsHorizontal ? linkX : linkY).Count != 3)
		{
			score = 0;
			return false;
		}

		score = CreateByMatch(ref bd, linkX, linkY);
		return true;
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
		from.RemovePiece(startDelay);
		to.RemovePiece(startDelay);

		BlockCrash _bc = BMPool.GetItem<BlockCrash>("BlockCrash");
		_bc.ShowEffectHorizontal(to.Position, other.ColorIndex);
		_bc = BMPool.GetItem<BlockCrash>("BlockCrash");
		_bc.ShowEffectVertical(to.Position, other.ColorIndex);

		PerformLinePower(to, true);
		PerformLinePower(to, false);

		BMSoundHelper.Play("line");

		// Both pieces' scores and any shaded bonus are credited after startDelay, with the line hits.
		StartCoroutine(CoIncreaseScore(to, gp.PD.destroyScore + other.PD.destroyScore, other.ColorIndex, startDelay));

		GM.CollectSpecialJewel(from, gp.PD, SJ_COMBINE_TYPE.L);
		GM.CollectSpecialJewel(to, other.PD, SJ_COMBINE_TYPE.L);
		GM.CollectSpecialJewel(to, gp.PD, SJ_COMBINE_TYPE.LL);

		return startDelay;
	}

	// line power: the row, or the column
	void PerformLinePower(Board bd, bool isHorizontal)
	{
		DestroyBySequencial(bd.GetBoardsInDirection(isHorizontal ? JMF_DIRECTION.LEFT : JMF_DIRECTION.UP, -1), startDelay, sequenceDelay);
		DestroyBySequencial(bd.GetBoardsInDirection(isHorizontal ? JMF_DIRECTION.RIGHT : JMF_DIRECTION.DOWN, -1), startDelay, sequenceDelay);
	}
}
