using UnityEngine;
using PriveLio;
using PriveLio.Diagnostics;

/// <summary>
/// Popup that sells one booster or item for coins at its catalogue price; with too few coins it
/// opens the store instead.
/// </summary>
public class BuyPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	public tk2dSprite icon;
	public tk2dTextMesh itemName;
	public tk2dTextMesh itemCountText;
	public tk2dTextMesh priceText;

	ShopItem shopItem;

	#region | IHanlderBase |
	void Awake()
	{
		Director.InspectPublicField(this);
	}

	public void DoDataExchange()
	{ }
	#endregion


	#region | IPopupWnd |
	public void OnEnterPopup(object param)
	{
		Debugger.Assert(param is BOOST_ITEM_TYPE, "BuyPopupHandler.OnEnterPopup : Param is wrong.");

		BOOST_ITEM_TYPE type = (BOOST_ITEM_TYPE)param;

		// The catalogue names each item by its wallet id, the type's name lowercased.
		shopItem = Context.UncleBill.GetShopItemByID(type.ToString().ToLower());

		switch (type)
		{
			case BOOST_ITEM_TYPE.EXTRA_MOVE:
				icon.spriteName = "item_extra_move";
				itemName.text = "Extra Move";
				break;
			case BOOST_ITEM_TYPE.RAINBOW:
				icon.spriteName = "item_rainbow";
				itemName.text = "Rainbow Lollipop";
				break;
			case BOOST_ITEM_TYPE.BOMB_LOLLIPOP:
				icon.spriteName = "item_bomb_lollipop";
				itemName.text = "Bomb Lollipop";
				break;
			case BOOST_ITEM_TYPE.HAMMER:
				icon.spriteName = "item_hammer";
				itemName.text = "Hammer";
				break;
			case BOOST_ITEM_TYPE.HONEY_BRUSH:
				icon.spriteName = "item_honey_w";
				itemName.text = "Honey Brush";
				break;
			case BOOST_ITEM_TYPE.HONEY_STICK:
				icon.spriteName = "item_honey_h";
				itemName.text = "Honey Stick";
				break;
			case BOOST_ITEM_TYPE.MAGIC_WAND:
				icon.spriteName = "item_magic";
				itemName.text = "Magic Wand";
				break;
			case BOOST_ITEM_TYPE.CHANGE_LOLLIPOP:
				icon.spriteName = "item_transform";
				itemName.text = "Change Lollipop";
				break;
			case BOOST_ITEM_TYPE.MYSTIC_POWDER:
				icon.spriteName = "item_shovel";
				itemName.text = "Mystic Powder";
				break;
		}
		itemName.Commit();

		itemCountText.text = "x " + shopItem.rewards[0].count;
		itemCountText.Commit();

		priceText.text = string.Format("{0:#,###0}", shopItem.price);
		priceText.Commit();

		BMSoundHelper.Play("popup");
	}


	public void OnLeavePopup()
	{
	}
	#endregion


	#region | Input Message Methods |
	void OnEscape()
	{
		Scene.ClosePopup(false);
	}
	#endregion


	#region | OnClick(tk2dUIItem item) |
	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup(false);
	}

	/// <summary>
	/// Too few coins opens the store over this popup and leaves it open.
	/// </summary>
	void OnClickBuy(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");

		int price = (int)shopItem.price;
		if (Wallet.GetItemCount("coin") < price)
		{
			Scene.ShowPopup("StorePopup");
			return;
		}

		Wallet.Use("coin", price);
		Wallet.Gain(shopItem, "buy");
		Wallet.Save();

		BMSoundHelper.Play("coin");
		Scene.ClosePopup(true);
	}
	#endregion
}
