using UnityEngine;

/// <summary>
/// A piece on the board: its definition, its pooled Block and the board that holds it.
/// </summary>
public class GamePiece
{
	public PieceDefinition PD { get; set; }
	public GameObject GO { get; set; }
	public Board Owner { get; set; }
	/// <summary>
	/// JEWEL_COLOR of the piece; -1 for none.
	/// </summary>
	public int ColorIndex { get; set; }

	public Vector3 Position
	{ get { return GO.transform.position; } }

	public bool IsMatchable()
	{
		return ColorIndex >= 0;
	}
}
