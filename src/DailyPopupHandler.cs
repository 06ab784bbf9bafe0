/*
 * Offers a pick-one daily reward. On entry the reward cells are filled in a random order. A tap
 * credits the chosen cell's reward to the wallet and stores the next allowed time, then the other
 * cells are revealed and the popup closes. Whether every cell gets coins or the first places get
 * items depends on whether one fixed level in the data is still closed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Diagnostics;
using Data;

public enum DAILY_ITEM_TYPE {
    COIN,
    HONEY_BRUSH,
    HONEY_STICK,
    EXTRA_MOVE,
    HAMMER,
}

public class DailyPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd {
    public tk2dTextMesh coinText;
    public List<DailyCell> dailyCells;

    /// <summary>
    /// Coin amounts indexed by the order in which cells are filled, not by cell position.
    /// </summary>
    static int[] DAILY_REWARDS_BASIC = {5, 10, 15, 20, 25, 30, 35, 40, 45};
    /// <summary>
    /// In the item mode, places 0 to 2 hand out items, so coin amounts are read from place 3 on,
    /// e.g. the fourth cell filled gets 10.
    /// </summary>
    static int[] DAILY_REWARDS = {1, 1, 1, 10, 15, 20, 25, 30, 50};

    void Awake() {
        Director.InspectPublicField (this);
    }

    public void DoDataExchange() {

    }
    public void OnEnterPopup(System.Object param) {
        //여기서 보상 정보를 갱신해준다.
        int index = 0;

        // True while that level's Opened flag is false; every cell then gets coins from the basic
        // table.
        bool isBasic = DataContainer<Root>.Data.themes[1].episodes[0].levels[8].Opened == false;
        // index counts how many cells have been filled and rn is the cell chosen for that turn, so
        // which reward lands in which cell changes on each entry.
        BMTool.ExecuteForEachRandomIndex(0, DAILY_REWARDS.Length-1,
                                          (rn) => {
                                              if (isBasic) {
                                                 dailyCells[rn].Reset(DAILY_ITEM_TYPE.COIN, DAILY_REWARDS_BASIC[index]);
                                              }
                                              else {
                                                  if (index == 0) {
                                                      dailyCells[rn].Reset(DAILY_ITEM_TYPE.EXTRA_MOVE, 1);
                                                  }
                                                  else if (index == 1) {
                                                      dailyCells[rn].Reset(DAILY_ITEM_TYPE.HAMMER, 1);
                                                  }
                                                  else if (index == 2) {
                                                      // Range with int bounds excludes the upper bound, so
                                                      // this is 0 or 1: brush or stick with even odds.
                                                      if(UnityEngine.Random.Range(0, 2) == 0) {
                                                        dailyCells[rn].Reset(DAILY_ITEM_TYPE.HONEY_BRUSH, 1);
                                                      }
                                                      else {
                                                        dailyCells[rn].Reset(DAILY_ITEM_TYPE.HONEY_STICK, 1);
                                                      }
                                                  }
                                                  else {
                                                      dailyCells[rn].Reset(DAILY_ITEM_TYPE.COIN, DAILY_REWARDS[index]);
                                                  }
                                              }

                                              // Colliders are re-enabled because the previous pick
                                              // disabled them all.
                                              dailyCells[rn].GetComponent<BoxCollider>().enabled = true;
                                              ++index;
                                              return true;
                                          } );

        //유져의 코인을 갱신해준다.
        coinText.text = string.Format("{0:#,###0}", Wallet.GetItemCount("coin"));
        coinText.Commit();
        BMSoundHelper.Play("popup");
    }

    public void OnLeavePopup() {
        
    }

    /// <summary>
    /// Every collider is disabled first, so a second tap cannot grant another reward while the
    /// reveal runs.
    /// </summary>
    void OnClickCell(tk2dUIItem item) {
        DailyCell cell = item.GetComponent<DailyCell>();
        cell.Opend = true;
        cell.SelectedCell();

        //Disable All Btn
        for (int i = 0; i < dailyCells.Count; ++i) {
            dailyCells[i].GetComponent<BoxCollider>().enabled = false;
        }


        switch (cell.Type) {
            case DAILY_ITEM_TYPE.COIN:              
                Wallet.Gain ("coin", cell.RewardCount);
                break;
            case DAILY_ITEM_TYPE.HONEY_BRUSH: 
                Wallet.Gain("honey_brush", cell.RewardCount);
                break;
            case DAILY_ITEM_TYPE.HONEY_STICK:
                Wallet.Gain("honey_stick", cell.RewardCount);
                break;
            case DAILY_ITEM_TYPE.EXTRA_MOVE:
                Wallet.Gain("extra_move", cell.RewardCount);
                break;
            case DAILY_ITEM_TYPE.HAMMER:
                Wallet.Gain("hammer", cell.RewardCount);
                break;
        }

        Wallet.Save();

        //현재시간 + 24 시간
        DateTime nextTime = DateTime.Now.AddDays(1d);
        PlayerPrefs.SetString("dailyRewardDate", nextTime.ToString("yyyy/MM/dd HH:mm:ss"));
        PlayerPrefs.Save();

        if (JPMAlarm.ReceiveDaily) {
            JPMAlarm.RegisterDaily();
        }

        // With nine cells and one already picked, the popup closes after 1.3 + 8 × 0.14 + 1 = 3.42
        // seconds.
        StartCoroutine(CoOpenCells(
            1.3f,
            () => {
                Scene.ClosePopup();
            }
        ));

        // The wallet has already been credited above, so its count is the animation target.
        if (cell.Type == DAILY_ITEM_TYPE.COIN) {
            int coinCount = Wallet.GetItemCount("coin");
            PriveLio.tk2dTextMeshEx.IncreaseNumberWithAnimation(coinText, coinCount, 0.5f, null);
        }
    }

    /// <summary>
    /// Waits startDelay, then opens the unpicked cells one by one 0.14 seconds apart, then waits a
    /// second and runs callback.
    /// </summary>
    IEnumerator CoOpenCells(float startDelay, Action callback) {
        Debugger.Assert(callback != null, "DailyPopupHandler.CoOpenCells : Callback is null.");

        yield return new WaitForSeconds(startDelay);

        for (int i = 0; i < dailyCells.Count; ++i) {
            if(dailyCells[i].Opend) {
                continue;
            }

            dailyCells[i].Opend = true;
            yield return new WaitForSeconds(0.14f);
        }

        yield return new WaitForSeconds(1f);
        callback();
    }

}
