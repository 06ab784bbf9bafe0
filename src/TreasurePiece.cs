/// <summary>
/// A piece to bring to the bottom of the board, where it is collected. Hits leave it alone.
/// </summary>
public abstract class TreasurePiece : PieceDefinition
{
	public abstract TREASURE_TYPE Type { get; }

	public abstract override bool CanSpawn();
}
