/*
 * Plays the PlayScene flows through TestGame: the ribbon and a first win writing the record,
 * keeping the better grade and score, the pause menu, the out-of-moves continue for coins, the
 * fail popup, PlayReady boosters, first-use item rewards, BuyPopup purchases, and the point, coin
 * and combo effects. Outcomes are read from Wallet counts, DataContainer records, the top popup
 * and the GameManager's state and moves.
 */
using System.Linq;
using System.Reflection;
using Data;
using PriveLio;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The play scene's flows: the ribbon into play, a win, pause, continue and fail, play-ready
/// boosters, and the items with their unlock rewards and BuyPopup.
/// </summary>
public class PlaySceneTests
{
    /// <summary>
    /// Handler type name without the Handler suffix, so PlaySceneHandler reads as PlayScene.
    /// </summary>
    static string Current() { return Scene.CurrentScene().GetType().Name.Replace("Handler", ""); }

    static bool Paused(GameManager gm)
    {
        // Reads the private paused field by reflection; if the field is renamed, GetField returns
        // null and this line throws.
        return (bool)typeof(GameManager).GetField("paused", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gm);
    }

    /// <summary>
    /// Level 1 laid out so that swiping (2, 1) down collects its goal of three jewels.
    /// </summary>
    static Level WinnableLevelOne(params int[] scoreToReach)
    {
        var lv = NewLevel(true);
        // Sets the collect goal: three of index 1; scoreToReach holds the thresholds that set the
        // grade.
        lv.isGetTypesGame = true;
        lv.numToGet[1] = 3;
        lv.scoreToReach = scoreToReach;
        return lv;
    }

    [Fact]
    public void NewPlayerStartsLevelOneAndAWinRecordsTheGradeAndOpensLevelTwo()
    {
        WinnableLevelOne(10, 20, 30);
        Enter("MainScene");
        Tap("Start");
        Assert.Equal("PlayScene", Current());
        Assert.Equal("RibbonPopup", Top());
        Assert.True(Popup<RibbonPopupHandler>().missions[0].activeSelf);
        Assert.Equal(JMF_GAMESTATE.READY, JMFUtils.GM.State);
        Assert.Equal("play_bgm", BMSoundHelper.CurrentBGM);

        // Three seconds let the ribbon close; the loop then steps 0.1 seconds up to 200 times, 20
        // seconds in all, until the record shows the clear.
        Engine.Run(3f);
        Swipe(2, 1, JMF_DIRECTION.DOWN);
        for (int i = 0; i < 200 && !Level(1).record.Cleared; i++)
        {
            Engine.Run(0.1f);
        }
        Assert.Equal("RibbonPopup", Top());
        Assert.True(Popup<RibbonPopupHandler>().complete.activeSelf);
        // With thresholds 10, 20 and 30 the win reaches grade 3, and the record stores the game's
        // final score.
        Assert.Equal(3, Level(1).record.Grade);
        Assert.Equal(JMFUtils.GM.Score, Level(1).record.Score);
        Assert.True(Level(2).Opened);

        // After the completion ribbon the scene moves to WorldScene; a later Start from MainScene
        // also goes there now that level 1 is cleared.
        Engine.Run(3f);
        Assert.Equal("WorldScene", Current());
        Scene.ChangeTo("MainScene", null);
        Tap("Start");
        Assert.Equal("WorldScene", Current());
    }

    [Fact]
    public void AWinKeepsTheBetterGradeAndScoreAndSavesThem()
    {
        // Thresholds of 1,000,000 and 2,000,000 with a stored grade 3 and score 1,000,000: the
        // stored values remain after the win, and Reload shows they were saved.
        var level = WinnableLevelOne(10, 1000000, 2000000);
        level.record.Grade = 3;
        level.record.Score = 1000000;
        Play(level);

        Swipe(2, 1, JMF_DIRECTION.DOWN, 8f);
        DataContainer<Root>.Reload();

        Assert.True(Level(1).record.Cleared);
        Assert.Equal(3, Level(1).record.Grade);
        Assert.Equal(1000000, Level(1).record.Score);
        Assert.True(Level(2).Opened);
    }

