namespace Data
{
	/// <summary>
	/// One level as the level editor writes it to split/(global index).txt: its board layout,
	/// moves, star scores and goals.
	/// </summary>
	public class Level : ContextHolder<Level.Record>
	{
		public class Record
		{
			public bool Cleared;
			/// <summary>
			/// Best number of stars, 0 to 3.
			/// </summary>
			public int Grade;
			public int Score;
		}

		public LEVEL_TYPE Type;

		#region | Board Layout |
		// Cells are indexed y * 9 + x, x to the right and y up.
		public int allowedMoves;
		/// <summary>
		/// Scores for one, two and three stars.
		/// </summary>
		public int[] scoreToReach;
		public int numOfColors;
		/// <summary>
		/// Spawn weight per JEWEL_COLOR; 0 keeps the colour out.
		/// </summary>
		public int[] easyProbability;
		/// <summary>
		/// Index of the panel kind in the board's PanelDefinition list.
		/// </summary>
		public int[] panels;
		public int[] panelDurability;
		/// <summary>
		/// Index of the piece kind in the board's PieceDefinition list; -1 for no piece.
		/// </summary>
		public int[] pieces;
		/// <summary>
		/// JEWEL_COLOR of the piece; -1 for random.
		/// </summary>
		public int[] colors;
		/// <summary>
		/// Durability of the ice under the cell; 0 for none.
		/// </summary>
		public int[] shaded;
		// A layout array left empty in the file means the default in every cell.
		#endregion

		#region | Goals |
		public bool isClearShadedGame;
		public bool isClearChocolateGame;
		public bool isClearBlockerGame;
		public bool isClearCageGame;
		public bool isClearSnowGame;
		public bool isClearIcingGame;
		public bool isClearTimeBombGame;
		public bool isClearMysteryGame;
		public bool isGetTypesGame;
		public bool isTreasureGame;
		public bool isSpecialJewelGame;
		public bool isPenguinGame;
		public bool isYetiGame;
		public bool isClearCakeGame;
		public bool isClearChameleonGame;

		/// <summary>
		/// Blockers to clear, by BLOCKER_TYPE.
		/// </summary>
		public int[] blockers;
		/// <summary>
		/// How each blocker appears, by BLOCKER_TYPE.
		/// </summary>
		public ImpressionInfo[] blockerInfos;
		/// <summary>
		/// Jewels to collect, by JEWEL_COLOR.
		/// </summary>
		public int[] numToGet;
		/// <summary>
		/// Treasures to bring down, by TREASURE_TYPE.
		/// </summary>
		public int[] treasures;
		/// <summary>
		/// Special jewel combinations to make, by SJ_COMBINE_TYPE.
		/// </summary>
		public int[] specialJewels;

		public int numberOfPenguin;
		public int movePerPenguin;
		public int maxPenguinOnScreen;
		public int yetiHealth;
		public int numberOfChameleon;
		#endregion

		#region | Old Fields |
		// Read once by PlayReadyPopupHandler, which moves them into treasures and blockerInfos.
		public int icePop;
		public int icecreamCone;
		public bool enableSpiralSnow;
		public int movePerSpiralSnow;
		public int minSpiralSnowCount = 1;
		public int maxSpiralSnowCount = 1;
		public int spiralSnowSpawnCountPerMove;
		#endregion

		/// <summary>
		/// Position in its theme, from 0.
		/// </summary>
		public int Index { get; internal set; }
		/// <summary>
		/// Position over all themes, from 1; also the number of its split file.
		/// </summary>
		public int GlobalIndex { get; internal set; }
		/// <summary>
		/// Set by Root.Initialize.
		/// </summary>
		public bool Opened { get; internal set; }

		/// <summary>
		/// Gives every layout array left empty in the file its 81 default cells.
		/// </summary>
		internal void FillLayout()
		{
			panels = Fill(panels, 0);
			panelDurability = Fill(panelDurability, 0);
			pieces = Fill(pieces, 0);
			colors = Fill(colors, -1);
			shaded = Fill(shaded, 0);
		}

		static int[] Fill(int[] cells, int value)
		{
			if (cells.Length > 0)
			{
				return cells;
			}

			cells = new int[81];
			for (int i = 0; i < cells.Length; i++)
			{
				cells[i] = value;
			}
			return cells;
		}

		#region | Goal Counts |
		public int ShadeCount { get { return Count(shaded, 1, int.MaxValue); } }
		public int SnowmanCount { get { return Count(panels, SNOWMAN_PANEL); } }
		public int CageCount { get { return Count(panels, CAGE_PANEL); } }
		public int SnowCount { get { return Count(panels, SNOW_PANEL); } }
		public int IcingCount { get { return Count(panels, ICING_PANEL); } }
		public int TimeBombCount { get { return Count(pieces, TIMEBOMB_PIECE); } }
		public int MysteryCount { get { return Count(pieces, MYSTERY_PIECE); } }
		public int CakeCount { get { return Count(pieces, CAKE_PIECE); } }

		// Indices in the board's PanelDefinition and PieceDefinition lists.
		const int SNOWMAN_PANEL = 2;
		const int CAGE_PANEL = 3;
		const int SNOW_PANEL = 4;
		const int ICING_PANEL = 5;
		const int TIMEBOMB_PIECE = 15;
		const int MYSTERY_PIECE = 18;
		const int CAKE_PIECE = 21;

		static int Count(int[] cells, int kind)
		{
			return Count(cells, kind, kind);
		}

		static int Count(int[] cells, int min, int max)
		{
			int count = 0;
			for (int i = 0; i < cells.Length; i++)
			{
				if (cells[i] >= min && cells[i] <= max)
				{
					count++;
				}
			}
			return count;
		}
		#endregion
	}
}
