/// <summary>
/// Line piece made by a horizontal run of four; it clears its row.
/// </summary>
public class HorizontalPiece : LinePiece
{
	protected override bool IsHorizontal { get { return true; } }
}
