namespace PriveLio
{
	/// <summary>
	/// How many of one item the player holds.
	/// </summary>
	public class InventoryItem
	{
		public string id;
		public int count;
	}
}
