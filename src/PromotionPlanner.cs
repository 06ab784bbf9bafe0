using UnityEngine;

namespace PriveLio.Store
{
	/// <summary>
	/// Gift plans from the shop catalogue. A plan counts as delivered once GiftPopupHandler sets
	/// "PromotionPlanner." + its name in PlayerPrefs.
	/// </summary>
	public static class PromotionPlanner
	{
		public class Plan
		{
			public class Item
			{
				/// <summary>
				/// Shop item id.
				/// </summary>
				public string item;
			}

			public string name;
			public string text;
			public Item[] items;
		}

		/// <summary>
		/// The first plan not yet delivered, or null.
		/// </summary>
		public static Plan GetUndeliveredPlan()
		{
			foreach (Plan plan in Context.UncleBill.Plans)
			{
				if (PlayerPrefs.GetInt("PromotionPlanner." + plan.name, 0) != 1)
				{
					return plan;
				}
			}
			return null;
		}
	}
}
