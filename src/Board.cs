using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One cell of the 9 x 9 board: its panel, its piece and the shaded ice under it. x runs to the
/// right and y up, GM.Size apart.
/// </summary>
public class Board
{
	int shadedDurability = -1;
	GameObject shadedGO;
	bool destroying;

	public Board(int x, int y)
	{
		X = x;
		Y = y;
	}

	#region Properties

	public int X { get; private set; }
	public int Y { get; private set; }

	public Point PT
	{ get { return new Point(X, Y); } }

	public GamePiece Piece { get; set; }
	public PanelDefinition PND { get; private set; }
	public GameObject PanelGO { get; private set; }
	/// <summary>
	/// Hits the panel still takes; the pair number for portals.
	/// </summary>
	public int PanelDurability { get; private set; }

	public Vector3 LocalPosition
	{ get { return new Vector3((X - 4) * GM.Size, (Y - 4) * GM.Size, 0f); } }

	public Vector3 Position
	{ get { return GM.transform.position + LocalPosition; } }

	public int ColorIndex
	{ get { return Piece != null ? Piece.ColorIndex : -1; } }

	public bool IsFilled
	{ get { return Piece != null; } }

	/// <summary>
	/// Layers of ice left under the cell less one; -1 for none. Going below 0 clears the ice: it flies
	/// to its goal and ShadedCount drops.
	/// </summary>
	public int ShadedDurability
	{
		get { return shadedDurability; }
		set
		{
			shadedDurability = value;
			if (shadedDurability < 0 && shadedGO != null)
			{
				GameObject go = shadedGO;
				shadedGO = null;
				GM.AnimateGainMissionItem(go, "Shaded", delegate()
				{
					if (JMFRelay.OnChangeRemainShadeForDisplay != null)
						JMFRelay.OnChangeRemainShadeForDisplay();
				});
			}
		}
	}

	public Board this[JMF_DIRECTION dir]
	{
		get
		{
			switch (dir)
			{
				case JMF_DIRECTION.UP: return GM[X, Y + 1];
				case JMF_DIRECTION.DOWN: return GM[X, Y - 1];
				case JMF_DIRECTION.LEFT: return GM[X - 1, Y];
				case JMF_DIRECTION.RIGHT: return GM[X + 1, Y];
				case JMF_DIRECTION.UPLEFT: return GM[X - 1, Y + 1];
				case JMF_DIRECTION.UPRIGHT: return GM[X + 1, Y + 1];
				case JMF_DIRECTION.DOWNLEFT: return GM[X - 1, Y - 1];
				default: return GM[X + 1, Y - 1];
			}
		}
	}

	GameManager GM
	{ get { return JMFUtils.GM; } }

	#endregion

	#region Hit

	public int Hit()
	{
		return Hit(false, false, null);
	}

	/// <summary>
	/// Hits the cell after delay seconds; its score is added when it lands.
	/// </summary>
	public int Hit(float delay)
	{
		GM.AddHit(this, delay, false);
		return 0;
	}

	/// <summary>
	/// Hits the cell now: the panel takes the hit if it can, else the piece goes (its destroy effect
	/// unless isMerge, its power, the goals it counts) and onDestroy runs. isByMatch tells the piece it
	/// was taken by a match into a new piece. Returns the score.
	/// </summary>
	public int Hit(bool isByMatch, bool isMerge, Action onDestroy)
	{
		int score = 0;
		if (PND.HitPanel(this, ref score))
			return score;
		if (Piece == null || destroying || !GM.TakesHit(this))
			return score;

		GamePiece gp = Piece;
		if (!isMerge)
			GM.ShowDestroyEffect(gp);
		score += gp.PD.PieceDestroyed(gp, isByMatch);

		// The power reads the piece on its board, so the piece leaves after it.
		if (!isMerge)
		{
			destroying = true;
			GM.PerformPower(gp);
			destroying = false;
		}
		Piece = null;
		GM.OnPieceDestroyed(gp);

		if (onDestroy != null)
			onDestroy();

		return score;
	}

