namespace PriveLio
{
	/// <summary>
	/// A shop catalogue entry: what it costs and what it grants. The price is in coins when the
	/// price id is "coin", else in the store's money.
	/// </summary>
	public class ShopItem
	{
		public class Package
		{
			public string itemId;
			public int count;
		}

		public string id;
		public string priceId;
		public float price;
		public bool consumable;
		public Package[] rewards;

		public string GetPriceID()
		{
			return priceId;
		}
	}
}
