/*
 * Checks game data held in the shared DataContainer<Root>: the MainScene selector switching
 * between data sets A and B, levels and episodes opening from clears and star totals, and records
 * kept separately for each set. Tests that change saved choices run inside WithSavedSettings and
 * call Restart to show the state survives a reload.
 */
using Data;
using Xunit;
using static TestGame;

/// <summary>
/// The data sets and saved records: the A/B switch on MainScene, levels and episodes opening as
/// they are earned, and the rules of Root, Level and the records.
/// </summary>
public class DataTests
{
    /// <summary>
    /// Re-reads DataContainer on every access, so after SetPostfix and Reload it gives the newly
    /// loaded Root.
    /// </summary>
    static Root R
    {
        get { return DataContainer<Root>.Data; }
    }

    /// <summary>
    /// The cast throws if a scene other than MainScene is current.
    /// </summary>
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
            Assert.Equal(21, Level(1).allowedMoves);

            // One tap flips A to B: level 1 takes set B's 26 moves and stays open.
            Assert.True(Program.Tap("DataSelector"));
            Assert.Equal("Data Set : B", main.dataSelector.text);
            Assert.Equal(26, Level(1).allowedMoves);
            Assert.True(Level(1).Opened);

            Restart();
            main = StartMainScene();
            Assert.Equal("Data Set : B", main.dataSelector.text);
            Assert.Equal(26, Level(1).allowedMoves);

            Assert.True(Program.Tap("DataSelector"));
            Assert.Equal("Data Set : A", main.dataSelector.text);
            Assert.Equal(21, Level(1).allowedMoves);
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

            // Level 1 at 3 stars plus levels 2 to 10 at 1 star each makes 12.
            Clear(1, 1, 3);
            Assert.True(Level(2).Opened);
            Assert.False(Level(3).Opened);

            // Every level of the first episode cleared, but 12 stars are short of the 15 needed.
            Clear(2, 10, 1);
            Assert.Equal(15, episodes[1].requireStarCount);
            Assert.False(episodes[1].record.IsOpened);
            Assert.False(Level(11).Opened);

            // Raising levels 9 and 10 from 1 to 3 stars adds 4, giving the 16 checked after
            // Restart; passing 15 opens episode two and level 11, not level 12.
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
    public void RecordsAreKeptPerDataSet()
    {
        Reset();
        Clear(1, 1, 2);
        R.gameData.record.BestCombo = 7;
        R.gameData.SaveContext();

        // Set B shows none of A's clear or combo; back on A the grade 2 clear and combo 7 return,
        // so each postfix keeps its own saved records.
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
}
