using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The program's start (MainScene, QuitPopup, the scenes loaded by name) and the framework's rules:
/// popup stack and results, input off, PopupQueue, the pool and the sound settings.
/// </summary>
public class FrameworkTests
{
    static tk2dUIItem Button(MonoBehaviour owner, string name)
    {
        return owner.transform.Find(name).GetComponent<tk2dUIItem>();
    }

    [Fact]
    public void StartsOnMainSceneWithTheIntroMusicOnce()
    {
        StartGame();
        var main = Assert.IsType<MainSceneHandler>(Scene.CurrentScene());
        Assert.Equal("intro_bgm", BMSoundHelper.CurrentBGM);
        Assert.False(main.dataSelector.gameObject.activeSelf);
        Assert.Equal("Data Set : A", main.dataSelector.text);

        Enter("MainScene");
        Assert.Equal(1, BMSoundHelper.Played.Count(n => n == "intro_bgm"));
        Assert.DoesNotContain(Debug.Logs, l => l.StartsWith("Assert failed") || l.StartsWith("Error"));
    }

    [Fact]
    public void BackOpensQuitPopupWhichClosesOrQuits()
    {
        StartGame();
        BMSoundHelper.Played.Clear();
        Back();
        Assert.Equal("QuitPopup", Top());
        Assert.Contains("button_click", BMSoundHelper.Played);
        Assert.True(Program.Tap("Close"));
        Assert.Empty(Scene.Popups);

        Back();
        Back();
        Assert.Empty(Scene.Popups);

        Back();
        Assert.True(Program.Tap("Quit"));
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void ScenesLoadByName()
    {
        StartGame();
        Scene.ChangeTo("MenuScene", null);
        var menu = Assert.IsType<MenuSceneHandler>(Scene.CurrentScene());
        Assert.True(Program.Tap("Start"));
        Assert.Contains("Start!!!", Debug.Logs);

        Enter("LevelEditorScene");
        Assert.IsType<LevelEditorSceneHandler>(Scene.CurrentScene());
        Assert.True(menu == null);
    }

    [Fact]
    public void PopupsStackAndHandTheirResultsToCallbacks()
    {
        StartGame();
        var results = new List<object>();
        Scene.ShowPopup("PausePopup", null, r => results.Add(r));
        Assert.True(Program.Tap("Help"));
        Assert.Equal("HowToPlayPopup", Top());

        // Back closes the top popup only; the one under it keeps its result pending.
        Back();
        Assert.Equal("PausePopup", Top());
        Assert.Empty(results);
        Assert.True(Program.Tap("Restart"));
        Assert.Equal(new object[] { PAUSE_RESULT.RESTART }, results);

        Scene.ShowPopup("QuitPopup", null, r => results.Add(r ?? "none"));
        Back();
        Assert.Equal("none", results.Last());
        Assert.Empty(Scene.Popups);
    }

    [Fact]
    public void HowToPlayPagesThroughToTheLast()
    {
        StartGame();
        Scene.ShowPopup("HowToPlayPopup");
        var popup = (HowToPlayPopupHandler)Scene.Popups.Last();
        for (int i = 0; i < 4; ++i)
        {
            Assert.True(Program.Tap("btnNext"));
        }
        Assert.Equal("5/5", popup.pageNum.text);
        Assert.True(popup._scrollPage.pages[4].activeSelf);
        Assert.False(popup._scrollPage.pages[3].activeSelf);
        Assert.True(Program.Tap("btnOk"));
        Assert.Empty(Scene.Popups);
    }

    [Fact]
    public void LockedOrBlockedInputRefusesTapsAndBack()
    {
        StartGame();
        Scene.ShowPopup("QuitPopup");
        var close = Button(Scene.Popups[0], "Close");

        Scene.Lock();
        Back();
        Assert.False(close.SimulateClick());
        Scene.Unlock();
        Scene.BlockWithMsg("Loading", Scene.SceneCamera);
        Back();
        Assert.False(close.SimulateClick());
        Assert.Single(Scene.Popups);

        Scene.UnBlock(Scene.SceneCamera);
        Back();
        Assert.Empty(Scene.Popups);
    }

    [Fact]
    public void PopupQueueWaitsForTheOpenPopups()
    {
        StartGame();
        Scene.ShowPopup("QuitPopup");
        Scene.ShowPopup("HavingFunPopup");
        Assert.True(Program.Tap("Yes"));
        Assert.Equal("QuitPopup", Top());
        Assert.True(Program.Tap("Close"));
        Assert.Equal("RatePopup", Top());

        // The closed rate popup still queues the thank-you popup a second later.
        Assert.True(Program.Tap("Rate"));
        Assert.Empty(Scene.Popups);
        Engine.Run(1.1f);
        Assert.Equal("ThankyouPopup", Top());
    }

    [Fact]
    public void PoolReusesObjectsWithResetAndRelease()
    {
        Engine.Reset();
        PrefabBuilder.Register("Block", typeof(Block));
        var block = BMPool.GetItem<Block>("Block");
        BMPool.Abandon(block.gameObject);
        Assert.False(block.gameObject.activeSelf);
        Assert.False(block.BC.enabled);

        var parent = new GameObject("board").transform;
        Assert.Same(block, BMPool.GetItem<Block>("Block", parent));
        Assert.True(block.gameObject.activeSelf);
        Assert.True(block.BC.enabled);
        Assert.Same(parent, block.transform.parent);
        Assert.NotSame(block, BMPool.GetItem<Block>("Block"));

        // An effect returns itself through Recycle when it has played.
        PrefabBuilder.Register("ConvertToSpecial", typeof(ParticlePlayer));
        var effect = BMPool.GetItem<ParticlePlayer>("ConvertToSpecial");
        Engine.Run(effect.Play() + 0.1f);
        Assert.False(effect.gameObject.activeSelf);
        Assert.Same(effect, BMPool.GetItem(effect.name).GetComponent<ParticlePlayer>());
    }

    [Fact]
    public void SoundSettingsPersistAndSilence()
    {
        WithSavedSettings(() =>
        {
            Enter("MainScene");
            Scene.ShowPopup("SettingPopup");
            BMSoundHelper.Played.Clear();
            Assert.True(Program.Tap("OnToggleSFX"));
            Assert.True(Program.Tap("OnToggleBGM"));
            Assert.Empty(BMSoundHelper.Played);
            Assert.Null(BMSoundHelper.CurrentBGM);

            // After a restart the settings hold: no intro music.
            Restart();
            Enter("MainScene");
            Assert.False(BMSoundHelper.EnableSFX);
            Assert.Null(BMSoundHelper.CurrentBGM);
        });
    }
}
