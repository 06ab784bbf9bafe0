using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace PriveLio.Store
{
	/// <summary>
	/// Stand-in for the phone store's billing service, which is not here: a purchase answers
	/// unpaid, a restore finds no purchases, and asking for the store page is only logged. Nothing
	/// in the game makes it pay; only a test may, through payForTest.
	/// </summary>
	public static class UncleBill
	{
		/// <summary>
		/// Test hook: while set, purchases answer paid. Engine.Reset clears it.
		/// </summary>
		internal static bool payForTest;

		static UncleBill()
		{
			Engine.Resetting += () => { payForTest = false; };
		}

		public static void AskForBuy(string priceId, bool consumable, Action<bool> callback)
		{
			Debug.Log("UncleBill.AskForBuy : " + priceId);
			callback(payForTest);
		}

		public static void RestoreAllPurchases(Action<string[]> callback)
		{
			callback(new string[0]);
		}

		public static void OpenStore(string appId, bool review)
		{
			Debug.Log("UncleBill.OpenStore : the store page was asked for");
		}
	}
}