    [Fact]
    public void PauseResumesRestartsHelpsAndQuits()
    {
        Reset(true);
        var gm = Play(Level(1));
        var scene = Scene.CurrentScene();

        // Back opens PausePopup and pauses; Help stacks HowToPlayPopup and Back closes only that,
        // leaving PausePopup for the SFX toggle and Resume.
        Back();
        Assert.Equal("PausePopup", Top());
        Assert.True(Paused(gm));
        Tap("Help");
        Assert.Equal("HowToPlayPopup", Top());
        Back();
        Tap("SFX");
        Assert.False(BMSoundHelper.EnableSFX);
        Tap("Resume");
        Assert.Null(Top());
        Assert.False(Paused(gm));

        // Restart builds a new scene object that shows the ribbon again.
        Tap("Pause");
        Tap("Restart");
        Assert.NotSame(scene, Scene.CurrentScene());
        Assert.Equal("PlayScene", Current());
        Assert.Equal("RibbonPopup", Top());

        Engine.Run(3f);
        Back();
        Tap("Quit");
        Assert.Equal("WorldScene", Current());
    }

    [Fact]
    public void OutOfMovesContinuesForThirtyCoinsOrSendsToTheStore()
    {
        Reset(true);
        Level(1).allowedMoves = 0;
        // Leaves exactly 29 coins, one short of the 30 the continue costs.
        Wallet.Use("coin", Wallet.GetItemCount("coin") - 29);
        var gm = Play(Level(1));
        Assert.Equal("ContinuePopup", Top());

        // With 29 coins Continue opens the store and spends nothing.
        Tap("Continue");
        Assert.Equal("StorePopup", Top());
        Assert.Equal(29, Wallet.GetItemCount("coin"));
        Tap("Close");

        Wallet.Gain("coin", 1);
        // At 30 coins Continue spends them all, gives 5 moves from the zero allowed, and returns
        // to play.
        Tap("Continue", 1.5f);
        Assert.Equal(0, Wallet.GetItemCount("coin"));
        Assert.Null(Top());
        Assert.Equal(5, gm.MovesLeft);
        Assert.Equal(JMF_GAMESTATE.PLAY, gm.State);
    }

    [Fact]
    public void QuittingTheContinueFailsWithReplayOrBackToTheMap()
    {
        Reset(true);
        Level(1).allowedMoves = 0;
        Play(Level(1));
        var scene = Scene.CurrentScene();

        // Quitting the continue leads to FailPopup titled with the level; Replay rebuilds
        // PlayScene, and Quit then Level returns to the map with level 1 still uncleared.
        Tap("Quit");
        Assert.Equal("FailPopup", Top());
        Assert.Equal("Level 1", Popup<FailPopupHandler>().title.text);
        Tap("Replay");
        Assert.NotSame(scene, Scene.CurrentScene());
        Assert.Equal("PlayScene", Current());

        Engine.Run(3f);
        Tap("Quit");
        Tap("Level");
        Assert.Equal("WorldScene", Current());
        Assert.False(Level(1).record.Cleared);
    }

