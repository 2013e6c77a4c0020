/*
 * Plays whole levels through the Play harness and checks what the session and board do: layout and
 * walls, boards generated without lines, swaps that match or swap back, cascades, line bombs, the
 * timer, the star bar, winning and running out of moves. Most tests repaint the board and set chip
 * colours by coordinate so one known drag makes one known line, then read SessionAssistant, Slot
 * and UI dumps. Restart starts over while keeping the local profile.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FieldTests : Play
{
    [Fact]
    public void LevelStartsWithItsBoardAndHud()
    {
        StartLevel(2, 150);
        // Level 2 is a 7 by 8 grid less three missing cells, one of them at 3,4, with every slot
        // filled and no line ready made.
        Assert.Equal(7 * 8 - 3, Slot.all.Count);
        Assert.Null(Slot.GetSlot(new int2(3, 4)));
        Assert.All(Slot.all.Values, x => Assert.NotNull(x.chip));
        Assert.Empty(SessionAssistant.main.FindMatches());
        var hud = Run("show BaseUI/Field");
        Assert.Contains("Moves \"Moves: 25\"", hud);
        Assert.Contains("Score \"0\"", hud);
        Assert.DoesNotContain("Goals\n    Color", hud.Replace("\r", ""));

        Restart();
        StartLevel(4, 450);
        // Level 4 is 9 by 9 with five colours, a wall between 2,5 and 2,6, a generator at 2,5 and
        // a vertical line bomb at 4,4.
        Assert.Equal(81, Slot.all.Count);
        Assert.Equal(5, FieldAssistant.main.field.colorItems.Count);
        Assert.True(FieldAssistant.main.IsWall(Slot.GetSlot(new int2(2, 5)), Slot.GetSlot(new int2(2, 6))));
        Assert.True(Slot.GetSlot(new int2(2, 5)).generator);
        Assert.Contains("Wall 4,0", Run("show Field/Slots"));
        Assert.Equal("VLineBomb", At(4, 4).chipType);
        int moves = SessionAssistant.main.movesCount;
        // A swap that forms no line costs no move, so the count read before must equal the one
        // after.
        Run(Drag(4, 1, 5, 1), "wait 0.5");
        Assert.Equal(moves, SessionAssistant.main.movesCount);
    }

    [Fact]
    public void BoardsAreMadeWithNoLineTheLevelsOwnChipsIncludedAndSlotsUnderAHoleRefill()
    {
        // Ten seeds must each give a level 4 board without a line, its own placed chips included.
        for (int seed = 1; seed <= 10; seed++)
        {
            Restart();
            Random.InitState(seed);
            StartLevel(4, 450);
            Assert.Empty(SessionAssistant.main.FindMatches());
        }

        Restart();
        StartLevel(2, 150);
        Paint();
        // Colour 0 at 1,3 and dragging 3,2 into 3,3 make a row 3 line beside the missing slot at
        // 3,4; afterwards one of 25 moves is spent and every slot holds a resting chip again.
        At(1, 3).id = 0; At(3, 2).id = 0;
        Run(Drag(3, 2, 3, 3), "wait 3");
        Assert.Equal(24, SessionAssistant.main.movesCount);
        Assert.All(Slot.all.Values, x => Assert.True(x.chip && x.chip.IsResting));
    }

    [Fact]
    public void SwapThatMakesALineDestroysItAndRefillsElseSwapsBack()
    {
        StartLevel(1, 0);
        Paint();
        // Level 1 has 20 moves; this swap makes no line, so 4,5 keeps colour 2 and the count stays
        // at 20.
        At(1, 0).id = 0;
        Run(Drag(4, 5, 5, 5), "wait 0.5");
        Assert.Equal(20, SessionAssistant.main.movesCount);
        Assert.Equal(2, At(4, 5).id);
        // 2,1 drops into 2,0 and lines up with 0,0 and 1,0, so these three chips must be gone a
        // second later, scoring at least 30 and taking colour 0's goal of 10 down to at most 7.
        var bottom = new[] { At(0, 0), At(1, 0), At(2, 1) };
        Run(Drag(2, 0, 2, 1), "wait 1");
        Assert.Equal(19, SessionAssistant.main.movesCount);
        Assert.All(bottom, x => Assert.True(x == null));
        Assert.True(SessionAssistant.main.score >= 30);
        Assert.True(SessionAssistant.main.countOfEachTargetCount[0] <= 7);
        Run("wait 2");
        Assert.All(Slot.all.Values, x => Assert.True(x.chip && x.chip.IsResting));
        Assert.Empty(SessionAssistant.main.FindMatches());
    }

    [Fact]
    public void FallingChipsThatMakeALineGoTooAndABigMoveIsCheered()
    {
        StartLevel(1, 0);
        Paint();
        // The first line makes falling chips form a second, so matchCount reaches 2 and the score
        // holds the first line's 30 plus at least 60, yet no combo text shows.
        At(0, 1).id = 0; At(0, 2).id = 1; At(1, 2).id = 0; At(0, 3).id = 3;
        At(1, 0).id = 3; At(2, 0).id = 3; At(3, 0).id = 1;
        Run(Drag(0, 2, 1, 2), "wait 2");
        Assert.True(SessionAssistant.main.matchCount >= 2);
        Assert.True(SessionAssistant.main.score >= 30 + 60);
        Assert.DoesNotContain("Sweet!", Run("show BaseUI/Field/Combo"));

        Paint();
        // Swapping 2,3 and 3,3 then makes five chips on each side: 3,3 joins 4,3, 5,3, 3,4 and
        // 3,5, while 2,3 joins 0,3, 1,3, 2,1 and 2,2.
        foreach (var cell in new[] { (2, 3), (4, 3), (5, 3), (3, 4), (3, 5) })
            At(cell.Item1, cell.Item2).id = 2;
        foreach (var cell in new[] { (3, 3), (0, 3), (1, 3), (2, 1), (2, 2) })
            At(cell.Item1, cell.Item2).id = 3;
        Run(Drag(2, 3, 3, 3));
        // Polling every 0.2 seconds for three seconds catches the combo text whatever frame it
        // shows in.
        Assert.Contains("Text \"Sweet!\"", string.Concat(Enumerable.Range(0, 15).Select(i => Run("wait 0.2", "show BaseUI/Field/Combo"))));
    }

    [Fact]
    public void LineBombsClearTheirLineWhenSetOffOrMatched()
    {
        StartLevel(3, 300);
        var bomb = At(3, 3);
        Assert.IsType<HLineBomb>(bomb.logic);
        var row = Slot.all.Values.Where(x => x.coord.y == 3).Select(x => x.chip).ToList();
        SessionAssistant.main.CollapsePowerupsAndContinue(new List<Chip> { bomb }, false);
        Run("wait 0.1");
        Assert.All(row, x => Assert.True(x == null || x.destroying));
        Run("wait 2");

        Paint();
        // The colour 2 vertical bomb dragged into 2,3 completes a line with 0,3 and 1,3, so being
        // matched, not only set off, must clear column 2 above row 3.
        var column = FieldAssistant.main.AddPowerup(new int2(2, 2), "VLineBomb");
        column.id = 2;
        var others = Slot.all.Values.Where(x => x.coord.x == 2 && x.coord.y > 3).Select(x => x.chip).ToList();
        At(0, 3).id = 2; At(1, 3).id = 2; At(2, 3).id = 1;
        Run(Drag(2, 2, 2, 3), "wait 0.4");
        Assert.All(others, x => Assert.True(x == null || x.destroying));
    }

    [Fact]
    public void TimeRunsWhileNotPausedAndItsEndStopsPlay()
    {
        StartLevel(3, 300);
        // Of level 3's 90 seconds, 87 to 88.5 remain after two; a two-second pause stops the clock
        // and resuming starts it again.
        Assert.Contains("Time \"Time: 1:30\"", Run("show BaseUI/Field"));
        Assert.Equal("TimerArea", UIAssistant.main.GetCPanelByName("Field").transform.FindDeepChild("TimerArea").GetComponent<Animation>().played.Last());
        Assert.StartsWith("no object", Run("show BaseUI/Field/TimeLimit/TimerOnStart"));
        Run("wait 2");
        Assert.InRange(SessionAssistant.main.timeLeft, 87f, 88.5f);
        Run("click BaseUI/Field/Pause", "wait 2");
        Assert.InRange(SessionAssistant.main.timeLeft, 87f, 88.5f);
        Run("click BaseUI/Pause/Resume", "wait 0.5");
        Assert.InRange(SessionAssistant.main.timeLeft, 86.5f, 88f);
        SessionAssistant.main.timeLeft = 0.5f;
        Run("wait 1.5");
        Assert.False(SessionAssistant.main.isPlaying);
        Assert.Equal("NoMoreMoves", UIAssistant.main.GetCurrentPage());
        var offer = Run("show BaseUI/NoMoreMoves");
        Assert.Contains("AddTime (button)", offer);
        Assert.Contains("Text \"Out of time! Keep playing?\"", offer);
        Assert.DoesNotContain("Out of moves", offer);
    }

    [Fact]
    public void ScoreBarAwardsTheStarsAtTheLevelsStarScores()
    {
        StartLevel(1, 0);
        // 999 gives no star but fills over 0.3 of the bar; 1500, level 1's second star score,
        // gives two stars and 2000 gives three.
        SessionAssistant.main.score = 999;
        Run("wait 0.5");
        Assert.Equal(0, SessionAssistant.main.stars);
        Assert.True(UIAssistant.main.GetCPanelByName("Field").GetComponentInChildren<Slider>().value > 0.3f);
        SessionAssistant.main.score = 1500;
        Run("wait 0.1");
        Assert.Equal(2, SessionAssistant.main.stars);
        SessionAssistant.main.score = 2000;
        Run("wait 0.1");
        Assert.Equal(3, SessionAssistant.main.stars);
    }

    [Fact]
    public void ReachingTheGoalsWinsTheStageAndOpensTheNextLevelRunningOutOfMovesStopsPlay()
    {
        StartLevel(1, 0);
        Paint();
        At(1, 0).id = 0;
        // Colour 1 is done and colour 0 needs three, so this line wins stage 1 with one star at
        // 1200, opens level 2 and unlocks its map button.
        SessionAssistant.main.countOfEachTargetCount[0] = 3;
        SessionAssistant.main.countOfEachTargetCount[1] = 0;
        SessionAssistant.main.score = 1200;
        Run(Drag(2, 0, 2, 1), "wait 2");
        var profile = ProfileAssistant.main.local_profile;
        Assert.Equal(1, profile.levels[Level.GenerateLevelID(1, 0, 1)].Stage);
        Assert.Equal(1, profile.levels[Level.GenerateLevelID(1, 0, 1)].Stars);
        Assert.Equal(2, profile.last_open_level);
        Assert.Equal("WinAward", UIAssistant.main.GetCurrentPage());
        Assert.False(LevelMap.main.levelButtons[1].lockObject.activeSelf);

        // The profile survives Restart, so level 1 reopens at stage 1, and a swap made with one
        // move left ends on the out-of-moves page.
        Restart();
        Assert.Equal(2, ProfileAssistant.main.local_profile.last_open_level);
        StartLevel(1, 0);
        Assert.Equal(1, LevelProfile.main.stageNumber);
        Paint();
        At(1, 0).id = 0;
        SessionAssistant.main.movesCount = 1;
        Run(Drag(2, 0, 2, 1), "wait 3");
        Assert.Equal(0, SessionAssistant.main.movesCount);
        Assert.Equal("NoMoreMoves", UIAssistant.main.GetCurrentPage());
    }
}
