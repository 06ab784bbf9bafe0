/// <summary>
/// A cell of the board: x to the right, y up.
/// </summary>
public struct Point
{
	public int x;
	public int y;

	public Point(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
