using UnityEngine;
using System;
using System.Collections.Generic;
using Data;
using PriveLio.Store;

/// <summary>
/// The world map: a level button for each level of the current theme, the theme areas, and the
/// popups that wait for the player on entering.
/// </summary>
public class WorldSceneHandler : MonoBehaviour, IHandlerBase, IGameScene
{
    public Transform levelRoot;
    public ThemeArea[] themeAreas;

    /// <summary>
    /// Level buttons are this far apart along the map.
    /// </summary>
    private const float LEVEL_GAP = 1.5f;

    private List<LevelItem> levelItems = new List<LevelItem>();

    #region | IHandlerBase |
    void Awake()
    {
        Director.InspectPublicField(this);
    }

    public void DoDataExchange()
    {
    }
    #endregion

    #region | IGameScene |
    /// <summary>
    /// param is the level just won, or anything else when the map is opened another way.
    /// </summary>
    public void OnEnterScene(object param)
    {
        Root root = DataContainer<Root>.Data;
        Theme theme = root.currentTheme;

        for (int e = 0; e < theme.episodes.Count; e++)
        {
            Episode episode = theme.episodes[e];
            for (int l = 0; l < episode.levels.Count; l++)
            {
                LevelItem item = BMPool.GetItem<LevelItem>("LevelItem", levelRoot);
                item.transform.localPosition = new Vector3(0, (theme.baseIndex + episode.levels[l].Index) * LEVEL_GAP, 0);
                item.UpdateItem(theme, episode.levels[l]);

                // A reused button may still show the gate or the box of its last level.
                item.ground.gameObject.SetActive(false);
                item.sign.gameObject.SetActive(false);
                item.jewelBox.SetActive(false);

                if (e > 0 && l == 0)
                {
                    item.SetEpisodeGate(episode);
                    item.SetEpisodeSign(episode);
                }
                if (l == episode.levels.Count - 1)
                {
                    item.SetJewelBox(episode);
                }
                levelItems.Add(item);
            }
        }
        LevelItem.onClickLevel = OnClickLevel;

        for (int i = 0; i < themeAreas.Length; i++)
        {
            themeAreas[i].UpdateArea(theme);
        }

        ShowEnteringPopups(root, theme, param as Level);
    }

    public void OnLeaveScene()
    {
        LevelItem.onClickLevel = null;
        for (int i = 0; i < levelItems.Count; i++)
        {
            BMPool.Abandon(levelItems[i].gameObject);
        }
        levelItems.Clear();
    }
    #endregion

    /// <summary>
    /// Daily reward, a promotion gift, cleared episodes' rewards, then the having-fun question, one
    /// after another.
    /// </summary>
    void ShowEnteringPopups(Root root, Theme theme, Level wonLevel)
    {
        if (IsDailyRewardTime())
        {
            PopupQueue.Show("DailyPopup");
        }

        PromotionPlanner.Plan plan = PromotionPlanner.GetUndeliveredPlan();
        if (plan != null)
        {
            PopupQueue.Show("GiftPopup", plan);
        }

        foreach (Episode episode in theme.episodes)
        {
            if (episode.record.GainedReward || !episode.levels.TrueForAll(level => level.record.Cleared))
            {
                continue;
            }

            LevelItem box = levelItems.Find(item => item.level == episode.levels[episode.levels.Count - 1]);
            PopupQueue.Show("EpisodeClearPopup", episode, (result) => StartCoroutine(box.CoOpenJewelBox()));
        }

        // Asked once, after the win of the level the data set names, while the game is not rated.
        if (wonLevel != null && wonLevel.GlobalIndex == root.havingFunLevel &&
            !root.gameData.record.Rated && PlayerPrefs.GetInt("HavingFunPopup.Shown", 0) == 0)
        {
            PlayerPrefs.SetInt("HavingFunPopup.Shown", 1);
            PopupQueue.Show("HavingFunPopup");
        }
    }

    /// <summary>
    /// True when no date was saved yet or the saved one has passed.
    /// </summary>
    bool IsDailyRewardTime()
    {
        DateTime next;
        string saved = PlayerPrefs.GetString("dailyRewardDate", string.Empty);
        return !DateTime.TryParseExact(saved, "yyyy/MM/dd HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out next)
            || next <= DateTime.Now;
    }

    void OnClickLevel(LevelItem item, Theme theme, Level level)
    {
        BMSoundHelper.Play("button_click");

        Episode episode = DataContainer<Root>.Data.GetEpisode(theme, level);
        if (level.Opened || Profile.IsEnableCheat)
        {
            Scene.ShowPopup("PlayReadyPopup", level, (result) =>
            {
                if (result is READY_RESULT && (READY_RESULT)result == READY_RESULT.PLAY)
                {
                    Scene.ChangeTo("PlayScene", level);
                }
            });
        }
        else if (!episode.record.IsOpened)
        {
            Scene.ShowPopup("EpisodePurchasePopup", episode);
        }
    }

    void OnClickSetting(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click");
        Scene.ShowPopup("SettingPopup");
    }

    // The back key goes back to the title.
    void OnEscape()
    {
        Scene.ChangeTo("MainScene", null);
    }
}
