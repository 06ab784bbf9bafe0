using System;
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
    static string Current() { return Scene.CurrentScene().GetType().Name.Replace("Handler", ""); }

    static bool Paused(GameManager gm)
    {
        return (bool)typeof(GameManager).GetField("paused", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gm);
    }

    [Fact]
    public void NewPlayerStartsLevelOneAndAWinRecordsTheGradeAndOpensLevelTwo()
    {
        Reset(true);
        Enter("MainScene");
        Tap("Start");
        Assert.Equal("PlayScene", Current());
        Assert.Equal("RibbonPopup", Top());
        Assert.True(Popup<RibbonPopupHandler>().missions[0].activeSelf);
        Assert.Equal(JMF_GAMESTATE.READY, JMFUtils.GM.State);
        Assert.Equal("play_bgm", BMSoundHelper.CurrentBGM);

        // The jewels counted as collected: the first settle after the ribbon wins, the bonus of
        // 21 moves (10,500) earning three stars.
        Level(1).numToGet.CopyTo(JMFUtils.GM.JewelMatchCounts, 0);
        Engine.Run(3f);
        Assert.NotEqual(JMF_GAMESTATE.READY, JMFUtils.GM.State);
        for (int i = 0; i < 200 && !Level(1).record.Cleared; i++)
        {
            Engine.Run(0.1f);
        }
        Assert.Equal("RibbonPopup", Top());
        Assert.True(Popup<RibbonPopupHandler>().complete.activeSelf);
        Assert.Equal(3, Level(1).record.Grade);
        Assert.True(Level(1).record.Score >= 10500);
        Assert.True(Level(2).Opened);

        Engine.Run(3f);
        Assert.Equal("WorldScene", Current());
        Scene.ChangeTo("MainScene", null);
        Tap("Start");
        Assert.Equal("WorldScene", Current());
    }

    [Fact]
    public void AWinKeepsTheBetterGradeAndScoreAndSavesThem()
    {
        Reset(true);
        var level = Level(3);
        level.record.Grade = 3;
        level.record.Score = 100;
        Play(level);

        JMFRelay.OnGameOver(true, 1, 2000);
        DataContainer<Root>.Reload();

        Assert.True(Level(3).record.Cleared);
        Assert.Equal(3, Level(3).record.Grade);
        Assert.Equal(2000, Level(3).record.Score);
        Assert.True(Level(4).Opened);
    }

    [Fact]
    public void PauseResumesRestartsHelpsAndQuits()
    {
        Reset(true);
        var gm = Play(Level(1));
        var scene = Scene.CurrentScene();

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
        Wallet.Use("coin", Wallet.GetItemCount("coin") - 29);
        var gm = Play(Level(1));
        Assert.Equal("ContinuePopup", Top());

        Tap("Continue");
        Assert.Equal("StorePopup", Top());
        Assert.Equal(29, Wallet.GetItemCount("coin"));
        Tap("Close");

        Wallet.Gain("coin", 1);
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
        var ready = (Action<int>)(n => { Scene.ShowPopup("PlayReadyPopup", Level(n), r => { if ((READY_RESULT)r == READY_RESULT.PLAY) Scene.ChangeTo("PlayScene", Level(n)); }); Engine.Run(2f); });
        Enter("WorldScene", "NONE");

        ready(9);
        var items = Popup<PlayReadyPopupHandler>().items;
        Assert.All(items, i => Assert.Equal("item_lock", i.name));
        Wallet.Gain("extra_move", 1);
        Tap("item_lock");
        Assert.False(items[0].isOn);
        Wallet.Use("extra_move", 1);
        Tap("Close");

        ready(10);
        Assert.True(Popup<PlayReadyPopupHandler>().tutorialRoot.activeSelf);
        Assert.Equal(4, Wallet.GetItemCount("extra_move"));
        Tap("Mask");
        Assert.True(items[0].isOn);
        Tap("Close");
        ready(10);
        Assert.False(Popup<PlayReadyPopupHandler>().tutorialRoot.activeSelf);
        Assert.Equal(4, Wallet.GetItemCount("extra_move"));
        Tap("Close");

        ready(21);
        Assert.Equal(new[] { "item_rainbow", "item_extra_move", "item_lock" }, items.Take(3).Select(i => i.name));
        Tap("Close");

        Wallet.Gain("rainbow", 1);
        Wallet.Gain("bomb_lollipop", 1);
        ready(24);
        Assert.Equal(new[] { "item_bomb_lollipop", "item_rainbow", "item_extra_move" }, items.Take(3).Select(i => i.name));
        Tap("item_rainbow");
        Tap("item_extra_move");
        Tap("Close");
        Assert.Equal(1, Wallet.GetItemCount("rainbow"));
        Assert.Equal("WorldScene", Current());

        // The items are seen already, so play starts when the ribbon closes.
        var record = DataContainer<Root>.Data.gameData.record;
        record.HammerUnlocked = record.HoneyBrushUnlocked = record.HoneyStickUnlocked = record.MagicWandUnlocked = record.ChangeLollipopUnlocked = true;
        ready(24);
        Tap("item_rainbow");
        Tap("item_extra_move");
        Tap("OnClickPlay", 3f);
        Assert.Equal(0, Wallet.GetItemCount("rainbow"));
        Assert.Equal(3, Wallet.GetItemCount("extra_move"));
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
        Assert.Equal("5", buttons[0].itemCount.text);
        Assert.False(buttons[1].gameObject.activeSelf);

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
        var gm = Play(Level(1));
        Assert.Equal(500, Wallet.GetItemCount("coin"));
        Wallet.Use("honey_brush", 2);
        DataContainer<Root>.Data.gameData.record.HoneyBrushUnlocked = true;
        Scene.CurrentScene().GetComponentInChildren<PlayOverlayHandler>().ArrangeItemButtons();

        Tap("item_honey_brush");
        Assert.Equal("BuyPopup", Top());
        Assert.True(Paused(gm));
        Assert.Equal("360", Popup<BuyPopupHandler>().priceText.text);
        Tap("Buy");
        Assert.Null(Top());
        Assert.False(Paused(gm));
        Assert.Equal(140, Wallet.GetItemCount("coin"));
        Assert.Equal(3, Wallet.GetItemCount("honey_brush"));

        Wallet.Use("honey_brush", 3);
        Tap("item_honey_brush");
        Tap("Buy");
        Assert.Equal("StorePopup", Top());
        Tap("Close");
        Tap("Close");
        Assert.Null(Top());
        Assert.False(Paused(gm));
        Assert.Equal(140, Wallet.GetItemCount("coin"));
        Assert.Equal(0, Wallet.GetItemCount("honey_brush"));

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
        var lv = NewLevel(true);
        lv.isGetTypesGame = true;
        lv.numToGet[1] = 3;
        lv.scoreToReach = new[] { 10, 20, 30 };
        var gm = TestGame.Play(lv);

        Swipe(2, 1, JMF_DIRECTION.DOWN, 0.2f);
        Assert.Contains(gm.GetComponentsInChildren<BlockPoint>(), p => p.text.text == "60");
        Engine.Run(3f);
        Assert.Contains("bonus_time", BMSoundHelper.Played);
        Assert.Contains(gm.GetComponentsInChildren<PopCoin>(), c => c.sign.text == "+" && c.transform.localScale.x > 1f);

        // Combos of 4 and more show their word and keep the best.
        JMFRelay.OnFinishCombo(3);
        JMFRelay.OnFinishCombo(5);
        Assert.Equal(new[] { "compose_great" }, BMSoundHelper.Played.Where(n => n.StartsWith("compose_")));
        Assert.Equal(5, DataContainer<Root>.Data.gameData.record.BestCombo);
    }
}
