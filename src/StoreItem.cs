using UnityEngine;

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
