using System;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;

namespace Data
{
	/// <summary>
	/// The whole data set: its themes with their episodes and levels, the game data, and the levels
	/// at which the in-game items unlock.
	/// </summary>
	public class Root : IDataSet
	{
		public List<Theme> themes;

		/// <summary>
		/// Indexed by GAME_ITEM: the global index of the level from which the item is unlocked.
		/// </summary>
		public int[] itemUnlockLevels;

		/// <summary>
		/// Global index of the level after whose first clear the map asks whether the player is
		/// having fun.
		/// </summary>
		public int havingFunLevel;

		[NonSerialized]
		public GameInfo gameData;

		/// <summary>
		/// The theme the map shows; the first theme after loading.
		/// </summary>
		[NonSerialized]
		public Theme currentTheme;

		/// <summary>
		/// The sum of every level's grade.
		/// </summary>
		public int TotalStarCount
		{
			get
			{
				int count = 0;
				foreach (Theme theme in themes)
				{
					foreach (Episode episode in theme.episodes)
					{
						foreach (Level level in episode.levels)
						{
							count += level.record.Grade;
						}
					}
				}
				return count;
			}
		}

		/// <summary>
		/// The episode of theme that holds level, or null.
		/// </summary>
		public Episode GetEpisode(Theme theme, Level level)
		{
			foreach (Episode episode in theme.episodes)
			{
				if (episode.levels.Contains(level))
				{
					return episode;
				}
			}
			return null;
		}

		/// <summary>
		/// Opens the episodes whose star requirement is reached, then the levels: the first level
		/// is open, and each cleared level opens the next, in an opened episode only.
		/// </summary>
		public void Initialize()
		{
			int totalStarCount = TotalStarCount;
			bool previousCleared = true;

			foreach (Theme theme in themes)
			{
				foreach (Episode episode in theme.episodes)
				{
					if (episode.record.IsOpened == false && totalStarCount >= episode.requireStarCount)
					{
						episode.record.IsOpened = true;
						episode.SaveContext();
					}

					foreach (Level level in episode.levels)
					{
						level.Opened = episode.record.IsOpened && previousCleared;
						previousCleared = level.record.Cleared;
					}
				}
			}
		}

		/// <summary>
		/// Reads each level from split/(global index).txt and the saved records of this data set.
		/// </summary>
		public void OnLoad(string path, string postfix)
		{
			int globalIndex = 1;
			for (int t = 0; t < themes.Count; t++)
			{
				Theme theme = themes[t];
				theme.Index = t;

				int index = 0;
				for (int e = 0; e < theme.episodes.Count; e++)
				{
					Episode episode = theme.episodes[e];
					episode.LoadContext(string.Format("{0}.Episode.{1}.{2}", postfix, t, e));

					episode.levels = new List<Level>();
					for (int i = 0; i < episode.levelCount; i++)
					{
						string text = File.ReadAllText(Path.Combine(path, "split/" + globalIndex + ".txt"));
						Level level = JsonReader.Deserialize<Level>(text);
						level.FillLayout();
						level.Index = index++;
						level.GlobalIndex = globalIndex;
						level.LoadContext(string.Format("{0}.Level.{1}", postfix, globalIndex));

						episode.levels.Add(level);
						globalIndex++;
					}
				}
			}

			gameData = new GameInfo();
			gameData.LoadContext(postfix + ".GameData");

			currentTheme = themes[0];
			Initialize();
		}
	}
}
