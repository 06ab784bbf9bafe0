/*
 * Shows the out-of-moves continue offer: the level's remaining goals, a 15-second countdown and an
 * animated coin balance, with a choice to pay 30 coins to continue or to quit. OnEnterPopup takes
 * the level, resets the timer, sets the coin label straight to the wallet count and fills the goal
 * slots through ArrangeMission, which reads live progress from the game manager and the panel
 * counters. Coin changes only set currentCoin, and Update then rolls the label toward it through
 * UpdateCoin. Closing reports a CONTINUE_RESULT to the scene, and CONTINUE is sent only after a
 * paid continue and a one-second delay.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Result passed to Scene.ClosePopup: CLOSE for escape or quit, CONTINUE after a paid continue.
/// </summary>
public enum CONTINUE_RESULT
{
    CLOSE,
    CONTINUE,
}

public class ContinuePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd {
    /// <summary>
    /// Goal slot objects; each needs children named Icon, Text and CompleteIcon, looked up once in
    /// Awake. ArrangeMission fills them in order and needs at least one slot for each goal the
    /// level lists.
    /// </summary>
    public GameObject[] missions;
    public tk2dTextMesh coin;
    public tk2dTextMesh timerText;

    private tk2dSprite[] missionIcons;
    private tk2dTextMesh[] missionTexts;
    private GameObject[] missionCompleteIcons;
    /// <summary>
    /// Label wrapper whose Value is the coin count currently shown; currentCoin is the target that
    /// Value is stepped toward each frame.
    /// </summary>
    private tk2dTextWrap<int> txCurrentCoin;
    /// <summary>
    /// Seconds left on the countdown; reset to 15 on every OnEnterPopup.
    /// </summary>
    private int timer = 15;
    /// <summary>
    /// Coins charged per continue; a balance below this opens the store instead.
    /// </summary>
    private readonly int continuePrice = 30;
    private int currentCoin = 0;

    /// <summary>
    /// Caches each slot's icon, text and complete marker so ArrangeMission can index them by slot
    /// number.
    /// </summary>
    void Awake() {
        Director.InspectPublicField(this);

        int len = missions.Length;
        missionIcons = new tk2dSprite[len];
        missionTexts = new tk2dTextMesh[len];
        missionCompleteIcons = new GameObject[len];

        for (int i = 0; i < len; ++i) {
            missionIcons[i] = missions[i].transform.Find("Icon").GetComponent<tk2dSprite>();
            missionTexts[i] = missions[i].transform.Find("Text").GetComponent<tk2dTextMesh>();
            missionCompleteIcons[i] = missions[i].transform.Find("CompleteIcon").gameObject;
        }

        // Thousands-separated format, e.g. 12345 shows as "12,345" and 0 as "0".
        txCurrentCoin = new tk2dTextWrap<int>(coin, currentCoin, string.Empty);
        txCurrentCoin.SetCustomConverter((val) => {
            return string.Format("{0:#,###0}", val);
        });
    }

    void Update() {
        UpdateCoin();
    }

    /// <summary>
    /// Sets the animation target only; the label catches up over the next frames through
    /// UpdateCoin.
    /// </summary>
    void SetCurrentCoin() {
        currentCoin = PriveLio.Wallet.GetItemCount("coin");
    }

    public void DoDataExchange() {

    }
    /// <summary>
    /// Expects a Data.Level. The target and the shown coin value both get the wallet count, so the
    /// label opens without a roll animation.
    /// </summary>
    public void OnEnterPopup(System.Object param) {
        PriveLio.Diagnostics.Debugger.Assert(param is Data.Level, "ContinuePopupHandler.OnEnterPopup : Param is wrong.");

        // Paired with the removal in OnLeavePopup, so the handler stays subscribed only while the
        // popup is shown.
        PriveLio.Wallet.itemChangedCallback += OnChangedItem;

        timer = 15;
        timerText.text = timer.ToString();
        timerText.Commit();
        // Started after the label shows 15, so the first decrement lands one second later.
        StartCoroutine(CoTimer());

        Data.Level level = (Data.Level)param;
        currentCoin = PriveLio.Wallet.GetItemCount("coin");
        txCurrentCoin.Value = PriveLio.Wallet.GetItemCount("coin");
        ArrangeMission(level);
        BMSoundHelper.Play("outofmove");
    }

    public void OnLeavePopup() {
        PriveLio.Wallet.itemChangedCallback -= OnChangedItem;
    }

    /// <summary>
    /// Escape key path; gives the same result as the Quit button but plays no click sound.
    /// </summary>
    void OnEscape() {
        Scene.ClosePopup(CONTINUE_RESULT.CLOSE);
    }

    /// <summary>
    /// Ticks once per second and stops at 0, leaving "0" on the label; it only updates the text and
    /// does not close the popup.
    /// </summary>
    IEnumerator CoTimer() {
        while (timer > 0) {
            yield return new WaitForSeconds(1);
            --timer;
            timerText.text = timer.ToString();
            timerText.Commit();
        }
    }

    void OnChangedItem(PriveLio.InventoryItem item, int count) {
    }

    /// <summary>
    /// With fewer than 30 coins the store popup opens over this one and nothing is charged.
    /// Otherwise 30 coins are spent and saved before the items are equipped. The click sound plays
    /// in both branches.
    /// </summary>
    void OnClickContinue(tk2dUIItem item) {
    	if(PriveLio.Wallet.GetItemCount("coin") < continuePrice) {
    		Scene.ShowPopup("StorePopup");
    	}
    	else {
	        PriveLio.Wallet.Use("coin", continuePrice);
	        PriveLio.Wallet.Save();
	        // Lowers the target so Update rolls the label down, e.g. from 130 to 100.
	        SetCurrentCoin();

	        GameManager.EquipItems(humblebee: false, bigger: true, stopTime: false);
	        BMSoundHelper.Play("coin");

	        // The scene stays locked until the delayed ClosePopup unlocks it. Invoke finds that
	        // method by its name string, so renaming the method breaks the call.
	        Scene.Lock();
	        Invoke("ClosePopup", 1f);
	    }

        BMSoundHelper.Play("button_click");
    }

    /// <summary>
    /// Reached only from the Invoke in OnClickContinue. It unlocks before closing so the lock does
    /// not outlive the popup.
    /// </summary>
    void ClosePopup() {
        Scene.Unlock();
        Scene.ClosePopup(CONTINUE_RESULT.CONTINUE);
    }

    void OnClickQuit(tk2dUIItem item) {
        BMSoundHelper.Play("button_click");
        Scene.ClosePopup(CONTINUE_RESULT.CLOSE);
    }

    /// <summary>
    /// Moves the shown value by a tenth of the remaining gap per frame, and by at least 1. From 100
    /// toward 130, a step of 3 gives 103. With a gap of 9, the step of 0.9 becomes 1. Going down by
    /// 25, the step of -2.5 truncates to -2. The step never exceeds the gap, so the value lands
    /// exactly on the target.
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

    /// <summary>
    /// Fills goal slots in a fixed order, one slot for each enabled goal kind. For the per-type
    /// goals it uses one slot for each type with a positive target. Each slot shows the remaining
    /// amount, or hides the text and shows the complete marker once nothing remains.
    /// </summary>
    void ArrangeMission(Data.Level level) {
        PriveLio.Diagnostics.Debugger.Assert(level != null, "PlayReadyPopupHandler.ArrangeMission : Level is null.");

        int index = 0;
        if (level.isClearShadedGame) {
            missionIcons[index].spriteName = "obstacle_bgice_01";
            missionTexts[index].text = JMFUtils.GM.ShadedCount.ToString();
            missionTexts[index].Commit();
            missionCompleteIcons[index].SetActive(JMFUtils.GM.ShadedCount <= 0);
            missionTexts[index].gameObject.SetActive(JMFUtils.GM.ShadedCount > 0);
            ++index;
        }

        if (level.isClearChocolateGame) {
            missionIcons[index].spriteName = "obstacle_snowman";
            missionTexts[index].text = SnowmanPanel.TotalCount.ToString();
            missionTexts[index].Commit();
            missionCompleteIcons[index].SetActive(SnowmanPanel.TotalCount <= 0);
            missionTexts[index].gameObject.SetActive(SnowmanPanel.TotalCount > 0);
            ++index;
        }

        // Array position i is the blocker type, and types with a target of 0 or less get no slot.
        // Remaining is target minus collected, e.g. a target of 10 with 4 collected shows "6". The
        // marker appears once collected reaches the target.
        if (level.isClearBlockerGame) {
            for (int i = 0; i < level.blockers.Length; ++i) {
                if (level.blockers[i] <= 0) {
                    continue;
                }

                missionIcons[index].spriteName = MissionHelper.GetBlockerSpriteName((BLOCKER_TYPE)i);
                missionTexts[index].text = (level.blockers[i] - JMFUtils.GM.BlockerCounts[i]).ToString();
                missionTexts[index].Commit();
                missionCompleteIcons[index].SetActive(JMFUtils.GM.BlockerCounts[i] >= level.blockers[i]);
                missionTexts[index].gameObject.SetActive(JMFUtils.GM.BlockerCounts[i] < level.blockers[i]);
                ++index;
            }
        }

        if (level.isClearCageGame) {
            missionIcons[index].spriteName = "wire_cage";
            missionTexts[index].text = CagePanel.TotalCount.ToString();
            missionTexts[index].Commit();
            missionCompleteIcons[index].SetActive(CagePanel.TotalCount <= 0);
            missionTexts[index].gameObject.SetActive(CagePanel.TotalCount > 0);
            ++index;
        }

        if (level.isClearSnowGame) {
            missionIcons[index].spriteName = "obstacle_snow_01";
            missionTexts[index].text = SnowPanel.TotalCount.ToString();
            missionTexts[index].Commit();
            missionCompleteIcons[index].SetActive(SnowPanel.TotalCount <= 0);
            missionTexts[index].gameObject.SetActive(SnowPanel.TotalCount > 0);

            ++index;
        }

        if (level.isClearIcingGame) {
            missionIcons[index].spriteName = "icon_goal_gum";
            missionTexts[index].text = ColorIcingPanel.TotalCount.ToString();
            missionTexts[index].Commit();
            missionCompleteIcons[index].SetActive(ColorIcingPanel.TotalCount <= 0);
            missionTexts[index].gameObject.SetActive(ColorIcingPanel.TotalCount > 0);

            ++index;
        }

        if (level.isClearTimeBombGame) {
            missionIcons[index].spriteName = "icon_goal_tb";
            missionTexts[index].text = TimeBomb.TotalCount.ToString();
            missionTexts[index].Commit();
            missionCompleteIcons[index].SetActive(TimeBomb.TotalCount <= 0);
            missionTexts[index].gameObject.SetActive(TimeBomb.TotalCount > 0);

            ++index;
        }

        if (level.isClearMysteryGame) {
            missionIcons[index].spriteName = "icon_goal_mhat";
            missionTexts[index].text = Mystery.TotalCount.ToString();
            missionTexts[index].Commit();
            missionCompleteIcons[index].SetActive(Mystery.TotalCount <= 0);
            missionTexts[index].gameObject.SetActive(Mystery.TotalCount > 0);

            ++index;
        }

        // Same pattern as the blocker goals, with i passed to the jewel sprite lookup as an index.
        if (level.isGetTypesGame) {
            for (int i = 0; i < level.numToGet.Length; ++i) {
                if (level.numToGet[i] <= 0) {
                    continue;
                }

                missionIcons[index].spriteName = MissionHelper.GetJewelSpriteName(i);
                missionTexts[index].text = (level.numToGet[i] - JMFUtils.GM.JewelMatchCounts[i]).ToString();
                missionTexts[index].Commit();
                missionCompleteIcons[index].SetActive(JMFUtils.GM.JewelMatchCounts[i] >= level.numToGet[i]);
                missionTexts[index].gameObject.SetActive(JMFUtils.GM.JewelMatchCounts[i] < level.numToGet[i]);
                ++index;
            }
        }

        if (level.isTreasureGame) {
            for (int i = 0; i < level.treasures.Length; ++i) {
                if (level.treasures[i] <= 0) {
                    continue;
                }

                missionIcons[index].spriteName = MissionHelper.GetTreasureSpriteName((TREASURE_TYPE)i);
                missionTexts[index].text = (level.treasures[i] - JMFUtils.GM.TreasureCounts[i]).ToString();
                missionTexts[index].Commit();
                missionCompleteIcons[index].SetActive(JMFUtils.GM.TreasureCounts[i] >= level.treasures[i]);
                missionTexts[index].gameObject.SetActive(JMFUtils.GM.TreasureCounts[i] < level.treasures[i]);
                ++index;
            }
        }

        if (level.isSpecialJewelGame) {
            for (int i = 0; i < level.specialJewels.Length; ++i) {
                if (level.specialJewels[i] <= 0) {
                    continue;
                }

                missionIcons[index].spriteName = MissionHelper.GetSpecialJewelSpriteName((SJ_COMBINE_TYPE)i);
                missionTexts[index].text = (level.specialJewels[i] - JMFUtils.GM.SpecialMatchCounts[i]).ToString();
                missionTexts[index].Commit();
                missionCompleteIcons[index].SetActive(JMFUtils.GM.SpecialMatchCounts[i] >= level.specialJewels[i]);
                missionTexts[index].gameObject.SetActive(JMFUtils.GM.SpecialMatchCounts[i] < level.specialJewels[i]);
                ++index;
            }
        }

        // Remaining is numberOfPenguin minus PenguinMatchCount, e.g. 12 - 5 shows "7".
        if (level.isPenguinGame) {
            missionIcons[index].spriteName = "icon_goal_marsh";
            missionTexts[index].text = (level.numberOfPenguin - JMFUtils.GM.PenguinMatchCount).ToString();
            missionTexts[index].Commit();
            missionCompleteIcons[index].SetActive(JMFUtils.GM.PenguinMatchCount >= level.numberOfPenguin);
            missionTexts[index].gameObject.SetActive(JMFUtils.GM.PenguinMatchCount < level.numberOfPenguin);
            ++index;
        }

        // Shows the yeti's current health directly; the goal counts as complete at 0 or below.
        if (level.isYetiGame) {
            missionIcons[index].spriteName = "mission_yeti";
            missionTexts[index].text = JMFUtils.GM.YetiHealth.ToString();
            missionTexts[index].Commit();
            missionCompleteIcons[index].SetActive(JMFUtils.GM.YetiHealth <= 0);
            missionTexts[index].gameObject.SetActive(JMFUtils.GM.YetiHealth > 0);

            ++index;
        }

        if (level.isClearCakeGame) {
            missionIcons[index].spriteName = "icon_goal_icecreamcake";
            missionTexts[index].text = JMFUtils.GM.CakeCount.ToString();
            missionTexts[index].Commit();
            missionCompleteIcons[index].SetActive(JMFUtils.GM.CakeCount <= 0);
            missionTexts[index].gameObject.SetActive(JMFUtils.GM.CakeCount > 0);

            ++index;
        }

        if (level.isClearChameleonGame) {
            missionIcons[index].spriteName = "icon_goal_ch";
            missionTexts[index].text = (level.numberOfChameleon - JMFUtils.GM.ChameleonCount).ToString();
            missionTexts[index].Commit();
            missionCompleteIcons[index].SetActive(JMFUtils.GM.ChameleonCount >= level.numberOfChameleon);
            missionTexts[index].gameObject.SetActive(JMFUtils.GM.ChameleonCount < level.numberOfChameleon);

            ++index;
        }

        // Centres the used slots around x = 0 with 1.11 spacing. For 3 goals the first x is -0.555
        // × 2 = -1.11, then 0 and 1.11. Slots past the goal count are hidden.
        Vector3 missionPosition = new Vector3(-0.555f * (index - 1), 0, 0);
        for (int i = 0, iend = missions.Length; i < iend; ++i) {
            if (i < index) {
                missions[i].transform.localPosition = missionPosition;
                missions[i].SetActive(true);

                missionPosition.x += 1.11f;
            }
            else {
                missions[i].SetActive(false);
            }
        }
    }
}
