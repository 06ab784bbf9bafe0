/*
 * Each fact starts from Reset, takes its object from the pool, a prefab or the world scene, drives
 * it through public methods and reads back names, colours, scales and active flags. Pooled objects
 * are sent back and taken again to check that they lose the last use's state.
 */
using System.Collections.Generic;
using System.Linq;
using Data;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Rules the first commit's own code holds: goal sprite names, the score pop-up, theme areas,
/// the board's checkerboard and the colour pies, on the objects as the host builds them.
/// </summary>
public class RuleTests
{
    [Fact]
    public void MissionHelperNamesEveryGoalSpriteAndNothingForAnUnknownOne()
    {
        Assert.Equal("jollyfish1", MissionHelper.GetBlockerSpriteName(BLOCKER_TYPE.JOLLYFISH));
        Assert.Equal("collect003", MissionHelper.GetTreasureSpriteName(TREASURE_TYPE.COLLECT_PENGUIN));
        Assert.Equal("block_purple", MissionHelper.GetJewelSpriteName((int)JEWEL_COLOR.PURPLE));
        // Colour index 6 has no jewel sprite, so the lookup gives an empty name rather than
        // failing.
        Assert.Equal("", MissionHelper.GetJewelSpriteName(6));
        Assert.Equal("icon_goal_l_x", MissionHelper.GetSpecialJewelSpriteName(SJ_COMBINE_TYPE.LX));

        // Single specials take their colour; a line is vertical unless its definition is horizontal.
        Reset();
        // The piece is found with inactive children included and only marks the line as
        // horizontal; passing null gives the vertical name.
        var horizontal = Resources.Load<GameObject>("PlayScene").GetComponentInChildren<HorizontalPiece>(true);
        Assert.Equal("h_orange", MissionHelper.GetSpecialJewelSpriteName(SJ_COMBINE_TYPE.L, horizontal, (int)JEWEL_COLOR.ORANGE));
        Assert.Equal("v_red", MissionHelper.GetSpecialJewelSpriteName(SJ_COMBINE_TYPE.L, null, (int)JEWEL_COLOR.RED));
        // Colour -1 appends nothing, which leaves the trailing underscore.
        Assert.Equal("bomb_", MissionHelper.GetSpecialJewelSpriteName(SJ_COMBINE_TYPE.B, null, -1));
        Assert.Equal("x_green", MissionHelper.GetSpecialJewelSpriteName(SJ_COMBINE_TYPE.X, null, (int)JEWEL_COLOR.GREEN));
        Assert.Equal("rainbow", MissionHelper.GetSpecialJewelSpriteName(SJ_COMBINE_TYPE.R, null, 0));
    }

    [Fact]
    public void PopCoinShowsTheSignApartAndGrowsWithTheScore()
    {
        Reset();
        var pop = BMPool.GetItem<PopCoin>("PopCoin");
        Assert.Equal(Vector3.zero, pop.transform.localScale);

        pop.SetText(-25);
        Assert.Equal(new[] { "-", "25" }, new[] { pop.sign.text, pop.text.text });
        pop.SetText(0);
        Assert.Equal("+", pop.sign.text);

        // Select is lazy, so each SetScale runs just before its read: 40 gives 1.3, 41 to 99 give
        // 1.6, and 100 and -150 give 2.0, so the size follows the magnitude.
        var scales = new[] { 40, 41, 99, 100, -150 }.Select(n => { pop.SetScale(n); return pop.transform.localScale.x; });
        Assert.Equal(new[] { 1.3f, 1.6f, 1.6f, 2.0f, 2.0f }, scales);

        // Back in the pool at 1 s and taken again, it is not faded by the last use's fade.
        pop.Animate();
        // 1.05 s passes the one-second return to the pool, so GetItem hands back this same
        // instance.
        Engine.Run(1.05f);
        Assert.Same(pop, BMPool.GetItem<PopCoin>("PopCoin"));
        Engine.Run(0.2f);
        Assert.Equal(new[] { 1f, 1f }, new[] { pop.text.color.a, pop.sign.color.a });
    }

    [Fact]
    public void ThemeAreasOpenLockOrComeSoonByLevelsAndClears()
    {
        Reset(true);
        Enter("WorldScene");
        var areas = ((WorldSceneHandler)Scene.CurrentScene()).themeAreas;
        var levels = Enumerable.Range(0, 60).Select(i => new Level()).ToList();
        var theme = new Theme { episodes = new List<Episode> { new Episode { levels = levels } } };
        levels.Take(29).ToList().ForEach(l => l.record.Cleared = true);
        // The third area starts at index 60, past the 60 levels built here, which is why it shows
        // coming soon.
        Assert.Equal(new[] { 0, 30, 60 }, areas.Select(a => a.AreaStartLevelIndex));

        System.Func<ThemeArea, string> state = a =>
        {
            a.UpdateArea(theme);
            return a.GetComponent<tk2dSprite>().spriteName + (a.GetComponent<BoxCollider>().enabled ? " on" : " off")
                + (a.comingSoon.activeSelf ? " soon" : "") + (a.areaNumber.gameObject.activeSelf ? " number" : "");
        };
        // With indexes 0 to 28 cleared, area 1 stays locked and cannot be tapped; clearing index
        // 29, the level just before its start, opens it.
        Assert.Equal(new[] { "btn_episode_open1 on number", "btn_episode_locked off number", "btn_episode_locked off soon" }, areas.Select(state));

        levels[29].record.Cleared = true;
        Assert.Equal("btn_episode_open2 on number", state(areas[1]));
    }

    [Fact]
    public void DefaultPanelsShadeTheBoardAsACheckerboard()
    {
        Reset();
        var panel = BMPool.GetItem<DefaultPanel>("DefaultPanel");
        Color light = new Color32(92, 92, 92, 220), dark = new Color32(72, 72, 72, 220);
        var cells = new[] { new Point(0, 0), new Point(1, 0), new Point(0, 1), new Point(1, 1), new Point(-1, 2) };
        var colors = cells.Select(pt => { panel.UpdatePanel(pt); return panel.GetComponent<SpriteRenderer>().color; });

        // Light falls where x + y is even and dark where it is odd; (-1, 2) sums to 1 and is dark.
        Assert.Equal(new[] { light, dark, dark, light, dark }, colors);
    }

    [Fact]
    public void ColorPiesFillWithTheirOwnColoursAndEmptyWhenReused()
    {
        Reset();
        var five = BMPool.GetItem<ColorPie>("ColorPie5");
        foreach (int color in new[] { 0, 1, 2, 3, 4 })
        {
            five.SetColor(color);
        }
        // Colours 0 to 4 leave slot 4 off and the pie incomplete, while colour 5 lights slot 4, so
        // one of 0 to 4 is not a colour of this pie.
        Assert.False(five.IsCollectColor());
        Assert.False(five.colorObjs[4].activeSelf);
        five.SetColor(5);
        Assert.True(five.colorObjs[4].activeSelf);
        Assert.True(five.IsCollectColor());

        var six = BMPool.GetItem<ColorPie>("ColorPie6");
        foreach (int color in new[] { 0, 1, 2, 3, 5 })
        {
            six.SetColor(color);
        }
        Assert.False(six.IsCollectColor());
        six.SetColor(4);
        Assert.True(six.IsCollectColor());

        BMPool.Abandon(six.gameObject);
        Assert.Same(six, BMPool.GetItem<ColorPie>("ColorPie6"));
        // Abandon returns the pie to the pool, and the same instance comes back with every slot
        // off.
        Assert.False(six.IsCollectColor());
        Assert.All(six.colorObjs, o => Assert.False(o.activeSelf));
    }
}
