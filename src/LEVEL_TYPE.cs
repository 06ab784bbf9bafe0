namespace Data
{
	/// <summary>
	/// Colour of a level's button on the map, in LevelItem's colour order.
	/// </summary>
	public enum LEVEL_TYPE
	{
		RED,
		YELLOW,
		GREEN,
		BLUE,
		MAGENTA,
		ORANGE,
		PENGUIN,
		PURPLE,
		YETI,
	}
}
