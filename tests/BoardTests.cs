/*
 * Tests the match-three board end to end. Each test lays out a 9 by 9 level from
 * TestGame.NewLevel, with cells indexed y * 9 + x, and starts it through Play. It then drives the
 * game with swipes, touches, taps and Engine.Run, and checks the GameManager's moves, score,
 * counters and pieces. Play's hook turns JMFRelay events into short strings in events, so tests
 * can compare their exact order. HasRun and HasMove check a flat colour array on their own, apart
 * from the game, where the board's result must be verified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using GameData;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The board engine with the first commit's definitions on the host's play scene: moves, runs, hits,
/// falls, spawns, goals and the end of a level.
/// </summary>
public class BoardTests
{
    /// <summary>
    /// Play's handlers fill this in the order the game raises them. xUnit builds a new instance of
    /// the class for each test case, so every test starts with an empty list.
    /// </summary>
    List<string> events = new List<string>();

    /// <summary>
    /// Cells are stored row by row, nine to a row: (2, 1) is index 11. Both arrays are written, so
    /// a cell's colour and piece always change together.
    /// </summary>
    static void Set(Level lv, int x, int y, int color, int piece = 0)
    {
        lv.colors[y * 9 + x] = color;
        lv.pieces[y * 9 + x] = piece;
    }

    /// <summary>
    /// Whether the colours by y * 9 + x (-1 for none) hold a run of three.
    /// </summary>
    static bool HasRun(int[] c)
    {
        // A horizontal triple is checked only while i % 9 < 7, so it stays in one row: x = 6 reads
        // cells 6, 7 and 8. A vertical triple (i, i + 9, i + 18) is checked only while i < 63, so
        // i + 18 stays under 81. Cells below zero never start a run.
        return Enumerable.Range(0, 81).Any(i => c[i] >= 0 && (i % 9 < 7 && c[i + 1] == c[i] && c[i + 2] == c[i] || i < 63 && c[i + 9] == c[i] && c[i + 18] == c[i]));
    }

    /// <summary>
    /// Whether swapping two coloured pieces side by side or one above the other makes a run.
    /// </summary>
    static bool HasMove(int[] c)
    {
        // Each k names a pair: cell k / 2 with its right neighbour when k is even, or with the
        // cell nine on when k is odd. A right pair starting at x = 8 would wrap into the next row,
        // so it needs Item1 % 9 < 8; vertical pairs pass through Item2 > Item1 + 1. For k = 17 the
        // pair is (8, 9), which is dropped. Each kept pair is swapped in a copy and tested with
        // HasRun.
        return Enumerable.Range(0, 162).Select(k => (k / 2, k / 2 + (k % 2 == 0 ? 1 : 9)))
            .Where(m => m.Item2 < 81 && (m.Item2 > m.Item1 + 1 || m.Item1 % 9 < 8) && c[m.Item1] >= 0 && c[m.Item2] >= 0)
            .Any(m => { var s = (int[])c.Clone(); s[m.Item1] = c[m.Item2]; s[m.Item2] = c[m.Item1]; return HasRun(s); });
    }

    /// <summary>
    /// Plays the level, recording the events.
    /// </summary>
    GameManager Play(Level lv)
    {
        // The strings are what the event assertions compare, for example "combo 2", or "over True
        // 3" for a win with grade 3. OnGameOver's handler must return an int and gives 0.
        return TestGame.Play(lv, () =>
        {
            JMFRelay.OnPlayerMove += () => events.Add("move");
            JMFRelay.OnFinishCombo += n => events.Add("combo " + n);
            JMFRelay.OnStartBonus += () => events.Add("bonus");
            JMFRelay.OnShuffle += () => events.Add("shuffle");
            JMFRelay.OnGameOver += (win, grade, score) => { events.Add("over " + win + " " + grade); return 0; };
        });
    }

    [Theory]
    [InlineData(false, 60)]
    [InlineData(true, 120)]
    public void SwipeMakingARunClearsItAndWhatFallsIntoARunScoresAndCostsAMove(bool cascade, int score)
    {
        var lv = NewLevel(true);
        if (cascade)
        {
            // After the fall the bottom row reads 3 2 2 2.
            lv.colors[9] = 3;
            lv.colors[10] = lv.colors[3] = 2;
        }
        var gm = Play(lv);
        // (0, 0)'s piece is expected gone in both cases, and (3, 0)'s only when the fall makes the
        // second run.
        var cleared = new[] { gm[0, 0].Piece, gm[3, 0].Piece }.Take(cascade ? 2 : 1);
        // The laid board must hold no run. Otherwise pieces would clear before the swipe and spoil
        // the score and event checks.
        Assert.False(HasRun(gm.Boards.Select(b => b.ColorIndex).ToArray()));

        Swipe(2, 1, JMF_DIRECTION.DOWN);

        // One of NewLevel's ten moves is spent. The cascade's second run takes the score from 60
        // to 120, and the combo count reads 2.
        Assert.Equal(9, gm.MovesLeft);
        Assert.Equal(score, gm.Score);
        Gone(gm, cleared);
        Assert.Equal(new[] { "move", "combo " + (cascade ? 2 : 1) }, events);
        Assert.True(gm.IsAllBoardStable);
        // After the clears, every cell holds a piece again once the board is stable.
        Assert.True(gm.Boards.All(b => b.Piece != null));
    }

    [Fact]
    public void SwipeMakingNoRunSwapsBackAndCostsNothing()
    {
        var gm = Play(NewLevel());
        var piece = gm[4, 4].Piece;

        // Swiping (4, 4) right makes no run, and (8, 4) is on the right edge with no neighbour.
        // Neither swipe may cost a move or raise an event.
        Swipe(4, 4, JMF_DIRECTION.RIGHT);
        Swipe(8, 4, JMF_DIRECTION.RIGHT);

        // The same piece object back at (4, 4) shows the swap was undone.
        Assert.Same(piece, gm[4, 4].Piece);
        Assert.Equal(10, gm.MovesLeft);
        Assert.Empty(events);
    }

    [Theory]
    [InlineData(4, typeof(HorizontalPiece))]
    [InlineData(5, typeof(SpecialFive))]
    public void LongRunsMakeTheirSpecialAtTheSwappedCell(int length, Type special)
    {
        var lv = NewLevel();
        for (int x = 0; x < length; x++)
        {
            // Row 0 reads 1s with a 3 at x = 2 and a 2 right after, so it holds no run, and (2, 1)
            // holds a 1. Swiping it down puts the 1 at (2, 0), completing a run of exactly length:
            // for 4, the row reads 1 1 1 1 then 2.
            Set(lv, x, 0, x == 2 ? 3 : 1);
        }
        Set(lv, length, 0, 2);
        Set(lv, 2, 1, 1);
        var gm = Play(lv);

        BoardInput.Swipe(2, 1, JMF_DIRECTION.DOWN);
        Engine.Run(0.3f);

        Assert.IsType(special, gm[2, 0].Piece.PD);
    }

    [Fact]
    public void CrossOfTwoRunsMakesAnXPieceThatClearsItsDiagonalsWithALine()
    {
        var lv = NewLevel();
        foreach (var p in new[] { (3, 4), (5, 4), (4, 3), (4, 2), (4, 6) })
        {
            Set(lv, p.Item1, p.Item2, 0);
        }
        // The swipe trades this 2 with the 0 at (4, 5). (4, 4) then joins the row (3, 4) to (5, 4)
        // and the column (4, 2) to (4, 4), which cross there, while (4, 6) stays cut off by the 2.
        Set(lv, 4, 4, 2);
        Set(lv, 4, 5, 0);
        Set(lv, 5, 2, 1, 4);
        var gm = Play(lv);

        BoardInput.Swipe(4, 5, JMF_DIRECTION.DOWN);
        Engine.Run(0.15f);
        Assert.IsType<XPiece>(gm[4, 4].Piece.PD);

        // It falls beside the line piece.
        Engine.Run(3f);
        // These are the pieces on (5, 2)'s diagonal as it stands before the combination, so Gone
        // checks those exact pieces.
        var diagonal = gm[5, 2].GetBoardsInDirection(JMF_DIRECTION.UPRIGHT, -1).Select(b => b.Piece).ToList();
        Swipe(5, 2, JMF_DIRECTION.LEFT);

        Assert.Equal(1, gm.SpecialMatchCounts[(int)SJ_COMBINE_TYPE.LX]);
        Gone(gm, diagonal);
    }

    [Theory]
    [InlineData("bomb_lollipop", typeof(RainbowBombPiece), SJ_COMBINE_TYPE.B)]
    [InlineData("rainbow", typeof(RainbowXPiece), SJ_COMBINE_TYPE.X)]
    public void BoosterChosenBeforePlayClearsItsAreaWhenTouchedAndOnlyInThatPlay(string booster, Type piece, SJ_COMBINE_TYPE type)
    {
        Reset(true);
        PlayerPrefs.SetInt("Profile.IsEnableCheat", 1);
        var record = DataContainer<Root>.Data.gameData.record;
        record.HammerUnlocked = record.HoneyBrushUnlocked = record.HoneyStickUnlocked = record.MagicWandUnlocked = record.ChangeLollipopUnlocked = true;
        // Every booster the two data rows use is unlocked, and one of the chosen booster goes into
        // the wallet.
        PriveLio.Wallet.Gain(booster, 1);
        // The booster comes at (5, 5), its whole area on the board.
        UnityEngine.Random.InitState(4);
        Enter("WorldScene");
        Tap("24");
        Tap("item_" + booster);
        Tap("OnClickPlay", 3f);
        var gm = JMFUtils.GM;
        var bd = gm.Boards.Single(b => b.Piece.PD.GetType() == piece);
        // B covers the cell and its four side neighbours (dx + dy <= 1, five cells). X covers both
        // diagonals two steps out (dx == dy <= 2, nine cells with the centre).
        Func<int, int, bool> area = type == SJ_COMBINE_TYPE.B ? (dx, dy) => dx + dy <= 1 : (dx, dy) => dx == dy && dx <= 2;
        var hit = gm.Boards.Where(b => area(Math.Abs(b.X - bd.X), Math.Abs(b.Y - bd.Y))).Select(b => b.Piece).ToList();

        BoardInput.Touch(bd.X, bd.Y);
        Engine.Run(3f);

        Gone(gm, hit);
        Assert.Equal(1, gm.SpecialMatchCounts[(int)type]);
        // Touching the booster costs no move, so moves left still equal the level's allowance.
        Assert.Equal(Level(24).allowedMoves, gm.MovesLeft);
        Back();
        // After leaving and restarting level 24, no booster piece is placed and the moves are
        // full: the booster lasted for that one play only.
        Tap("Restart", 3f);
        Assert.DoesNotContain(JMFUtils.GM.Boards, b => b.Piece.PD.GetType() == piece);
        Assert.Equal(Level(24).allowedMoves, JMFUtils.GM.MovesLeft);
    }

    [Theory]
    [InlineData("0 1 0 2 1 0")]
    [InlineData("1 2 1 0 1 0")]
    public void BoardWithNoMoveIsShuffledIntoOneWithAMoveAndNoRun(string row)
    {
        // Six cells in a row, the rest off the board: many deals have no move or make a run, so the
        // shuffle deals again.
        var lv = NewLevel();
        // Only indices 0 to 5, the first six of row 0, get panel 0. The row string replaces their
        // colours, and the other 75 keep NewLevel's.
        lv.panels = Enumerable.Range(0, 81).Select(i => i < 6 ? 0 : 1).ToArray();
        lv.colors = row.Split(' ').Select(int.Parse).Concat(lv.colors.Skip(6)).ToArray();
        var gm = Play(lv);
        Engine.Run(2f);

        Assert.Equal(new[] { "shuffle" }, events);
        Assert.Contains("change_block", BMSoundHelper.Played);
        var colors = gm.Boards.Select(b => b.ColorIndex).ToArray();
        // HasRun and HasMove skip negative colours, so only cells that have a colour take part in
        // the two checks that follow.
        Assert.Equal(6, gm.Boards.Select(b => b.Piece).Where(p => p != null).Distinct().Count());
        Assert.False(HasRun(colors));
        Assert.True(HasMove(colors));
        Assert.Equal(0, gm.Score);
        Assert.True(gm.IsAllBoardStable);
    }

    [Theory]
    [InlineData("penguin", 2, 1, "0 1 1 1")]
    [InlineData("penguin goal", 2, 9, "0 2 2 2")]
    [InlineData("penguin", 1, 9, "1 2")]
    [InlineData("spiral snow", 2, 3, "0 1 1 2")]
    [InlineData("spiral snow", 0, 1, "1 1")]
    [InlineData("ice pop", 0, 2, "2 2")]
    public void SpawnsComeEveryFewMovesUpToTheirCapsAndNewColoursByTheirWeights(string rule, int every, int cap, string counts)
    {
        // Column 1 as column 0 and (2, 0) apart: swiping (2, 1) down makes a run at the bottom move after move.
        var lv = NewLevel();
        for (int y = 0; y < 9; y++)
        {
            lv.colors[y * 9 + 1] = lv.colors[y * 9];
        }
        lv.colors[2] = 1;
        lv.numOfColors = 6;
        // There are six colours, but colour 5 has weight 0, so new normal pieces must never take
        // it, as the last assertion checks.
        lv.easyProbability = new[] { 1, 1, 1, 1, 1, 0 };
        lv.movePerPenguin = every;
        // Penguins are capped only in the penguin rows. Spiral snow uses its blocker entry with
        // interval every and maxCount cap, and ice pop uses its treasure count of cap.
        lv.maxPenguinOnScreen = rule.StartsWith("penguin") ? cap : 0;
        lv.isPenguinGame = rule == "penguin goal";
        lv.numberOfPenguin = 2;
        lv.blockerInfos[(int)BLOCKER_TYPE.SPIRALSNOW] = new ImpressionInfo { enable = rule == "spiral snow", interval = every, minCount = 1, maxCount = cap, spawnCount = 1 };
        lv.treasures[(int)TREASURE_TYPE.ICE_POP] = rule == "ice pop" ? cap : 0;
        var gm = Play(lv);
        var laid = gm.Boards.Select(b => b.Piece).ToList();
        var seen = new List<int>();

        foreach (var n in counts.Split(' '))
        {
            Swipe(2, 1, JMF_DIRECTION.DOWN);
            // One count of penguins, spiral snow and ice pops is taken per swipe. For spiral snow
            // every two moves with cap 3, "0 1 1 2" grows on the second and fourth moves. With the
            // penguin goal on, the counts stop at 2, which is numberOfPenguin, though the cap is
            // 9.
            seen.Add(gm.Boards.Count(b => b.Piece.PD is PenguinPiece || b.Piece.PD is SpiralSnowPiece || b.Piece.PD is IcePopPiece));
        }

        Assert.Equal(counts, string.Join(" ", seen));
        // Each swipe in the loop costs one move.
        Assert.Equal(10 - seen.Count, gm.MovesLeft);
        // Normal pieces absent from the starting board are the ones the game added, so only they
        // reflect the colour weights.
        var colours = gm.Boards.Where(b => b.Piece.PD is NormalPiece && !laid.Contains(b.Piece)).Select(b => b.ColorIndex).ToList();
        Assert.NotEmpty(colours);
        Assert.DoesNotContain(5, colours);
    }

    [Fact]
    public void TreasureAtTheBottomIsCollectedAndCounted()
    {
        var lv = NewLevel(true);
        lv.isTreasureGame = true;
        lv.treasures[(int)TREASURE_TYPE.ICE_POP] = 1;
        // (0, 1) holds piece 11 with no colour. The single swipe must collect the one ice pop the
        // level asks for.
        Set(lv, 0, 1, -1, 11);
        var gm = Play(lv);
        var remain = new List<int>();
        JMFRelay.OnCollectTreasureForDisplay += (t, n) => remain.Add(n);

        Swipe(2, 1, JMF_DIRECTION.DOWN);

        Assert.Equal(1, gm.TreasureCounts[(int)TREASURE_TYPE.ICE_POP]);
        // The display handler reports 0 left after the single collection.
        Assert.Equal(new[] { 0 }, remain);
        Assert.Contains("bonus", events);
    }

    [Fact]
    public void GoalCountersChangeAndRaiseTheirEvents()
    {
        var lv = NewLevel(true);
        lv.isClearShadedGame = true;
        lv.isGetTypesGame = true;
        // Five colour-1 jewels are to be collected, and (0, 0) and (1, 0) start shaded with
        // durabilities 2 and 1.
        lv.numToGet[1] = 5;
        lv.shaded[0] = 2;
        lv.shaded[1] = 1;
        var gm = Play(lv);
        var jewels = new List<int>();
        int shade = 0;
        JMFRelay.OnCollectJewel += (c, n) => jewels.Add(n);
        JMFRelay.OnChangeRemainShadeForDisplay += () => shade++;

        Assert.Equal(2, gm.ShadedCount);
        Swipe(2, 1, JMF_DIRECTION.DOWN);

        Assert.Equal(1, gm.ShadedCount);
        Assert.Equal(0, gm[0, 0].ShadedDurability);
        Assert.Equal(1, shade);
        // The jewel handler receives the number still to collect: 5 less one per colour-1 piece
        // cleared, so 4, 3, 2 for the first three.
        Assert.Equal(new[] { 4, 3, 2 }, jewels.Take(3));
    }

    [Fact]
    public void GoalStripCentresAtMostFourGoals()
    {
        var lv = NewLevel();
        lv.isClearShadedGame = lv.isClearChocolateGame = lv.isClearCageGame = lv.isClearSnowGame = lv.isClearIcingGame = true;
        Play(lv);
        var mission = Scene.CurrentScene().GetComponentInChildren<PlayOverlayHandler>().mission;

        // Five clear goals are switched on, but only four appear in the strip, in this order.
        Assert.Equal(new[] { "ICE", "SNOWMAN", "CAGE", "SNOW" }, mission.targetMode);
        // The shown targets sit 1.11 apart and are centred on x = 0, at ±0.555 and ±1.665.
        Assert.Equal(new[] { -1.665, -0.555, 0.555, 1.665 }, mission.multiTargets.Where(t => t.activeSelf).Select(t => Math.Round(t.transform.localPosition.x, 3)));
    }

    [Fact]
    public void MetGoalsTurnMovesIntoPointsAndEndWithTheGrade()
    {
        var lv = NewLevel(true);
        // The swipe's 60 points pass the first two thresholds. Each of the nine moves left is then
        // turned into bonusScore points.
        lv.scoreToReach = new[] { 10, 20, 3000 };
        var gm = Play(lv);

        Swipe(2, 1, JMF_DIRECTION.DOWN);
        Engine.Run(5f);

        Assert.Equal("move", events.First());
        // The last two events are the bonus phase, then a won game over with grade 3.
        Assert.Equal(new[] { "bonus", "over True 3" }, events.Skip(events.Count - 2));
        Assert.Equal(0, gm.MovesLeft);
        Assert.Equal(60 + 9 * gm.bonusScore, gm.Score);
        Assert.Equal(JMF_GAMESTATE.GAMEOVER, gm.State);
    }

    [Theory]
    [InlineData("honey_brush")]
    [InlineData("honey_stick")]
    [InlineData("magic_wand")]
    [InlineData("mystic_powder")]
    public void BoardItemsClearTheirShapeOnTheNextTouchForOneOfTheirStockAndNoMove(string item)
    {
        var lv = NewLevel();
        var record = DataContainer<Root>.Data.gameData.record;
        record.HoneyBrushUnlocked = record.HoneyStickUnlocked = record.MagicWandUnlocked = record.MysticPowderUnlocked = true;
        PriveLio.Wallet.Gain(item, 1);
        // The stock is read after the gain, so the check is one fewer than whatever the wallet
        // held, not an absolute count.
        int stock = PriveLio.Wallet.GetItemCount(item);
        var gm = Play(lv);
        // The brush covers row 4, the stick column 4, the wand every cell of (4, 4)'s colour, and
        // mystic powder the 3 by 3 block around (4, 4).
        Func<Board, bool> shape = item switch
        {
            "honey_brush" => b => b.Y == 4,
            "honey_stick" => b => b.X == 4,
            "magic_wand" => b => b.ColorIndex == gm[4, 4].ColorIndex,
            _ => b => Math.Abs(b.X - 4) <= 1 && Math.Abs(b.Y - 4) <= 1,
        };
        var hit = gm.Boards.Where(shape).Select(b => b.Piece).ToList();

        Tap("item_" + item);
        BoardInput.Touch(4, 4);
        Engine.Run(3f);

        Gone(gm, hit);
        Assert.Equal(stock - 1, PriveLio.Wallet.GetItemCount(item));
        // Items spend stock, not moves.
        Assert.Equal(10, gm.MovesLeft);
    }

    [Fact]
    public void ChangeLollipopSwapsTwoPiecesWithoutARunForOneOfItsStockAndNoMove()
    {
        var lv = NewLevel();
        DataContainer<Root>.Data.gameData.record.ChangeLollipopUnlocked = true;
        PriveLio.Wallet.Gain("change_lollipop", 1);
        var gm = Play(lv);
        var a = gm[4, 4].Piece;

        // With the lollipop equipped, a swipe that makes no run still stays: the piece from (4, 4)
        // ends at (5, 4).
        Tap("item_change_lollipop");
        Swipe(4, 4, JMF_DIRECTION.RIGHT);

        Assert.Same(a, gm[5, 4].Piece);
        // The equipment slot empties after one use, and the single lollipop gained is spent.
        Assert.Equal(GAME_ITEM.NONE, Scene.CurrentScene().GetComponentInChildren<PlayOverlayHandler>().equipment);
        Assert.Equal(0, PriveLio.Wallet.GetItemCount("change_lollipop"));
        Assert.Equal(10, gm.MovesLeft);
    }

    [Fact]
    public void FedFrogJumpsToTheNextTouchedCell()
    {
        var lv = NewLevel();
        // The frog sits at (0, 1), with colour 0 at (1, 1), (2, 1) and (3, 2). Swiping (3, 2) down
        // puts a 0 at (3, 1), making a run of three beside the frog.
        Set(lv, 0, 1, -1, GameManager.FROG_PIECE);
        Set(lv, 1, 1, 0);
        Set(lv, 2, 1, 0);
        Set(lv, 3, 2, 0);
        var gm = Play(lv);
        var jumps = new List<bool>();
        GameManager.OnEnableFrogJump += jumps.Add;
        // EatingCount is preset to 8, so that the one run is enough to raise OnEnableFrogJump with
        // true.
        gm[0, 1].Piece.GO.GetComponent<Frog>().EatingCount = 8;

        Swipe(3, 2, JMF_DIRECTION.DOWN);
        Assert.Equal(new[] { true }, jumps);
        // The touch picks the jump target. The jump raises false, lands the frog at (6, 6) and
        // costs no move beyond the swipe's one.
        BoardInput.Touch(6, 6);
        Engine.Run(3f);

        Assert.True(gm.IsFrog(gm[6, 6]));
        Assert.Equal(new[] { true, false }, jumps);
        Assert.Equal(9, gm.MovesLeft);
    }
}
