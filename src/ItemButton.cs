/*
 * Drives one item slot. Reset picks the slot's object name and sprites from itemType and applies
 * the locked state. UpdateItem then reads the matching count from the wallet and shows either that
 * count or the plus icon. Awake must cache the collider before Reset runs. Reset must set the lock
 * before UpdateItem, because a locked slot skips the refresh.
 */
using UnityEngine;

using GameData;

public class ItemButton : MonoBehaviour
{
	public GAME_ITEM	itemType;
	
	public GameObject	contents;
	public tk2dTextMesh	itemCount;
	
	public GameObject	lockIcon;
	public GameObject	plusIcon;
	public GameObject	countRoot;
	
	public tk2dSprite	onSprite;
	public tk2dSprite	offSprite;

	bool	isLocked = false;
	
	BoxCollider boxCollider;
	
	void Awake()
	{
		// Cached once here; Reset turns it off so that a locked slot cannot be clicked.
		boxCollider = GetComponent<BoxCollider>();
	}
	
	/// <summary>
	/// A locked button hides its contents, and UpdateItem leaves it as it is.
	/// </summary>
	public void Reset(bool isLocked = false)
	{
		this.isLocked = isLocked;
		// An itemType with no case here keeps its previous object name and sprite names.
		switch(itemType)
		{
		case GAME_ITEM.HAMMER:
			name = "item_hammer";
			onSprite.spriteName = "item_hammer";
			offSprite.spriteName = "item_hammer";
			break;
		case GAME_ITEM.HONEY_BRUSH:
			name = "item_honey_brush";
			onSprite.spriteName = "item_honey_w";
			offSprite.spriteName = "item_honey_w";
			break;
		case GAME_ITEM.HONEY_STICK:
			name = "item_honey_stick";
			onSprite.spriteName = "item_honey_h";
			offSprite.spriteName = "item_honey_h";
			break;
		case GAME_ITEM.MAGIC_WAND:
			name = "item_magic_wand";
			onSprite.spriteName = "item_magic";
			offSprite.spriteName = "item_magic";
			break;
		case GAME_ITEM.CHANGE_LOLLIPOP:
			name = "item_change_lollipop";
			onSprite.spriteName = "item_transform";
			offSprite.spriteName = "item_transform";
			break;
		case GAME_ITEM.MYSTIC_POWDER:
			name = "item_mystic_powder";
			onSprite.spriteName = "item_shovel";
			offSprite.spriteName = "item_shovel";
			break;
		}
		
		contents.SetActive(!isLocked);
		boxCollider.enabled = !isLocked;
		lockIcon.SetActive(isLocked);
	}
	
	public void UpdateItem()
	{
		if(isLocked)
			return;
		
		int count = 0;
		
		// Each case maps to a wallet key; an unmatched type leaves count at 0, so the slot shows
		// the plus icon.
		switch(itemType)
		{
		case GAME_ITEM.HAMMER:
			count = PriveLio.Wallet.GetItemCount("hammer");
			break;
		case GAME_ITEM.HONEY_BRUSH:
			count = PriveLio.Wallet.GetItemCount("honey_brush");
			break;
		case GAME_ITEM.HONEY_STICK:
			count = PriveLio.Wallet.GetItemCount("honey_stick");
			break;
		case GAME_ITEM.MAGIC_WAND:
			count = PriveLio.Wallet.GetItemCount("magic_wand");
			break;
		case GAME_ITEM.CHANGE_LOLLIPOP:
			count = PriveLio.Wallet.GetItemCount("change_lollipop");
			break;
		case GAME_ITEM.MYSTIC_POWDER:
			count = PriveLio.Wallet.GetItemCount("mystic_powder");
			break;
		}
		
		// A zero or negative count shows the plus icon instead of a number.
		if(count > 0)
		{
			itemCount.text = count.ToString();
			
			plusIcon.SetActive(false);
			countRoot.SetActive(true);
		}
		else
		{
			plusIcon.SetActive(true);
			countRoot.SetActive(false);
		}
		
	}
}
