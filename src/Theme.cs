using System.Collections.Generic;

namespace Data
{
	public class Theme
	{
		/// <summary>
		/// Number shown before the theme's first level: its level numbers are baseIndex + Index + 1.
		/// </summary>
		public int baseIndex;
		public List<Episode> episodes;

		/// <summary>
		/// Position in Root.themes.
		/// </summary>
		public int Index { get; internal set; }

		public int LevelCount
		{
			get
			{
				int count = 0;
				foreach (Episode episode in episodes)
				{
					count += episode.levels.Count;
				}
				return count;
			}
		}

		public int ClearedLevelCount
		{
			get
			{
				int count = 0;
				foreach (Episode episode in episodes)
				{
					foreach (Level level in episode.levels)
					{
						if (level.record.Cleared)
						{
							count++;
						}
					}
				}
				return count;
			}
		}
	}
}
