/*
 * Shows one reward from the RewardItem passed on entry: its title, description, count and an icon
 * and name picked by booster type. OK closes the popup, guarded so repeated clicks close it once.
 */
using UnityEngine;
using PriveLio.Diagnostics;

public class RewardPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	public tk2dTextMesh title;
	public tk2dTextMesh description;
	public tk2dSprite icon;
	public tk2dTextMesh itemName;
	public tk2dTextMesh itemCountText;
    /// <summary>
    /// Cleared on each entry so every opening accepts one OK click; OnClickOK sets it to ignore
    /// later clicks.
    /// </summary>
    bool isClickOk = false;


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
		Debugger.Assert(param is RewardItem, "RewardPopupHandler.OnEnterPopup : Param is wrong.");

        isClickOk = false;

		RewardItem item = (RewardItem)param;

		title.text = item.Title;
		title.Commit();

		description.text = item.Description;
		description.Commit();

		// Counts of 1 or more show as "x 3" for 3; 0 or negative counts show as the bare number.
		if (item.Count >= 1)
		{
			itemCountText.text = "x " + item.Count;
		}
		else
		{
			itemCountText.text = item.Count.ToString();
		}

		// Only these six types set the icon and name. For any other type, the values set on a
		// previous opening stay on screen.
		switch (item.Type)
		{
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

		BMSoundHelper.Play("popup");
	}


	public void OnLeavePopup()
	{
	}
	#endregion


	#region | Input Message Methods |
	// 네비게이션 'back' 버튼 입력
	void OnEscape()
	{
		Scene.ClosePopup(null);
	}
	#endregion

	#region | OnClick(tk2dUIItem item) |
	void OnClickOK(tk2dUIItem item)
    {
        // The first click closes the popup; later clicks before the next entry return early, so
        // ClosePopup is not called twice.
        if (isClickOk) { return; }
        isClickOk = true;

        BMSoundHelper.Play("button_click");
        Scene.ClosePopup(null);
    }
	#endregion
}
