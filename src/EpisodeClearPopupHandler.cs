/*
 * Shows the episode-clear reward: the total star count, the current coin balance and a "+N" reward
 * label. OnClickOK hides the claim button and flies the reward label to the coin label. The coin
 * reward is added, saved and marked as gained on the episode record only when that tween
 * completes, and UpdateCoin then rolls the balance up. CoClosePopup waits for the roll to finish
 * before closing.
 */
using UnityEngine;
using System.Collections;
using Data;
using System;
using PriveLio;
using PriveLio.Diagnostics;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class EpisodeClearPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd {
    public tk2dTextMesh totalStarCount;
    public tk2dTextMesh coin;
    public tk2dTextMesh rewardCoin;
    public GameObject claim;

    private tk2dTextWrap<int> txCurrentCoin;
    private int currentCoin = 0;
    private Episode episode;
    /// <summary>
    /// Start position of the reward label, taken in Awake and restored by SetInfo because the tween
    /// moves the label.
    /// </summary>
    private Vector3 rewardCoinPos;

    void Awake() {
        Director.InspectPublicField(this);
        rewardCoinPos = rewardCoin.transform.localPosition;

        txCurrentCoin = new tk2dTextWrap<int>(coin, currentCoin, string.Empty);
        txCurrentCoin.SetCustomConverter((val) => {
            return string.Format("{0:#,###0}", val);
        });
    }

    void Update() {
        UpdateCoin();
    }

    #region IHandlerBase implementation
    public void DoDataExchange() {
    }
    #endregion

    #region IPopupWnd implementation
    public void OnEnterPopup(System.Object param) {
        Debugger.Assert((Episode)param != null, "EpisodeClearPopupHandler.OnEnterPopup : Param is wrong.");

        episode = (Episode)param;
        SetInfo();
        claim.SetActive(true);
        BMSoundHelper.Play("popup");
    }

    public void OnLeavePopup() {

    }
    #endregion

    /// <summary>
    /// Resets the label's position, scale, colour and visibility after an earlier run of the tween.
    /// It also sets the shown and target coins to the same value, so no roll plays on entry.
    /// </summary>
    void SetInfo(){
        rewardCoin.transform.localPosition = rewardCoinPos;
        rewardCoin.transform.localScale = Vector3.one;
        rewardCoin.color = Color.white;
        rewardCoin.gameObject.SetActive(true);

        rewardCoin.text = string.Format("+{0}", episode.rewardCoin);
        rewardCoin.Commit();

        currentCoin = Wallet.GetItemCount("coin");
        txCurrentCoin.Value = Wallet.GetItemCount("coin");

        totalStarCount.text = string.Format("{0:#,###0}", DataContainer<Data.Root>.Data.TotalStarCount);
        totalStarCount.Commit();
    }

    void SetCurrentCoin() {
        currentCoin = Wallet.GetItemCount("coin");
    }

    /// <summary>
    /// Scales the label to 1.2 over 0.3 s. Over the next 0.3 s it moves the label to the coin label
    /// (z offset by -1) while shrinking it to 0.7, so the credit runs at about 0.6 s.
    /// </summary>
    void ShowEffectCoinPop() {
        Sequence seq = new Sequence(new SequenceParms().

                                    OnComplete(
                                        () => {
                                            rewardCoin.gameObject.SetActive(false);
                                            BMSoundHelper.Play("coin2");
                                            Wallet.Gain("coin", episode.rewardCoin, "clear");
                                            Wallet.Save();
                                            SetCurrentCoin();
                                            // Set together with the wallet gain and then saved, so
                                            // the reward is recorded as taken.
                                            episode.record.GainedReward = true;
                                            episode.SaveContext();
                    })
                                    );


        Vector3 coinPos = coin.transform.position;
        coinPos.z -= 1;
        TweenParms parms = new TweenParms().Prop("localScale", Vector3.one * 1.2f).Ease(EaseType.EaseOutQuad);
        seq.Insert(0, HOTween.To(rewardCoin.transform, 0.3f, parms));

        parms = new TweenParms().Prop("position", coinPos).Ease(EaseType.EaseInOutSine);
        seq.Insert(0.3f, HOTween.To(rewardCoin.transform, 0.3f, parms));

        parms = new TweenParms().Prop("localScale", Vector3.one * 0.7f);
        seq.Insert(0.3f, HOTween.To(rewardCoin.transform, 0.3f, parms));

        seq.Play();
    }

    /// <summary>
    /// Same per-frame step as the continue popup: a tenth of the gap and at least 1, e.g. going
    /// from 500 to 600 shows 510 first.
    /// </summary>
    void UpdateCoin() {
        if (txCurrentCoin.Value != currentCoin) {
            float step = (currentCoin - txCurrentCoin.Value) * 0.1f;
            if (Mathf.Abs(step) < 1f) {
                step = Mathf.Sign(step);
            }
            txCurrentCoin.Value += (int)step;
        }
    }

    #region UI Event
    /// <summary>
    /// Hiding the claim button stops a second tap from starting another tween and a second credit.
    /// </summary>
    void OnClickOK(tk2dUIItem item) {
        claim.SetActive(false);
        ShowEffectCoinPop();

        BMSoundHelper.Play("button_click");
        // Started by its name string, so the method name must stay CoClosePopup.
        StartCoroutine("CoClosePopup");
    }

    /// <summary>
    /// The 2-second wait covers the 0.6-second tween. After that it polls every 0.2 s until the
    /// shown coins reach the target.
    /// </summary>
    IEnumerator CoClosePopup() {
        yield return new WaitForSeconds(2);

        while (txCurrentCoin.Value != currentCoin) {
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.2f);
        Scene.ClosePopup();
    }
    #endregion
}
