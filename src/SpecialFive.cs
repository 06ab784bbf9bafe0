using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Colourless special piece made by a run of five. Hit, it clears every piece of a colour; swapped
/// with a coloured piece, every piece of that colour, which a line, bomb or X piece first turns into
/// its kind; with another special five, the whole board.
/// </summary>
public class SpecialFive : SpecialPiece
{
	public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, out int score)
	{
		// A run of five or more: four boards beside bd on one link.
		if (linkX.Count < 4 && linkY.Count < 4)
		{
			score = 0;
			return false;
		}

		// One prefab: the new piece takes no colour.
		score = CreateByMatch(ref bd, linkX, linkY);
		return true;
	}

	public override void PerformPower(GamePiece gp)
	{
		// Hit by another power, it clears the colour of a piece picked at random.
		List<Board> _boards = GM.Boards.FindAll(delegate(Board each) { return each.IsFilled && each.Piece.IsMatchable(); });
		if (_boards.Count > 0)
		{
			PerformColorPower(_boards[Random.Range(0, _boards.Count)].ColorIndex, null);
		}

		GM.CollectSpecialJewel(gp.Owner, gp.PD, SJ_COMBINE_TYPE.R);
	}

	// combinable piece? Any coloured piece, and another special five.
	public override bool IsCombinable(GamePiece gp, GamePiece other)
	{
		if (other.PD is SpecialFive) return true;

		return other.IsMatchable();
	}

	// combined power effect
	public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		int score = gp.PD.destroyScore;

		from.RemovePiece(startDelay);

		if (other.PD is SpecialFive)
		{
			score += other.PD.destroyScore;
			to.RemovePiece(startDelay);

			// Every board at once.
			foreach (Board each in GM.Boards)
			{
				each.Hit(startDelay);
			}
			BMSoundHelper.Play("combo1");
		}
		else
		{
			// A special turns the pieces into its kind; a line piece into lines of either direction.
			PieceDefinition _pd = other.PD is LinePiece || other.PD is BombPiece || other.PD is XPiece ? other.PD : null;
			if (_pd is LinePiece)
			{
				_pd = Random.Range(0, 2) == 0 ? (PieceDefinition)GetComponent<HorizontalPiece>() : GetComponent<VerticalPiece>();
			}
			PerformColorPower(other.ColorIndex, _pd);
		}

		StartCoroutine(CoIncreaseScore(from, score, other.ColorIndex, startDelay));

		GM.CollectSpecialJewel(from, gp.PD, SJ_COMBINE_TYPE.R);
		if (other.PD is SpecialFive)
		{
			GM.CollectSpecialJewel(to, other.PD, SJ_COMBINE_TYPE.R);
			GM.CollectSpecialJewel(to, gp.PD, SJ_COMBINE_TYPE.RR);
		}
		else if (other.PD is LinePiece)
		{
			GM.CollectSpecialJewel(to, other.PD, SJ_COMBINE_TYPE.L);
			GM.CollectSpecialJewel(to, gp.PD, SJ_COMBINE_TYPE.LR);
		}
		else if (other.PD is BombPiece)
		{
			GM.CollectSpecialJewel(to, other.PD, SJ_COMBINE_TYPE.B);
			GM.CollectSpecialJewel(to, gp.PD, SJ_COMBINE_TYPE.BR);
		}
		else if (other.PD is XPiece)
		{
			GM.CollectSpecialJewel(to, other.PD, SJ_COMBINE_TYPE.X);
			GM.CollectSpecialJewel(to, gp.PD, SJ_COMBINE_TYPE.RX);
		}

		return startDelay;
	}

	/// <summary>
	/// Hits every matchable piece of the colour, one sequenceDelay apart. With changeTo they first
	/// become pieces of that definition, so each goes off with its own power.
	/// </summary>
	void PerformColorPower(int colorIndex, PieceDefinition changeTo)
	{
		List<Board> _boards = GM.Boards.FindAll(delegate(Board each) { return each.IsFilled && each.Piece.IsMatchable() && each.ColorIndex == colorIndex; });

		for (int i = 0; i < _boards.Count; ++i)
		{
			if (changeTo != null)
			{
				ParticlePlayer _magic = BMPool.GetItem<ParticlePlayer>("ConvertToSpecial", GM.transform);
				_magic.transform.localPosition = _boards[i].LocalPosition;
				_magic.Play();

				_boards[i].ResetPiece(changeTo, colorIndex);
			}

			_boards[i].Hit(startDelay + sequenceDelay * i);
		}

		BMSoundHelper.Play("combo1");
	}
}
