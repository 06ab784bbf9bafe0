/*
 * Each fact sets progress with Reset and Clear, enters the world scene through the local Enter,
 * which may pass a Level along, and checks level buttons found by Item, the open popups read with
 * Top, and the wallet. Taps and Engine.Run move time, so popups close in the order the test taps
 * them. WithSavedSettings and Restart check what outlasts a restart.
 */
using System;
using System.Linq;
using Data;
using PriveLio;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The world map: level buttons, gates and areas, the popups waiting on entering, and the taps.
/// </summary>
public class WorldTests
{
    static void Enter(object param = null)
    {
        TestGame.Enter("WorldScene", param);
    }

    static LevelItem Item(int globalIndex)
    {
        return Scene.CurrentScene().GetComponentsInChildren<LevelItem>().First(i => i.level.GlobalIndex == globalIndex);
    }

    [Fact]
    public void MapShowsLevelsStarsGatesAndAreas()
    {
        Reset(true);
        Clear(1, 1, 3);
        // Level 1 at three stars and levels 2 to 3 at one star open level 4, shown blue, while
        // level 5 stays grey and tapping it does nothing.
        Clear(2, 3, 1);
        Enter();

        Assert.Equal("1", Item(1).number.text);
        Assert.Equal(3, Item(1).stars.Count(s => s.gameObject.activeSelf));
        Assert.Equal(1, Item(2).stars.Count(s => s.gameObject.activeSelf));
        Assert.Equal("btn_stage_blue", Item(4).background.spriteName);
        Assert.Equal("btn_stage_gray", Item(5).background.spriteName);
        Assert.False(Program.Tap("5"));
        Assert.Empty(Scene.Popups);

        Assert.True(Item(11).sign.gameObject.activeSelf);
        Assert.Equal("15", Item(11).signNumber.text);
        Assert.False(Item(10).sign.gameObject.activeSelf);
        // Level 10, the last of the first episode, shows the jewel box instead of a gate sign.
        Assert.True(Item(10).jewelBox.activeSelf);
        Tap("sign");
        Assert.Equal("EpisodePurchasePopup", Top());
        // The popup asks for 10, which is the sign's 15 less the five stars earned (3 + 1 + 1).
        Assert.Equal("10", ((EpisodePurchasePopupHandler)Scene.Popups[0]).requireStarCountText.text);

        var areas = ((WorldSceneHandler)Scene.CurrentScene()).themeAreas;
        Assert.Equal("btn_episode_open1", areas[0].GetComponent<tk2dSprite>().spriteName);
        Assert.True(areas[1].comingSoon.activeSelf);
    }

    [Fact]
    public void TapsRouteOpenedLockedAndCheatLevels()
    {
        Reset(true);
        Enter();
        Tap("1");
        Assert.Equal("PlayReadyPopup", Top());
        Assert.True(Program.Tap("Close"));
        Assert.IsType<WorldSceneHandler>(Scene.CurrentScene());

        // Level 2 is locked for a new player until the cheat setting is on and the map is entered
        // again.
        Assert.False(Program.Tap("2"));
        PlayerPrefs.SetInt("Profile.IsEnableCheat", 1);
        Enter();
        Tap("2");
        Assert.Equal("PlayReadyPopup", Top());
        Assert.True(Program.Tap("Play"));
        Engine.Step(0.1f);
        Assert.IsType<PlaySceneHandler>(Scene.CurrentScene());

        // Back on the map from play, a level opens its popup again.
        Enter();
        Tap("1");
        Assert.Equal("PlayReadyPopup", Top());
        Tap("Close");
        Back();
        Assert.IsType<MainSceneHandler>(Scene.CurrentScene());
    }

    [Fact]
    public void EnteringShowsDailyGiftEpisodeRewardAndHavingFunInTurn()
    {
        Reset();
        var root = DataContainer<Root>.Data;
        // Clearing levels 1 to 10 completes the first episode, so its reward popup joins the
        // queue.
        Clear(1, 10, 2);
        Enter(Level(root.havingFunLevel));

        // The daily pick, the welcome gift's 500 and the first episode's 100 coins.
        int coins = Wallet.GetItemCount("coin") + Popup<DailyPopupHandler>().dailyCells[0].RewardCount + 600;
        // Each popup must be on top in this order; the 8 s after each tap let it close before the
        // next one shows.
        foreach (var (name, button) in new[] { ("DailyPopup", "dailyCells[0]"), ("GiftPopup", "Get"), ("EpisodeClearPopup", "OK"), ("HavingFunPopup", "NO"), ("SendFeedbackPopup", "Yes") })
        {
            Assert.Equal(name, Top());
            Tap(button, 8f);
        }
        Assert.Null(Top());
        Assert.Equal(coins, Wallet.GetItemCount("coin"));
        Assert.Equal(new[] { "mailto:contact@studio.example" }, Application.OpenedURLs);

        // The question is asked once; the thanks plan follows the welcome gift.
        Enter(Level(root.havingFunLevel));
        Assert.Equal("GiftPopup", Top());
        Tap("Get", 4f);
        Assert.Null(Top());
    }

