using System;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

namespace PriveLio
{
	/// <summary>
	/// Coins, boosters and items by id, kept in PlayerPrefs. A new player starts with the rewards
	/// of the shop item "newplayer".
	/// </summary>
	public static class Wallet
	{
		const string PREFS_KEY = "PriveLio.Wallet";

		/// <summary>
		/// Called after every change with the item and the amount gained (negative when used).
		/// </summary>
		public static event Action<InventoryItem, int> itemChangedCallback;

		static Dictionary<string, InventoryItem> items;

		// A restart of the engine (tests) reads the wallet again.
		static Wallet()
		{
			Engine.Resetting += () =>
			{
				items = null;
				itemChangedCallback = null;
			};
		}

		static Dictionary<string, InventoryItem> Items
		{
			get
			{
				if (items == null)
				{
					Load();
				}
				return items;
			}
		}

		static void Load()
		{
			items = new Dictionary<string, InventoryItem>();
			if (PlayerPrefs.HasKey(PREFS_KEY))
			{
				foreach (InventoryItem item in JsonReader.Deserialize<InventoryItem[]>(PlayerPrefs.GetString(PREFS_KEY)))
				{
					items[item.id] = item;
				}
			}
			else
			{
				Gain(Context.UncleBill.GetShopItemByID("newplayer"), "start");
			}
		}

		/// <summary>
		/// Null for an item never held.
		/// </summary>
		public static InventoryItem Get(string id)
		{
			InventoryItem item;
			Items.TryGetValue(id, out item);
			return item;
		}

		public static int GetItemCount(string id)
		{
			InventoryItem item = Get(id);
			return (item != null) ? item.count : 0;
		}

		public static void Gain(string id, int count, string reason = null)
		{
			InventoryItem item = Get(id);
			if (item == null)
			{
				item = new InventoryItem { id = id };
				Items.Add(id, item);
			}
			item.count += count;
			Keep();

			if (itemChangedCallback != null)
			{
				itemChangedCallback(item, count);
			}
		}

		/// <summary>
		/// Grants every reward of the shop item.
		/// </summary>
		public static void Gain(ShopItem shopItem, string reason)
		{
			foreach (ShopItem.Package package in shopItem.rewards)
			{
				Gain(package.itemId, package.count, reason);
			}
		}

		/// <summary>
		/// Refuses, changing nothing, when fewer than count are held.
		/// </summary>
		public static bool Use(string id, int count = 1)
		{
			InventoryItem item = Get(id);
			if (item == null || item.count < count)
			{
				return false;
			}
			item.count -= count;
			Keep();

			if (itemChangedCallback != null)
			{
				itemChangedCallback(item, -count);
			}
			return true;
		}

		/// <summary>
		/// Writes the player settings out; every change is already in them.
		/// </summary>
		public static void Save()
		{
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Puts the wallet into the player settings, which the engine also writes out when the game quits.
		/// </summary>
		static void Keep()
		{
			PlayerPrefs.SetString(PREFS_KEY, JsonWriter.Serialize(Items.Values));
		}
	}
}