    [Fact]
    public void PlayReadyShowsTheUnlockedBoostersAndSpendsTheChosenOnesOnlyOnPlay()
    {
        Reset(true);
        Wallet.Gain("rainbow", 1);
        Wallet.Gain("bomb_lollipop", 1);
        Wallet.Gain("extra_move", 1);
        // The items are seen already, so play starts when the ribbon closes.
        var record = DataContainer<Root>.Data.gameData.record;
        record.HammerUnlocked = record.HoneyBrushUnlocked = record.HoneyStickUnlocked = record.MagicWandUnlocked = record.ChangeLollipopUnlocked = true;
        PlayerPrefs.SetInt("Profile.IsEnableCheat", 1);
        Enter("WorldScene");

        // Every slot on level 9 is item_lock, and tapping one leaves it unselected.
        Tap("9", 2f);
        var items = Popup<PlayReadyPopupHandler>().items;
        Assert.All(items, i => Assert.Equal("item_lock", i.name));
        Tap("item_lock");
        Assert.False(items[0].isOn);
        Tap("Close");

        // Level 10 shows the booster tutorial and Mask selects the first slot; reopening shows no
        // tutorial, and extra_move stays at 5 both times.
        Tap("10", 2f);
        Assert.True(Popup<PlayReadyPopupHandler>().tutorialRoot.activeSelf);
        Assert.Equal(5, Wallet.GetItemCount("extra_move"));
        Tap("Mask");
        Assert.True(items[0].isOn);
        Tap("Close");
        Tap("10", 2f);
        Assert.False(Popup<PlayReadyPopupHandler>().tutorialRoot.activeSelf);
        Assert.Equal(5, Wallet.GetItemCount("extra_move"));
        Tap("Close");

        // Level 21 offers rainbow and extra_move before a lock; level 24 also puts bomb_lollipop
        // first.
        Tap("21", 2f);
        Assert.Equal(new[] { "item_rainbow", "item_extra_move", "item_lock" }, items.Take(3).Select(i => i.name));
        Tap("Close");

        Tap("24", 2f);
        Assert.Equal(new[] { "item_bomb_lollipop", "item_rainbow", "item_extra_move" }, items.Take(3).Select(i => i.name));
        // Selecting and closing spends nothing; only OnClickPlay spends the chosen rainbow and one
        // extra_move, leaves bomb_lollipop, adds 5 moves and puts a RainbowXPiece on the board.
        Tap("item_rainbow");
        Tap("item_extra_move");
        Tap("Close");
        Assert.Equal(1, Wallet.GetItemCount("rainbow"));
        Assert.Equal("WorldScene", Current());

        Tap("24", 2f);
        Tap("item_rainbow");
        Tap("item_extra_move");
        Tap("OnClickPlay", 3f);
        Assert.Equal(0, Wallet.GetItemCount("rainbow"));
        Assert.Equal(4, Wallet.GetItemCount("extra_move"));
        Assert.Equal(1, Wallet.GetItemCount("bomb_lollipop"));
        Assert.Equal(Level(24).allowedMoves + 5, JMFUtils.GM.MovesLeft);
        Assert.Contains(JMFUtils.GM.Boards, b => b.Piece != null && b.Piece.PD is RainbowXPiece);
    }

    [Fact]
    public void AnItemUnlocksWithARewardAndIsSpentOnTheBoard()
    {
        Reset(true);
        // The hammer shows on ice (shaded) levels.
        var level = Level(7);
        Scene.ChangeTo("PlayScene", level);
        Engine.Run(3f);
        Assert.Equal("RewardPopup", Top());
        Assert.Equal("x 3", Popup<RewardPopupHandler>().itemCountText.text);
        Assert.Equal("Hammer", Popup<RewardPopupHandler>().itemName.text);
        Assert.Equal(JMF_GAMESTATE.READY, JMFUtils.GM.State);
        Tap("OK");
        var gm = JMFUtils.GM;
        Assert.Equal(JMF_GAMESTATE.PLAY, gm.State);

        var buttons = Scene.CurrentScene().GetComponentInChildren<PlayOverlayHandler>().itemButtons;
        Assert.Equal("item_hammer", buttons[0].name);
        // The other item button is hidden on this level.
        Assert.Equal("5", buttons[0].itemCount.text);
        Assert.False(buttons[1].gameObject.activeSelf);

        // The hammer replaces the piece at (4, 4) and the count drops to 4; a replay shows no
        // reward and the wallet still holds 4.
        var piece = gm[4, 4].Piece;
        Tap("item_hammer");
        BoardInput.Touch(4, 4);
        Engine.Run(3f);
        Assert.NotSame(piece, gm[4, 4].Piece);
        Assert.Equal("4", buttons[0].itemCount.text);

        // Seen once: the next play has no reward.
        Play(level);
        Assert.Null(Top());
        Assert.Equal(4, Wallet.GetItemCount("hammer"));
    }

