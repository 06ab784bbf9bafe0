using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A special piece a match makes (line, bomb, special five): it forms where the run was and goes
/// off when hit, its score with the shaded ice under it.
/// </summary>
public abstract class SpecialPiece : PieceDefinition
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
		return destroyScore + HitShaded(gp.Owner);
	}

	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		return effectTime;
	}

	/// <summary>
	/// Forms a piece of this definition on bd from a match: a frog beside the run eats it, and bd is
	/// neither a frog nor a mystery piece. Returns createScore and the score of bd's hit.
	/// </summary>
	protected int CreateByMatch(ref Board bd, List<Board> linkX, List<Board> linkY)
	{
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
		int colorIndex = IsColored ? bd.ColorIndex : -1;

		return createScore + bd.Hit(true, true, delegate() {
			_bd.ResetPiece(this, colorIndex);
		});
	}

	/// <summary>
	/// Wears the shaded ice under bd a layer; returns the score it earns.
	/// </summary>
	protected int HitShaded(Board bd)
	{
		if (bd.ShadedDurability < 0)
			return 0;

		--bd.ShadedDurability;
		return GM.shadedScore;
	}

	/// <summary>
	/// Adds score at bd after delay, with what the shaded ice under bd earns then.
	/// </summary>
	protected IEnumerator CoIncreaseScore(Board bd, int score, int colorIndex, float delay)
	{
		yield return new WaitForSeconds(delay);

		score += HitShaded(bd);
		GM.IncreaseScore(score, bd.PT, colorIndex);
	}

	/// <summary>
	/// Board i is hit at _startDelay + _sequenceDelay * i, so a line sweeps outward.
	/// </summary>
	protected void DestroyBySequencial(List<Board> boards, float _startDelay, float _sequenceDelay)
	{
		for (int i = 0; i < boards.Count; ++i)
		{
			boards[i].Hit(_startDelay + _sequenceDelay * i);
		}
	}
}
