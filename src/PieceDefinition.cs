using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One kind of piece, a component of the board object. Its index among the board object's
/// definitions is the piece kind of the level layout. A definition with one prefab per colour makes
/// coloured (matchable) pieces; with a single prefab its pieces have no colour.
/// </summary>
public abstract class PieceDefinition : MonoBehaviour
{
	/// <summary>
	/// Pooled Block prefabs, by colour when there is more than one.
	/// </summary>
	public GameObject[] prefabs;
	public int destroyScore;
	public int createScore;

	public GameManager GM
	{ get { return JMFUtils.GM; } }

	/// <summary>
	/// True when the pieces of this definition take a colour.
	/// </summary>
	public bool IsColored
	{ get { return prefabs.Length > 1; } }

	#region Overridables

	/// <summary>
	/// bd is the board at the swap (or one in the run); linkX and linkY hold the other boards of its
	/// row run and column run. True claims the match; the engine then hits the linked boards.
	/// </summary>
	public virtual bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, out int score)
	{
		score = 0;
		return false;
	}

	public virtual PieceDefinition GetSpawnableDefinition(Point pt)
	{
		return null;
	}

	/// <summary>
	/// Shows the piece going; returns how long the effect takes. hitPD is the definition whose power
	/// hit the piece, or null.
	/// </summary>
	public virtual float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		return 0f;
	}

	protected virtual void OnPieceCreate(GamePiece gp)
	{
	}

	/// <summary>
	/// Returns the score of the destroyed piece.
	/// </summary>
	protected virtual int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		return destroyScore;
	}

	public virtual void PerformPower(GamePiece gp)
	{
	}

	public virtual bool IsCombinable(GamePiece gp, GamePiece other)
	{
		return false;
	}

	/// <summary>
	/// from holds gp, to holds other. Returns the delay before the board may move on.
	/// </summary>
	public virtual float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		return 0f;
	}

	public virtual bool CanSpawn()
	{
		return false;
	}

	#endregion

	#region Engine

	internal void PieceCreated(GamePiece gp)
	{
		OnPieceCreate(gp);
	}

	internal int PieceDestroyed(GamePiece gp, bool isByMatch)
	{
		return OnPieceDestroy(gp, isByMatch);
	}

	#endregion

	#region Helpers

	/// <summary>
	/// A frog on a board next to the matched boards, or null.
	/// </summary>
	protected Board FindFrogBoard(Board bd, List<Board> linkX, List<Board> linkY)
	{
		List<Board> boards = new List<Board>(linkX);
		boards.AddRange(linkY);
		boards.Add(bd);

		foreach (Board each in boards)
		{
			for (int i = 0; i < 4; i++)
			{
				Board near = each[(JMF_DIRECTION)i];
				if (near != null && GM.IsFrog(near))
					return near;
			}
		}

		return null;
	}

	/// <summary>
	/// Keeps a frog from being the board a new piece forms on: bd changes places with a linked board.
	/// </summary>
	protected void SwapFrogPiece(ref Board bd, List<Board> linkX, List<Board> linkY)
	{
		SwapBoard(ref bd, linkX, linkY, GM.IsFrog);
	}

	/// <summary>
	/// Keeps a mystery piece from being the board a new piece forms on, so it is hit and counted.
	/// </summary>
	protected void SwapMysteryPiece(ref Board bd, List<Board> linkX, List<Board> linkY)
	{
		SwapBoard(ref bd, linkX, linkY, delegate(Board b) { return b.Piece != null && b.Piece.GO.GetComponent<Mystery>() != null; });
	}

	/// <summary>
	/// True when the piece of bd stays where it is instead of flying into a new piece: its panel holds it.
	/// </summary>
	protected bool IsMergeEffect(Board bd)
	{
		return !bd.PND.IsSwappable();
	}

	void SwapBoard(ref Board bd, List<Board> linkX, List<Board> linkY, Predicate<Board> match)
	{
		if (!match(bd))
			return;

		foreach (List<Board> link in new List<Board>[] { linkX, linkY })
		{
			for (int i = 0; i < link.Count; i++)
			{
				if (!match(link[i]))
				{
					Board other = link[i];
					link[i] = bd;
					bd = other;
					return;
				}
			}
		}
	}

	#endregion
}
