using System;
using System.IO;
using System.Linq;
using Data;
using UnityEngine;
using Xunit;

/// <summary>
/// What every test area starts from: a fresh program with the host's prefabs, its scenes, popups,
/// levels and a 9 x 9 board to play on.
/// </summary>
public static class TestGame
{
    /// <summary>
    /// A new player: nothing saved; quietMap leaves no daily
    /// reward or gift waiting on the map.
    /// </summary>
    public static void Reset(bool quietMap = false)
    {
        Engine.Reset();
        Debug.Quiet = true;
        Prefabs.RegisterAll();
        if (quietMap)
        {
            PlayerPrefs.SetString("dailyRewardDate", DateTime.Now.AddDays(1).ToString("yyyy/MM/dd HH:mm:ss"));
            PlayerPrefs.SetInt("PromotionPlanner.welcome", 1);
            PlayerPrefs.SetInt("PromotionPlanner.thanks", 1);
        }
    }

    public static void Enter(string scene, object param = null)
    {
        Scene.ChangeTo(scene, param);
        Engine.Step(0.1f);
    }

    public static void StartGame()
    {
        Reset();
        Enter("MainScene");
    }

    /// <summary>
    /// Runs body with the settings written to a file, so Restart can bring them back.
    /// </summary>
    public static void WithSavedSettings(Action body)
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests.prefs.json");
        File.Delete(PlayerPrefs.FilePath);
        try
        {
            Reset();
            body();
        }
        finally
        {
            File.Delete(PlayerPrefs.FilePath);
            PlayerPrefs.FilePath = null;
        }
    }

    public static void Restart()
    {
        Engine.Reset();
        PlayerPrefs.Load();
        Prefabs.RegisterAll();
    }

    /// <summary>
    /// The top popup's name less "Handler"; null when none is open.
    /// </summary>
    public static string Top()
    {
        return Scene.Popups.Count == 0 ? null : Scene.Popups.Last().GetType().Name.Replace("Handler", "");
    }

    public static T Popup<T>()
    {
        return Scene.Popups.OfType<T>().Single();
    }

    public static void Tap(string name, float seconds = 0.5f)
    {
        Assert.True(Program.Tap(name), name);
        Engine.Run(seconds);
    }

    public static void Back()
    {
        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.5f);
    }

    public static Level Level(int globalIndex)
    {
        return DataContainer<Root>.Data.themes.SelectMany(t => t.episodes).SelectMany(e => e.levels).Single(l => l.GlobalIndex == globalIndex);
    }

    /// <summary>
    /// Records the levels first to last as cleared with the grade, then opens what that earns.
    /// </summary>
    public static void Clear(int first, int last, int grade)
    {
        for (int n = first; n <= last; n++)
        {
            Level(n).record.Cleared = true;
            Level(n).record.Grade = grade;
            Level(n).SaveContext();
        }
        DataContainer<Root>.Data.Initialize();
    }

    /// <summary>
    /// A new player's level 1 laid out anew: colours (x + 2y) % 4 make no run, with one move open in the top row (swipe
    /// (7, 7) up) so it is not shuffled; bottomRun: swiping (2, 1) down makes a run in the bottom row.
    /// </summary>
    public static Level NewLevel(bool bottomRun = false)
    {
        Reset();
        var lv = Level(1);
        lv.isGetTypesGame = false;
        lv.allowedMoves = 10;
        lv.scoreToReach = new[] { 1000000, 2000000, 3000000 };
        lv.numOfColors = 4;
        lv.easyProbability = new[] { 1, 1, 1, 1, 0, 0 };
        lv.colors = new int[81];
        lv.numToGet = new int[6];
        for (int i = 0; i < 81; i++)
        {
            lv.colors[i] = (i % 9 + 2 * (i / 9)) % 4;
        }
        lv.colors[8 * 9 + 6] = 1;
        if (bottomRun)
        {
            lv.colors[0] = lv.colors[1] = lv.colors[11] = 1;
        }
        return lv;
    }

    /// <summary>
    /// The player opens the level as the program does: the play scene, then frames until the
    /// ribbon and any item reward (tapped OK) have closed and play has begun. listen runs before
    /// the level is laid out, to subscribe to its events.
    /// </summary>
    public static GameManager Play(Level lv, Action listen = null)
    {
        UnityEngine.Random.InitState(1);
        Scene.ChangeTo("PlayScene", lv);
        listen?.Invoke();
        for (int i = 0; i < 100 && (Scene.Popups.Count > 0 || JMFUtils.GM.State != JMF_GAMESTATE.PLAY || !JMFUtils.GM.IsAllBoardStable); i++)
        {
            if (Top() == "RewardPopup")
            {
                Program.Tap("OK");
            }
            Engine.Run(0.1f);
        }
        return JMFUtils.GM;
    }

    public static void Swipe(int x, int y, JMF_DIRECTION dir, float seconds = 3f)
    {
        BoardInput.Swipe(x, y, dir);
        Engine.Run(seconds);
    }

    /// <summary>
    /// Asserts that every one of the pieces has left the board.
    /// </summary>
    public static void Gone(GameManager gm, System.Collections.Generic.IEnumerable<GamePiece> pieces)
    {
        Assert.NotEmpty(pieces);
        Assert.All(pieces, p => Assert.DoesNotContain(gm.Boards, b => b.Piece == p));
    }
}