    [Fact]
    public void DailyRewardGrantsOnePickAndWaitsForTheNextDate()
    {
        Reset();
        // The promotion plans are marked done, so the daily popup is the only one waiting.
        PlayerPrefs.SetInt("PromotionPlanner.welcome", 1);
        PlayerPrefs.SetInt("PromotionPlanner.thanks", 1);
        Enter();
        var daily = Assert.IsType<DailyPopupHandler>(Scene.Popups.Single());
        // There are nine coin cells worth 5 to 45, in whatever order the popup dealt them.
        Assert.Equal(new[] { 5, 10, 15, 20, 25, 30, 35, 40, 45 }, daily.dailyCells.Select(c => c.RewardCount).OrderBy(n => n));
        Assert.All(daily.dailyCells, c => Assert.Equal(DAILY_ITEM_TYPE.COIN, c.Type));

        int coins = Wallet.GetItemCount("coin");
        var cell = daily.dailyCells[4];
        Assert.True(Program.Tap("dailyCells[4]"));
        // Only one pick is allowed per date, so a second cell tap is refused.
        Assert.False(Program.Tap("dailyCells[0]"));
        Assert.Equal(coins + cell.RewardCount, Wallet.GetItemCount("coin"));
        Engine.Run(4f);
        Assert.Empty(Scene.Popups);
        Assert.All(daily.dailyCells, c => Assert.True(c.Opend));
        Assert.Equal((coins + cell.RewardCount).ToString("#,###0"), daily.coinText.text);
        var next = DateTime.ParseExact(PlayerPrefs.GetString("dailyRewardDate"), "yyyy/MM/dd HH:mm:ss", null);
        // The next date is set about a day ahead, and the reminder alarm gets the same text.
        Assert.InRange(next, DateTime.Now.AddHours(23), DateTime.Now.AddHours(25));
        Assert.Equal(PlayerPrefs.GetString("dailyRewardDate"), JPMAlarm.DailyReminder);

        Enter();
        Assert.Empty(Scene.Popups);
        // A past date makes the reward due again; with 38 levels cleared the cells include an
        // extra move and a hammer, leaving six coins.
        PlayerPrefs.SetString("dailyRewardDate", DateTime.Now.AddMinutes(-1).ToString("yyyy/MM/dd HH:mm:ss"));
        Clear(1, 38, 3);
        Enter();
        var kinds = ((DailyPopupHandler)Scene.Popups.Single()).dailyCells.Select(c => c.Type).ToList();
        Assert.Contains(DAILY_ITEM_TYPE.EXTRA_MOVE, kinds);
        Assert.Contains(DAILY_ITEM_TYPE.HAMMER, kinds);
        Assert.Equal(6, kinds.Count(k => k == DAILY_ITEM_TYPE.COIN));
    }

    [Fact]
    public void EpisodeRewardIsGrantedOnceAndTheBoxStaysOpen()
    {
        WithSavedSettings(() =>
        {
            Reset(true);
            Clear(1, 10, 1);
            Enter();
            int coins = Wallet.GetItemCount("coin");
            Assert.Equal("EpisodeClearPopup", Top());
            // The 8 s let the popup finish closing; the episode grants 100 coins and the box on
            // level 10 closes.
            Tap("OK", 8f);
            Assert.Empty(Scene.Popups);
            Assert.Equal(coins + 100, Wallet.GetItemCount("coin"));
            Assert.False(Item(10).jewelBox.activeSelf);

            // After a restart no popup shows and the coins are unchanged, because GainedReward was
            // saved with the episode record.
            Restart();
            Enter();
            Assert.Empty(Scene.Popups);
            Assert.Equal(coins + 100, Wallet.GetItemCount("coin"));
            Assert.True(DataContainer<Root>.Data.themes[0].episodes[0].record.GainedReward);
            Assert.False(Item(10).jewelBox.activeSelf);
        });
    }

    [Fact]
    public void SettingsAndHavingFunRouteToRateAndFeedback()
    {
        Reset(true);
        var root = DataContainer<Root>.Data;
        Enter();
        Assert.True(Program.Tap("Setting"));
        Assert.Equal("SettingPopup", Top());
        PlayerPrefs.SetString("dailyRewardDate", "2030/01/01 10:00:00");
        // The first Daily tap turns the alarm off, and the second turns it back on with the stored
        // date as the reminder.
        Assert.True(Program.Tap("Daily"));
        Assert.False(JPMAlarm.ReceiveDaily);
        Assert.True(Program.Tap("Daily"));
        Assert.Equal("2030/01/01 10:00:00", JPMAlarm.DailyReminder);
        Assert.True(Program.Tap("SFX"));
        Assert.False(BMSoundHelper.EnableSFX);
        // The button's name is used as it stands, and tapping it opens a mail link.
        Assert.True(Program.Tap("Suppoert"));
        Assert.Equal(new[] { "mailto:contact@studio.example" }, Application.OpenedURLs);
        Tap("Close");

        int coins = Wallet.GetItemCount("coin");
        Enter(Level(root.havingFunLevel));
        Tap("Yes");
        Assert.Equal("RatePopup", Top());
        // Rating marks the record, opens the store page and shows the thank-you popup with 50
        // coins.
        Tap("Rate", 1.5f);
        Assert.True(root.gameData.record.Rated);
        Assert.Contains("UncleBill.OpenStore : the store page was asked for", Debug.Logs);
        Assert.Equal("ThankyouPopup", Top());
        Assert.Equal(coins + 50, Wallet.GetItemCount("coin"));
    }
}
