using System;
using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// A run of levels behind a star gate, with a coin reward after its last level.
	/// </summary>
	public class Episode : ContextHolder<Episode.Record>
	{
		public class Record
		{
			public bool IsOpened;
			public bool GainedReward;
		}

		public int requireStarCount;
		public int rewardCoin;
		/// <summary>
		/// How many level files of the split folder belong to this episode, in order.
		/// </summary>
		public int levelCount;

		[NonSerialized]
		public List<Level> levels;
	}
}