    [Fact]
    public void BuyPopupSellsAnItemForCoinsOrSendsToTheStore()
    {
        Reset(true);
        // Both honey items are emptied so their buttons open BuyPopup; the brush costs 360 of 500
        // coins, leaving 140, which is short for the stick, so its Buy opens the store.
        Wallet.Use("honey_brush", 2);
        Wallet.Use("honey_stick", 2);
        var record = DataContainer<Root>.Data.gameData.record;
        record.HoneyBrushUnlocked = record.HoneyStickUnlocked = true;
        var gm = Play(Level(1));
        Assert.Equal(500, Wallet.GetItemCount("coin"));

        Tap("item_honey_brush");
        Assert.Equal("BuyPopup", Top());
        Assert.True(Paused(gm));
        Assert.Equal("360", Popup<BuyPopupHandler>().priceText.text);
        Tap("Buy");
        Assert.Null(Top());
        Assert.False(Paused(gm));
        Assert.Equal(140, Wallet.GetItemCount("coin"));
        Assert.Equal(3, Wallet.GetItemCount("honey_brush"));

        Tap("item_honey_stick");
        Tap("Buy");
        Assert.Equal("StorePopup", Top());
        // The first Close shuts the store, the second BuyPopup, and the board resumes.
        Tap("Close");
        Tap("Close");
        Assert.Null(Top());
        Assert.False(Paused(gm));
        Assert.Equal(140, Wallet.GetItemCount("coin"));
        Assert.Equal(0, Wallet.GetItemCount("honey_stick"));

        // The coin counter opens the store over the paused board.
        Tap("OnClickCoin");
        Assert.Equal("StorePopup", Top());
        Assert.True(Paused(gm));
        Tap("Close");
        Assert.False(Paused(gm));
    }

    [Fact]
    public void EffectsOfPlayShowPointsWordsAndTheBonusCoins()
    {
        // Within 0.2 seconds the goal swipe shows a 60-point BlockPoint; later bonus_time plays
        // and a + coin pops at enlarged scale.
        var gm = Play(WinnableLevelOne(10, 20, 30));
        Swipe(2, 1, JMF_DIRECTION.DOWN, 0.2f);
        Assert.Contains(gm.GetComponentsInChildren<BlockPoint>(), p => p.text.text == "60");
        Engine.Run(3f);
        Assert.Contains("bonus_time", BMSoundHelper.Played);
        Assert.Contains(gm.GetComponentsInChildren<PopCoin>(), c => c.sign.text == "+" && c.transform.localScale.x > 1f);

        // A swipe that sets off eight cascades shows its word; the best combo is kept.
        foreach (var (best, kept) in new[] { (0, 8), (9, 9) })
        {
            var lv = NewLevel(true);
            // Colours placed so the swipe sets off eight cascades; a stored best of 0 becomes 8, a
            // best of 9 stays 9.
            foreach (var (x, y, color) in new[] { (3, 1, 0), (2, 2, 0), (2, 4, 1), (3, 4, 2), (5, 4, 2) })
            {
                lv.colors[y * 9 + x] = color;
            }
            DataContainer<Root>.Data.gameData.record.BestCombo = best;
            Play(lv);
            Swipe(2, 1, JMF_DIRECTION.DOWN, 6f);
            // Only compose_awesome plays among the compose_ words for this combo.
            Assert.Equal(new[] { "compose_awesome" }, BMSoundHelper.Played.Where(n => n.StartsWith("compose_")));
            Assert.Equal(kept, DataContainer<Root>.Data.gameData.record.BestCombo);
        }
    }
}
