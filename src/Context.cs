/*
 * Reads the shop catalogue from JSON under the program's base directory on first use and caches
 * it; lookups by id or price id and the promotion plans all go through that cache.
 */
using System;
using System.IO;
using JsonFx.Json;

namespace PriveLio
{
	public static partial class Context
	{
		/// <summary>
		/// The shop catalogue, read from Assets/Data/shop.txt on first use.
		/// </summary>
		public static class UncleBill
		{
			class Catalogue
			{
				public ShopItem[] items;
				public Store.PromotionPlanner.Plan[] plans;
			}

			static Catalogue catalogue;

			static Catalogue Shop
			{
				get
				{
					// Loaded only once; nothing here clears the cache.
					if (catalogue == null)
					{
						string path = Path.Combine(AppContext.BaseDirectory, "Assets/Data/shop.txt");
						catalogue = JsonReader.Deserialize<Catalogue>(File.ReadAllText(path));
					}
					return catalogue;
				}
			}

			internal static Store.PromotionPlanner.Plan[] Plans
			{
				get { return Shop.plans; }
			}

			public static ShopItem GetShopItemByID(string id)
			{
				// Array.Find gives null when no item matches.
				return Array.Find(Shop.items, item => item.id == id);
			}

			public static ShopItem GetShopItemByPriceID(string priceId)
			{
				return Array.Find(Shop.items, item => item.priceId == priceId);
			}
		}
	}
}
