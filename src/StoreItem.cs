using UnityEngine;

/// <summary>
/// Store page entries; StoreItem turns a name into its shop id, e.g. COIN_PACK_1 is "coinpack1".
/// </summary>
public enum STOREITEM
{
	COIN_PACK_1,
	COIN_PACK_2,
	COIN_PACK_3,
	COIN_PACK_4,
	REMOVE_ADS,
}

/// <summary>
/// Store entry; its enum name gives the shop item id.
/// </summary>
public class StoreItem : MonoBehaviour
{
	public STOREITEM storeItem;
	
	public string GetStoreName ()
	{
		// Drops underscores and lowercases, so A_B becomes "ab".
		return storeItem.ToString().Replace("_","").ToLower();
	}
}