	/// <summary>
	/// Takes the piece off after delay, without score or effect; until then it stays, out of play.
	/// </summary>
	public void RemovePiece(float delay)
	{
		if (Piece != null)
			GM.AddHit(this, delay, true);
	}

	#endregion

	#region Boards around

	/// <summary>
	/// Boards from this one outward in dir, this one excluded; count -1 goes to the edge.
	/// </summary>
	public List<Board> GetBoardsInDirection(JMF_DIRECTION dir, int count)
	{
		List<Board> boards = new List<Board>();
		for (Board bd = this[dir]; bd != null && (count < 0 || boards.Count < count); bd = bd[dir])
			boards.Add(bd);

		return boards;
	}

	/// <summary>
	/// Boards within distance (|dx| + |dy|) of this one, nearest first, this one included.
	/// </summary>
	public List<Board> GetRhombusBoardsFromDistance(int distance)
	{
		List<Board> boards = new List<Board>();
		for (int d = 0; d <= distance; d++)
		{
			for (int dx = -d; dx <= d; dx++)
			{
				int dy = d - Mathf.Abs(dx);
				Board bd = GM[X + dx, Y + dy];
				if (bd != null)
					boards.Add(bd);
				bd = GM[X + dx, Y - dy];
				if (dy != 0 && bd != null)
					boards.Add(bd);
			}
		}

		return boards;
	}

	#endregion

	#region Reset

	/// <summary>
	/// Puts a new piece of pd in the cell (the old one, if any, goes back to the pool).
	/// </summary>
	public GamePiece ResetPiece(PieceDefinition pd, int colorIndex)
	{
		if (Piece != null)
			BMPool.Abandon(Piece.GO);

		GamePiece gp = new GamePiece();
		gp.PD = pd;
		gp.ColorIndex = colorIndex;
		gp.Owner = this;
		gp.GO = BMPool.GetItem(pd.prefabs[Mathf.Clamp(colorIndex, 0, pd.prefabs.Length - 1)].name);
		gp.GO.transform.parent = GM.transform;
		gp.GO.transform.localPosition = LocalPosition;
		gp.GO.GetComponent<Block>().Owner = gp;
		Piece = gp;

		pd.PieceCreated(gp);
		return gp;
	}

	/// <summary>
	/// Lays pnd on the cell with the given durability (the old panel goes back to the pool).
	/// </summary>
	public void ResetPanel(PanelDefinition pnd, int durability)
	{
		if (PanelGO != null)
			BMPool.Abandon(PanelGO);

		PND = pnd;
		PanelDurability = durability;
		PanelGO = null;
		if (pnd.prefabs.Length > 0)
		{
			PanelGO = BMPool.GetItem(pnd.prefabs[Mathf.Clamp(durability - 1, 0, pnd.prefabs.Length - 1)].name);
			PanelGO.transform.parent = GM.transform;
			PanelGO.transform.localPosition = LocalPosition + Vector3.forward;

			DefaultPanel dp = PanelGO.GetComponent<DefaultPanel>();
			if (dp != null)
				dp.UpdatePanel(PT);
			Portal portal = PanelGO.GetComponent<Portal>();
			if (portal != null)
				portal.SetSpriteRenderer(durability);
		}
	}

	/// <summary>
	/// Sets the ice under the cell, layers - 1 (-1 for none), without counting it as cleared.
	/// </summary>
	public void ResetShaded(int durability)
	{
		if (shadedGO != null)
			BMPool.Abandon(shadedGO);
		shadedGO = null;
		shadedDurability = durability;

		if (durability >= 0)
		{
			shadedGO = BMPool.GetItem("Shaded");
			shadedGO.transform.parent = GM.transform;
			shadedGO.transform.localPosition = LocalPosition + Vector3.forward * 0.5f;
		}
	}

	#endregion
}
