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

	/// <summary>
	/// Sprite and name per BOOST_ITEM_TYPE, in the enum's order.
	/// </summary>
	static readonly string[] ICONS = { "item_extra_move", "item_rainbow", "item_bomb_lollipop", "item_hammer", "item_honey_w",
		"item_honey_h", "item_magic", "item_transform", "item_shovel" };
	static readonly string[] NAMES = { "Extra Move", "Rainbow Lollipop", "Bomb Lollipop", "Hammer", "Honey Brush",
		"Honey Stick", "Magic Wand", "Change Lollipop", "Mystic Powder" };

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

		icon.spriteName = ICONS[(int)type];
		itemName.text = NAMES[(int)type];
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
