using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PriveLio;
using GameData;

/// <summary>
/// The play scene: lays the level out on the board's GameManager and plays it. PlayOverlayHandler is
/// its overlay.
/// </summary>
public class PlaySceneHandler : MonoBehaviour, IHandlerBase, IGameScene
{
    GameManager gameManager;
    Data.Level level;

    /// <summary>
    /// Items unlocked on entering this level; their rewards show before play starts.
    /// </summary>
    List<RewardItem> rewards = new List<RewardItem>();

    /// <summary>
    /// How many of an item the player gets when it unlocks.
    /// </summary>
    const int UNLOCK_ITEM_COUNT = 3;

    void Awake()
    {
        gameManager = GetComponentInChildren<GameManager>(true);
    }

    public void DoDataExchange()
    {
    }

    public void OnEnterScene(object param)
    {
        level = (Data.Level)param;
        JMFRelay.OnGameOver += OnGameOver;

        if (BMSoundHelper.EnableBGM && !BMSoundHelper.IsPlaying("play_bgm"))
        {
            BMSoundHelper.PlayBGM("play_bgm");
        }

        // Unlocked before the layout, so the overlay's OnGameReady arranges the new item's button.
        UnlockItems();

        // The overlay is entered after the scene, so the level is laid out a frame later, once it
        // listens to the relay.
        StartCoroutine(CoStart());
    }

    IEnumerator CoStart()
    {
        yield return null;
        gameManager.StartGame(level);
        Scene.ShowPopup("RibbonPopup", new RibbonInfo { type = RibbonType.GetMission, level = level }, ShowRewards);
    }

    /// <summary>
    /// Shows the unlocked items' rewards one after another, then starts play.
    /// </summary>
    void ShowRewards(object result)
    {
        if (rewards.Count == 0)
        {
            gameManager.StartPlay();
            return;
        }

        RewardItem item = rewards[0];
        rewards.RemoveAt(0);
        Scene.ShowPopup("RewardPopup", item, ShowRewards);
    }

    public void OnLeaveScene()
    {
        JMFRelay.OnGameOver -= OnGameOver;
    }

    void MarkOnUseItem(string name)
    {
    }

    /// <summary>
    /// Back key or the overlay's pause button: only while playing.
    /// </summary>
    void OnEscape()
    {
        if (gameManager.State != JMF_GAMESTATE.PLAY)
        {
            return;
        }

        gameManager.Pause();
        Scene.ShowPopup("PausePopup", null, OnPauseResult);
    }

    void OnPauseResult(object result)
    {
        switch ((PAUSE_RESULT)result)
        {
            case PAUSE_RESULT.RESUME:   gameManager.Resume();                   break;
            case PAUSE_RESULT.RESTART:  Scene.ChangeTo("PlayScene", level);     break;
            case PAUSE_RESULT.QUIT:     Scene.ChangeTo("WorldScene", "NONE");   break;
        }
    }

    /// <summary>
    /// A win keeps the better grade and score and opens the next level; a loss (out of moves)
    /// offers to continue.
    /// </summary>
    int OnGameOver(bool isWin, int grade, int score)
    {
        if (!isWin)
        {
            Scene.ShowPopup("ContinuePopup", level, OnContinueResult);
            return 0;
        }

        level.record.Cleared = true;
        level.record.Grade = Mathf.Max(level.record.Grade, grade);
        level.record.Score = Mathf.Max(level.record.Score, score);
        level.SaveContext();
        DataContainer<Data.Root>.Data.Initialize();

        Scene.ShowPopup("RibbonPopup", new RibbonInfo { type = RibbonType.Complete, level = level }, delegate(object result) {
            Scene.ChangeTo("WorldScene", level);
        });
        return 0;
    }

    /// <summary>
    /// A paid continue has already given the board its moves back.
    /// </summary>
    void OnContinueResult(object result)
    {
        if ((CONTINUE_RESULT)result == CONTINUE_RESULT.CLOSE)
        {
            Scene.ShowPopup("FailPopup", new FailInfo { level = level }, OnFailResult);
        }
    }

    void OnFailResult(object result)
    {
        if ((FAIL_RESULT)result == FAIL_RESULT.REPLAY)
        {
            Scene.ChangeTo("PlayScene", level);
        }
        else
        {
            Scene.ChangeTo("WorldScene", "NONE");
        }
    }

    /// <summary>
    /// An item unlocks on the first play of the level the data set names for it, or of a later one.
    /// </summary>
    void UnlockItems()
    {
        Data.GameInfo gameData = DataContainer<Data.Root>.Data.gameData;
        rewards.Clear();
        UnlockItem(GAME_ITEM.HAMMER, ref gameData.record.HammerUnlocked);
        UnlockItem(GAME_ITEM.HONEY_BRUSH, ref gameData.record.HoneyBrushUnlocked);
        UnlockItem(GAME_ITEM.HONEY_STICK, ref gameData.record.HoneyStickUnlocked);
        UnlockItem(GAME_ITEM.MAGIC_WAND, ref gameData.record.MagicWandUnlocked);
        UnlockItem(GAME_ITEM.CHANGE_LOLLIPOP, ref gameData.record.ChangeLollipopUnlocked);
        UnlockItem(GAME_ITEM.MYSTIC_POWDER, ref gameData.record.MysticPowderUnlocked);

        if (rewards.Count > 0)
        {
            gameData.SaveContext();
            Wallet.Save();
        }
    }

    void UnlockItem(GAME_ITEM item, ref bool unlocked)
    {
        if (unlocked || level.GlobalIndex < DataContainer<Data.Root>.Data.itemUnlockLevels[(int)item])
        {
            return;
        }
        unlocked = true;

        // The wallet ids and BOOST_ITEM_TYPE share the item's name.
        Wallet.Gain(item.ToString().ToLower(), UNLOCK_ITEM_COUNT, "unlock");
        rewards.Add(new RewardItem {
            Title = "New Item!",
            Description = "Use it on the board during play.",
            Count = UNLOCK_ITEM_COUNT,
            Type = (BOOST_ITEM_TYPE)System.Enum.Parse(typeof(BOOST_ITEM_TYPE), item.ToString()),
        });
    }
}
