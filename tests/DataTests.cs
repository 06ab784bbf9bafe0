using System;
using System.IO;
using System.Linq;
using Data;
using JsonFx.Json;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The data sets and saved records: the A/B switch on MainScene, levels and episodes opening as
/// they are earned, and the rules of Root, Level and the records.
/// </summary>
public class DataTests
{
    static Root R
    {
        get { return DataContainer<Root>.Data; }
    }

    static MainSceneHandler StartMainScene()
    {
        Enter("MainScene");
        return (MainSceneHandler)Scene.CurrentScene();
    }

    [Fact]
    public void DataSelectorSwapsTheSetsAndTheChoiceSurvivesARestart()
    {
        WithSavedSettings(() =>
        {
            var main = StartMainScene();
            Assert.Equal("Data Set : A", main.dataSelector.text);
            int movesA = Level(1).allowedMoves;

            Assert.True(Program.Tap("DataSelector"));
            Assert.Equal("Data Set : B", main.dataSelector.text);
            int movesB = Level(1).allowedMoves;
            Assert.NotEqual(movesA, movesB);
            Assert.True(Level(1).Opened);

            Restart();
            main = StartMainScene();
            Assert.Equal("Data Set : B", main.dataSelector.text);
            Assert.Equal(movesB, Level(1).allowedMoves);

            Assert.True(Program.Tap("DataSelector"));
            Assert.Equal("Data Set : A", main.dataSelector.text);
            Assert.Equal(movesA, Level(1).allowedMoves);
        });
    }

    [Fact]
    public void LevelsOpenAsClearedAndEpisodesAsStarsAreEarnedAndBothSurviveARestart()
    {
        WithSavedSettings(() =>
        {
            var episodes = R.themes[0].episodes;
            Assert.True(episodes[0].record.IsOpened);
            Assert.True(Level(1).Opened);
            Assert.False(Level(2).Opened);

            Clear(1, 1, 3);
            Assert.True(Level(2).Opened);
            Assert.False(Level(3).Opened);

            // Every level of the first episode cleared, but 12 stars are short of the 15 needed.
            Clear(2, 10, 1);
            Assert.Equal(15, episodes[1].requireStarCount);
            Assert.False(episodes[1].record.IsOpened);
            Assert.False(Level(11).Opened);

            Clear(9, 10, 3);
            Assert.True(episodes[1].record.IsOpened);
            Assert.True(Level(11).Opened);
            Assert.False(Level(12).Opened);

            Restart();
            Assert.Equal(16, R.TotalStarCount);
            Assert.True(R.themes[0].episodes[1].record.IsOpened);
            Assert.True(Level(11).Opened);
            Assert.False(Level(12).Opened);
        });
    }

    [Fact]
    public void StarsAndIndicesCountOverThemesAndEpisodesAreFoundInTheirTheme()
    {
        Reset();
        Theme second = R.themes[1];
        Level first = second.episodes[0].levels[0];
        Assert.Equal(1, second.Index);
        Assert.Equal(0, first.Index);
        Assert.Equal(31, first.GlobalIndex);
        Assert.Equal(31, second.baseIndex + first.Index + 1);

        Clear(2, 2, 2);
        Clear(31, 31, 3);
        Assert.Equal(5, R.TotalStarCount);

        Assert.Same(R.themes[0].episodes[1], R.GetEpisode(R.themes[0], Level(11)));
        Assert.Null(R.GetEpisode(R.themes[0], first));
    }

    [Fact]
    public void RecordsAreKeptPerDataSet()
    {
        Reset();
        Clear(1, 1, 2);
        R.gameData.record.BestCombo = 7;
        R.gameData.SaveContext();

        DataContainer<Root>.SetPostfix("B");
        DataContainer<Root>.Reload();
        Assert.False(Level(1).record.Cleared);
        Assert.Equal(0, R.gameData.record.BestCombo);

        DataContainer<Root>.SetPostfix("A");
        DataContainer<Root>.Reload();
        Assert.True(Level(1).record.Cleared);
        Assert.Equal(2, Level(1).record.Grade);
        Assert.Equal(7, R.gameData.record.BestCombo);
    }

    [Fact]
    public void GoalCountsComeFromTheLayout()
    {
        var level = new Level { panels = new int[81], pieces = new int[81], shaded = new int[81] };
        level.panels[0] = level.panels[1] = 2;      // snowman
        level.panels[2] = 3;                        // cage
        level.panels[3] = level.panels[4] = level.panels[5] = 4;   // snow
        level.panels[6] = 5;                        // icing
        level.pieces[7] = 15;                       // time bomb
        level.pieces[8] = level.pieces[9] = 18;     // mystery
        level.pieces[10] = level.pieces[11] = level.pieces[12] = level.pieces[13] = 21;    // cake
        level.shaded[20] = 1;
        level.shaded[21] = 2;

        Assert.Equal(new[] { 2, 2, 1, 3, 1, 1, 2, 4 }, new[] {
            level.ShadeCount, level.SnowmanCount, level.CageCount, level.SnowCount,
            level.IcingCount, level.TimeBombCount, level.MysteryCount, level.CakeCount });
    }

    [Fact]
    public void LevelFilesRoundTripAndLoadWithFullLayoutsAndEveryGoal()
    {
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets/Data/text"), "*.txt", SearchOption.AllDirectories))
        {
            if (Path.GetFileName(Path.GetDirectoryName(file)) == "split")
            {
                string text = File.ReadAllText(file);
                Assert.Equal(text, JsonWriter.Serialize(JsonReader.Deserialize<Level>(text)));
            }
        }

        Reset();
        var levels = R.themes.SelectMany(t => t.episodes).SelectMany(e => e.levels).ToList();
        Assert.All(levels, l => Assert.True(l.panels.Length == 81 && l.panelDurability.Length == 81
            && l.pieces.Length == 81 && l.colors.Length == 81 && l.shaded.Length == 81));
        Assert.All(levels, l => Assert.Equal(2, l.blockerInfos.Length));
        Func<Level, bool>[] goals =
        {
            l => l.isClearShadedGame && l.ShadeCount > 0, l => l.isClearChocolateGame && l.SnowmanCount > 0,
            l => l.isClearBlockerGame && l.blockers[0] > 0, l => l.isClearBlockerGame && l.blockers[1] > 0,
            l => l.isClearCageGame && l.CageCount > 0, l => l.isClearSnowGame && l.SnowCount > 0,
            l => l.isClearIcingGame && l.IcingCount > 0, l => l.isClearTimeBombGame && l.TimeBombCount > 0,
            l => l.isClearMysteryGame && l.MysteryCount > 0, l => l.isGetTypesGame && l.numToGet.Sum() > 0,
            l => l.isTreasureGame && l.treasures.Sum() > 0, l => l.isSpecialJewelGame && l.specialJewels.Sum() > 0,
            l => l.isPenguinGame && l.numberOfPenguin > 0, l => l.isYetiGame && l.yetiHealth > 0,
            l => l.isClearCakeGame && l.CakeCount > 0, l => l.isClearChameleonGame && l.numberOfChameleon > 0,
        };
        Assert.All(goals, goal => Assert.Contains(levels, l => goal(l)));
    }
}
