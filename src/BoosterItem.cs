using UnityEngine;
using PriveLio;

/// <summary>
/// One booster slot of the play-ready popup: a toggle choosing the booster for the next play. The
/// slot's object name is its sprite name, and "item_lock" while the booster is locked.
/// </summary>
public class BoosterItem : MonoBehaviour
{
	public bool isOn = false;
	public BOOST_ITEM_TYPE type;

	public tk2dSprite icon;
	public tk2dTextMesh countText;
	public GameObject checkIcon;

	/// <summary>
	/// Shows the slot chosen or not.
	/// </summary>
	public void SetUI(bool isOn)
	{
		this.isOn = isOn;
		checkIcon.SetActive(isOn);
	}

	/// <summary>
	/// An unlocked slot shows its booster and how many are held; a locked one the lock.
	/// </summary>
	public void UpdateBooster(bool unlocked)
	{
		icon.spriteName = unlocked ? name : "item_lock";

		countText.gameObject.SetActive(unlocked);
		countText.text = Wallet.GetItemCount(type.ToString().ToLower()).ToString();
		countText.Commit();
	}

	/// <summary>
	/// A locked slot does nothing; with none held the buy popup opens instead of choosing it.
	/// </summary>
	public void OnClickButton(tk2dUIItem item)
	{
		if (name == "item_lock")
		{
			return;
		}

		BMSoundHelper.Play("touch");

		if (!isOn && Wallet.GetItemCount(type.ToString().ToLower()) <= 0)
		{
			Scene.ShowPopup("BuyPopup", type, delegate(object param) {
				UpdateBooster(true);
			});
			return;
		}

		SetUI(!isOn);
	}
}
