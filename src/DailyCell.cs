using UnityEngine;

/// <summary>
/// One cell of the daily reward board: hidden under its cover until opened, then shows its reward.
/// </summary>
public class DailyCell : MonoBehaviour
{
    public tk2dSprite icon;
    public tk2dTextMesh countText;
    public GameObject cover;
    public GameObject selected;

    /// <summary>
    /// Icon per DAILY_ITEM_TYPE, in the enum's order.
    /// </summary>
    private static readonly string[] ICONS = { "icon_coin", "item_honey_w", "item_honey_h", "item_extra_move", "item_hammer" };

    public DAILY_ITEM_TYPE Type { get; private set; }
    public int RewardCount { get; private set; }

    /// <summary>
    /// An opened cell has its cover off and shows its reward.
    /// </summary>
    public bool Opend
    {
        get { return !cover.activeSelf; }
        set { cover.SetActive(!value); }
    }

    public void Reset(DAILY_ITEM_TYPE type, int count)
    {
        Type = type;
        RewardCount = count;

        icon.spriteName = ICONS[(int)type];
        countText.text = string.Format("x {0}", count);
        countText.Commit();

        Opend = false;
        selected.SetActive(false);
    }

    public void SelectedCell()
    {
        selected.SetActive(true);
    }
}
