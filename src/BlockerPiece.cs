/// <summary>
/// A colourless piece that comes down with the new pieces and is broken by hits and by matches
/// beside it. When broken it becomes the definition at AfterPieceIndex, if that is not -1.
/// </summary>
public abstract class BlockerPiece : PieceDefinition
{
	public abstract BLOCKER_TYPE Type { get; }

	public abstract int AfterPieceIndex { get; }

	public abstract override bool CanSpawn();
}
