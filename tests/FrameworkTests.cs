/*
 * Drives the scene framework through TestGame: the start on MainScene with its intro music, the
 * Back key and QuitPopup, scenes loaded by name, paging the how-to-play popup, input refused while
 * locked or blocked, BMPool reuse and self-recycling effects, and the saved music setting. Results
 * are read from recorders such as BMSoundHelper.Played, Debug.Logs, Scene.Popups and
 * Application.QuitRequested.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The program's start (MainScene, QuitPopup, the scenes loaded by name) and the framework's rules:
/// input off, the how-to-play pages, the pool and the music setting.
/// </summary>
public class FrameworkTests
{
    [Fact]
    public void StartsOnMainSceneWithTheIntroMusicOnce()
    {
        StartGame();
        var main = Assert.IsType<MainSceneHandler>(Scene.CurrentScene());
        Assert.Equal("intro_bgm", BMSoundHelper.CurrentBGM);
        Assert.False(main.dataSelector.gameObject.activeSelf);
        Assert.Equal("Data Set : A", main.dataSelector.text);

        // Entering MainScene again must not replay the intro: it appears once in Played, and no
        // log line starts with an assert failure or error.
        Enter("MainScene");
        Assert.Equal(1, BMSoundHelper.Played.Count(n => n == "intro_bgm"));
        Assert.DoesNotContain(Debug.Logs, l => l.StartsWith("Assert failed") || l.StartsWith("Error"));
    }

    [Fact]
    public void BackOpensQuitPopupWhichClosesOrQuits()
    {
        StartGame();
        // Cleared so the button click counted below comes from Back itself.
        BMSoundHelper.Played.Clear();
        Back();
        Assert.Equal("QuitPopup", Top());
        Assert.Contains("button_click", BMSoundHelper.Played);
        Assert.True(Program.Tap("Close"));
        Assert.Empty(Scene.Popups);

        // One Back reopens QuitPopup and the next closes it, leaving no popup.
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
        // menu was non-null when fetched, so this passes only through Unity's destroyed-object
        // equality: loading the editor scene destroyed the menu handler.
        Assert.True(menu == null);
    }

    [Fact]
    public void HowToPlayPagesThroughToTheLast()
    {
        Reset(true);
        Enter("WorldScene");
        Tap("Setting");
        Tap("HowToPlay");
        var popup = Popup<HowToPlayPopupHandler>();
        // Four Next taps move from page 1 to page 5 of 5.
        for (int i = 0; i < 4; ++i)
        {
            Assert.True(Program.Tap("btnNext"));
        }
        Assert.Equal("5/5", popup.pageNum.text);
        Assert.True(popup._scrollPage.pages[4].activeSelf);
        Assert.False(popup._scrollPage.pages[3].activeSelf);
        Assert.True(Program.Tap("btnOk"));
        Assert.Equal("SettingPopup", Top());
    }

    [Fact]
    public void LockedOrBlockedInputRefusesTapsAndBack()
    {
        StartGame();
        Back();

        // Lock, then a message block, each make Back and taps do nothing, so the QuitPopup opened
        // above stays the single popup until UnBlock.
        Scene.Lock();
        Back();
        Assert.False(Program.Tap("Close"));
        Scene.Unlock();
        Scene.BlockWithMsg("Loading", Scene.SceneCamera);
        Back();
        Assert.False(Program.Tap("Close"));
        Assert.Single(Scene.Popups);

        Scene.UnBlock(Scene.SceneCamera);
        Back();
        Assert.Empty(Scene.Popups);
    }

    [Fact]
    public void PoolReusesObjectsWithResetAndRelease()
    {
        Engine.Reset();
        PrefabBuilder.Register("Block", typeof(Block));
        // Abandon deactivates the block and disables its BC; the next GetItem by name returns that
        // same block, reactivated and under the given parent, and the request after it builds
        // another because the one pooled block is in use.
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

        // An effect returns itself through Recycle after its longest emitter and particle life.
        PrefabBuilder.Register("ConvertToSpecial", new Dictionary<string, int> { { "particleSystems", 2 } }, typeof(ParticlePlayer));
        var effect = BMPool.GetItem<ParticlePlayer>("ConvertToSpecial");
        effect.particleSystems[1].duration = 2f;
        // Play returns the time until recycling, 2.5 here; running 2.4 and then 0.2 seconds falls
        // on either side of it.
        Assert.Equal(2.5f, effect.Play());
        Engine.Run(2.4f);
        Assert.True(effect.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(effect.gameObject.activeSelf);
        Assert.Same(effect, BMPool.GetItem(effect.name).GetComponent<ParticlePlayer>());
    }

    [Fact]
    public void MusicSettingPersists()
    {
        WithSavedSettings(() =>
        {
            Reset(true);
            Enter("MainScene");
            Enter("WorldScene");
            Tap("Setting");
            Assert.Equal("intro_bgm", BMSoundHelper.CurrentBGM);
            // Tapping BGM stops the intro track; after Restart MainScene leaves it off, so the
            // choice was saved.
            Tap("BGM");
            Assert.Null(BMSoundHelper.CurrentBGM);

            // After a restart the setting holds: no intro music.
            Restart();
            Enter("MainScene");
            Assert.Null(BMSoundHelper.CurrentBGM);
        });
    }
}
