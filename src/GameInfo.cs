namespace Data
{
	/// <summary>
	/// Holds the game-wide record: best combo, rating and what has been unlocked.
	/// </summary>
	public class GameInfo : ContextHolder<GameInfo.Record>
	{
		public class Record
		{
			public int BestCombo;
			public bool Rated;

			public bool ExtraMoveUnlocked;
			public bool RainbowUnlocked;
			public bool BombLollipopUnlocked;

			public bool HammerUnlocked;
			public bool HoneyBrushUnlocked;
			public bool HoneyStickUnlocked;
			public bool MagicWandUnlocked;
			public bool ChangeLollipopUnlocked;
			public bool MysticPowderUnlocked;
		}
	}
}
