/// <summary>
/// Line piece made by a vertical run of four; it clears its column.
/// </summary>
public class VerticalPiece : LinePiece
{
	protected override bool IsHorizontal { get { return false; } }
}
