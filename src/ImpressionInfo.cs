namespace Data
{
	/// <summary>
	/// How a blocker appears during play: every interval moves, spawnCount at a time, keeping
	/// between minCount and maxCount on the board.
	/// </summary>
	public class ImpressionInfo
	{
		public bool enable;
		public int interval;
		public int minCount;
		public int maxCount;
		public int spawnCount;
	}
}
