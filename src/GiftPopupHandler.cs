/*
 * Presents a promotion gift plan: shows the first item's reward count and price plus the plan
 * text. On Get it credits every reward of every plan item, plays a coin-flying animation and
 * closes. A PlayerPrefs flag keyed by the plan name is set when the gift is delivered.
 */
using UnityEngine;
using PriveLio;
using PriveLio.Diagnostics;
using Holoville.HOTween;
using Store = PriveLio.Store;
using Wallet = PriveLio.Wallet;

public class GiftPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd {
    public tk2dTextMesh description;
    public tk2dTextMesh itemCountText;
    public tk2dTextMesh itemPriceText;
    public Transform shine;

    public tk2dTextMesh coinText;
    public Transform coinIcon;
    public GameObject moveIcon;

    /// <summary>
    /// prevCoin and sumCoin are fixed on entry, and the label counts up to their sum, e.g. 200 +
    /// 500 ends at 700.
    /// </summary>
    private int prevCoin;
    private int sumCoin;
    /// <summary>
    /// Set on the first Get and cleared on each entry, so one gift is delivered per showing.
    /// </summary>
    private bool isClick = false;

    private Store.PromotionPlanner.Plan plan;

    void Awake() {
        Director.InspectPublicField(this);
    }
    
    #region IHandlerBase implementation
    public void DoDataExchange() {
    }
    #endregion
    
    #region IPopupWnd implementation
    public void OnEnterPopup(System.Object param) {
        Debugger.Assert(param is Store.PromotionPlanner.Plan && param != null, "GiftPopupHandler.OnEnterPopup : Param is wrong.");

        plan = (Store.PromotionPlanner.Plan)param;
        Debugger.Assert(plan.items.Length > 0);

        ShopItem item = Context.UncleBill.GetShopItemByID(plan.items[0].item);

        itemCountText.text = string.Format("{0:#,###0}", item.rewards[0].count);
        itemCountText.Commit();

        itemPriceText.text = string.Format("{0}", item.price);
        itemPriceText.Commit();

        description.text = plan.text;
        description.Commit();

        coinText.text = string.Format("{0:#,###0}", Wallet.GetItemCount("coin"));
        coinText.Commit();

        // Placed at z = 1 here; the animation's OnStart moves it to -5.
        moveIcon.transform.localPosition = new Vector3(0, 0, 1);
        prevCoin = Wallet.GetItemCount("coin");
        sumCoin = item.rewards[0].count;
        isClick = false;

        BMSoundHelper.Play("giftbox_reward");
    }

    public void OnLeavePopup() {

    }
    #endregion

    #region UI Event
    void Get() {
        if (isClick) {
            return;
        }

        Debugger.Assert(plan != null);
        DeliverGift();
        ShowGainAnimation();
        isClick = true;

        BMSoundHelper.Play("ice_crush_click");
    }
    #endregion

    /// <summary>
    /// Grows the icon to 1.7 over 1 s, then flies it to the coin icon in 0.5 s while scaling it
    /// back to 1. It then counts the label up, waits 1 s and closes, about 2.5 s in all.
    /// </summary>
    public void ShowGainAnimation() {
        Vector3 to = coinIcon.position;
        to.z = -5;

        Sequence seq = new Sequence(new SequenceParms().

                                    OnComplete(
                                        () => {
                                            Close();
                                        })
                                    
                                    .OnStart(() => {
                                        BMSoundHelper.Play("coin2");
                                        moveIcon.transform.localPosition = new Vector3(0, 0, -5);
                                    }));
        TweenParms parms = new TweenParms().Prop("localScale", Vector3.one * 1.7f).Ease(EaseType.Linear);
        seq.Append(HOTween.To(moveIcon.transform, 1f, parms));

        parms = new TweenParms().Prop("position", to).Ease(EaseType.EaseOutQuad);
        seq.Append(HOTween.To(moveIcon.transform, 0.5f, parms));

        parms = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuad);
        seq.Insert(1f, HOTween.To(moveIcon.transform, 0.5f, parms));

        seq.AppendCallback( 
                          () => {
                              BMSoundHelper.Play("coin");
                              tk2dTextMeshEx.IncreaseNumberWithAnimation(coinText, (prevCoin + sumCoin), 0.5f, null);
                          }
                          );

        seq.AppendInterval(1.0f);
        seq.Play();
    }

    void Close() {
        Scene.ClosePopup();
    }

    /// <summary>
    /// Shop items the lookup cannot find are skipped after the assert, so the rest of the plan is
    /// still delivered.
    /// </summary>
    public void DeliverGift() {
        foreach (Store.PromotionPlanner.Plan.Item item in plan.items) {
            ShopItem shopItem = Context.UncleBill.GetShopItemByID(item.item);
            Debugger.Assert(shopItem != null);
            if (shopItem == null) {
                continue;
            }

            foreach (ShopItem.Package package in shopItem.rewards) {
                Wallet.Gain(package.itemId, package.count, "gift");
            }	
        }

        // 이벤트 팝업이 중복으로 뜨지 않게 처리
        PlayerPrefs.SetInt("PromotionPlanner."+plan.name, 1);
    }
}
