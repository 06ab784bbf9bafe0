/*
 * Builds 9×9 boards with NewLevel, sets pieces, colours and panels by layout index y * 9 + x, then
 * plays them with swipes, hits and item taps while Engine.Run advances time. Before a move the
 * tests capture the pieces they expect struck, and afterward check the board, counters and
 * JMFRelay goal events. Combinations are checked against a predicted shape, panels against
 * durability totals, chameleons and conveyor plates against their state per move, and the
 * jollyfish against its cap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The derived definitions, panels and blocks on the host's board: special powers and combinations,
/// panels wearing down with their goal events, chameleons, plates and the jollyfish spawn count.
/// </summary>
public class PieceTests
{
    // Layout indices (CONTRACTS "Order of definitions").
    const int NORMAL = 0, FIVE = 1, X = 2, BOMB = 3, HORIZONTAL = 4, VERTICAL = 5, CHAMELEON = 8, JOLLYFISH = 17;
    const int SNOWMAN = 2, CAGE = 3, SNOW = 4, CONVEYOR = 11;

    [Theory]
    [InlineData(HORIZONTAL, VERTICAL, SJ_COMBINE_TYPE.LL)]
    [InlineData(BOMB, HORIZONTAL, SJ_COMBINE_TYPE.LB)]
    [InlineData(BOMB, BOMB, SJ_COMBINE_TYPE.BB)]
    [InlineData(FIVE, NORMAL, SJ_COMBINE_TYPE.R)]
    [InlineData(FIVE, BOMB, SJ_COMBINE_TYPE.BR)]
    [InlineData(FIVE, FIVE, SJ_COMBINE_TYPE.RR)]
    [InlineData(FIVE, HORIZONTAL, SJ_COMBINE_TYPE.LR)]
    [InlineData(FIVE, X, SJ_COMBINE_TYPE.RX)]
    [InlineData(X, BOMB, SJ_COMBINE_TYPE.BX)]
    [InlineData(X, X, SJ_COMBINE_TYPE.XX)]
    public void SwappedSpecialsCombineIntoTheirPower(int from, int to, SJ_COMBINE_TYPE type)
    {
        var lv = NewLevel(true);
        // Indices 40 and 41 are (4, 4) and (5, 4); the swipe right from (4, 4) swaps them.
        lv.pieces[4 * 9 + 4] = from;
        lv.pieces[4 * 9 + 5] = to;
        var gm = Play(lv);
        int color = gm[5, 4].ColorIndex;
        // A five turns the colour into the special swapped with it; that colour is in every row, column and diagonal.
        Func<Board, bool> shape = type == SJ_COMBINE_TYPE.LL ? b => b.X == 5 || b.Y == 4
            : type == SJ_COMBINE_TYPE.LB ? b => Math.Abs(b.X - 5) <= 1 || Math.Abs(b.Y - 4) <= 1
            : type == SJ_COMBINE_TYPE.BB ? b => Math.Abs(b.X - 5) + Math.Abs(b.Y - 4) <= 4
            : type == SJ_COMBINE_TYPE.BX || type == SJ_COMBINE_TYPE.XX ? b => b.X == 5 || b.Y == 4 || Math.Abs(b.X - 5) == Math.Abs(b.Y - 4)
            : type == SJ_COMBINE_TYPE.R ? b => b.ColorIndex == color
            : (Func<Board, bool>)(b => true);
        // Pieces are captured before the swipe, so the later check is by identity and ignores
        // refills. For example LB expects three rows and three columns around (5, 4), BB a diamond
        // of radius 4, BX and XX the row, column and both diagonals; BR, RR, LR and RX expect the
        // whole board.
        var hit = gm.Boards.Where(shape).Select(b => b.Piece).ToList();

        BoardInput.Swipe(4, 4, JMF_DIRECTION.RIGHT);
        Engine.Run(0.5f);
        // The line bomb's effect shows its bomb, not only its lines.
        if (type == SJ_COMBINE_TYPE.LB)
            Assert.NotNull(GameObject.Find("bomb"));
        Engine.Run(3.5f);

        Gone(gm, hit);
        // The combination is counted once under its type, and the swipe leaves 9 moves.
        Assert.Equal(1, gm.SpecialMatchCounts[(int)type]);
        Assert.Equal(9, gm.MovesLeft);
    }

    [Theory]
    [InlineData(BOMB)]
    [InlineData(VERTICAL)]
    [InlineData(FIVE)]
    public void HitSpecialsClearTheirShape(int special)
    {
        // The special is in the bottom run; a five, with no colour, goes off by the line piece's hit below it.
        var lv = NewLevel(true);
        // For FIVE a vertical line piece takes (1, 0) with the five above it at (1, 1); otherwise
        // the special itself is at (1, 0).
        lv.pieces[1] = special == FIVE ? VERTICAL : special;
        lv.pieces[10] = special == FIVE ? FIVE : NORMAL;
        var gm = Play(lv);
        var colors = gm.Boards.Where(b => b.ColorIndex >= 0).GroupBy(b => b.ColorIndex, b => b.Piece).ToList();
        // A bomb strikes a diamond of radius 2 around (1, 0); a vertical line strikes column 1. In
        // the five case exactly one colour group must be wholly gone.
        var hit = gm.Boards.Where(b => special == BOMB ? Math.Abs(b.X - 1) + b.Y <= 2 : b.X == 1).Select(b => b.Piece).ToList();

        Swipe(2, 1, JMF_DIRECTION.DOWN, 1.6f);

        // Every hit has landed, and nothing has fallen into a run yet.
        if (special == FIVE)
            Assert.Single(colors, c => c.All(p => !gm.Boards.Any(b => b.Piece == p)));
        else
            Gone(gm, hit);
    }

    [Fact]
    public void LShapeOfFiveMakesABomb()
    {
        var lv = NewLevel(true);
        // Colour 0 at (3, 2), (3, 3), (4, 4), (5, 4) and (3, 5); swiping (3, 5) down brings it to
        // (3, 4), completing a column and a row of three that share that cell, an L of five.
        foreach (var p in new[] { (3, 2), (3, 3), (4, 4), (5, 4) })
        {
            lv.colors[p.Item2 * 9 + p.Item1] = 0;
        }
        lv.colors[4 * 9 + 3] = 2;
        lv.colors[5 * 9 + 3] = 0;
        var gm = Play(lv);

        BoardInput.Swipe(3, 5, JMF_DIRECTION.DOWN);
        Engine.Run(0.15f);

        Assert.IsType<BombPiece>(gm[3, 4].Piece.PD);
    }

    [Fact]
    public void PanelsWearByLayersAndRaiseTheirGoalEvents()
    {
        var lv = NewLevel(true);
        // Snowman at index 9 (0, 1) and snow at index 8 (8, 0), each with 2 layers, and a cage at
        // (4, 4): 2 snow layers plus one cage and one snowman make the 4 checked below.
        lv.isClearChocolateGame = lv.isClearCageGame = lv.isClearSnowGame = true;
        lv.panels[9] = SNOWMAN;
        lv.panelDurability[9] = 2;
        lv.panels[4 * 9 + 4] = CAGE;
        lv.panels[8] = SNOW;
        lv.panelDurability[8] = 2;
        var gm = Play(lv);
        var events = new List<string>();
        JMFRelay.OnChangeRemainSnowman += n => events.Add("snowman " + n);
        JMFRelay.OnChangeRemainCage += n => events.Add("cage " + n);
        JMFRelay.OnChangeRemainSnow += n => events.Add("snow " + n);
        var caged = gm[4, 4].Piece;
        Assert.Equal(4, SnowPanel.GetTotalDurability() + CagePanel.TotalCount + SnowmanPanel.TotalCount);

        BoardInput.Swipe(2, 1, JMF_DIRECTION.DOWN);
        gm[4, 4].Hit();
        gm[8, 0].Hit();
        Engine.Run(3f);
        Assert.Equal(1, gm[0, 1].PanelDurability);
        // The caged piece is still the same after the first round of hits.
        Assert.Same(caged, gm[4, 4].Piece);
        Assert.Equal(1, SnowPanel.GetTotalDurability());

        gm[0, 1].Hit();
        gm[8, 0].Hit();
        gm[4, 4].Hit();
        Engine.Run(3f);

        // Sorted so the check ignores event order; snow reports each layer, 1 then 0, while
        // snowman and cage report only reaching 0.
        Assert.Equal(new[] { "cage 0", "snow 0", "snow 1", "snowman 0" }, events.OrderBy(e => e, StringComparer.Ordinal));
        Assert.Equal(0, SnowmanPanel.TotalCount + CagePanel.TotalCount + SnowPanel.TotalCount);
        Assert.DoesNotContain(gm.Boards, b => b.Piece == caged);
        Assert.NotNull(gm[0, 1].Piece);
    }

    [Fact]
    public void ChameleonsAndPlatesChangeOnEachMove()
    {
        var lv = NewLevel(true);
        lv.easyProbability = new[] { 1, 1, 0, 1, 0, 0 };
        lv.pieces[80] = CHAMELEON;
        lv.colors[80] = 1;
        lv.panels[72] = CONVEYOR;
        var gm = Play(lv);
        var cham = gm[8, 8].Piece.GO.GetComponent<Chameleon>();
        var plate = gm[0, 8].PanelGO.transform;
        Assert.Same(cham.sprites[1], cham.GetComponent<SpriteRenderer>().sprite);

        BoardInput.Swipe(2, 1, JMF_DIRECTION.DOWN);
        Engine.Run(3f);

        // One move turns the chameleon from colour 1 to 3 with its sprite, sets NextIndex to 0,
        // and turns the plate at (0, 8) by 90 degrees.
        Assert.Equal(3, gm[8, 8].ColorIndex);
        Assert.Same(cham.sprites[3], cham.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(0, cham.NextIndex);
        Assert.Equal(90f, plate.localRotation.eulerAngles.z, 1);

        // Each move turns it a quarter further.
        BoardInput.Swipe(7, 7, JMF_DIRECTION.UP);
        Engine.Run(3f);
        Assert.Equal(180f, plate.localRotation.eulerAngles.z, 1);
    }

    [Fact]
    public void JollyfishCountsMovesOnlyBelowItsOwnCap()
    {
        var lv = NewLevel(true);
        lv.blockerInfos[(int)BLOCKER_TYPE.JOLLYFISH] = new ImpressionInfo { enable = true, interval = 1, maxCount = 1, spawnCount = 1 };
        lv.pieces[80] = JOLLYFISH;
        DataContainer<Root>.Data.gameData.record.MysticPowderUnlocked = true;
        PriveLio.Wallet.Gain("mystic_powder", 1);
        Play(lv);

        // The move comes while the single jollyfish already meets maxCount 1; the mystic powder
        // then removes it at (8, 8) and none takes its place.
        Swipe(2, 1, JMF_DIRECTION.DOWN);
        Tap("item_mystic_powder");
        BoardInput.Touch(8, 8);
        Engine.Run(3f);

        Assert.Equal(0, Jollyfish.TotalCount);
    }
}
