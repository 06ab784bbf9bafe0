/// <summary>
/// Piece colours, as GamePiece.ColorIndex holds them; -1 there means no colour.
/// </summary>
public enum JEWEL_COLOR
{
    RED,
    YELLOW,
    GREEN,
    BLUE,
    PURPLE,
    ORANGE,
}
