/*
 * Tests how blocks on level 6 of the second world react to matches: a layered mole, a paused
 * shell, a bubble, a teleporting ghost and a fading chip. The constructor starts that level before
 * each test. Each test paints the board and sets chip ids so that a chosen drag makes a line of
 * three. MatchOverMole repeats that match, and each repeat costs a swap and hits the mole once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BlockTests : Play
{
    // Level 6, the second world's, places a mole of three layers at 4,1, one of one layer at 1,1,
    // a shell at 1,5, a bubble at 7,5, a ghost at 4,6 and a fading chip at 0,7.
    public BlockTests()
    {
        StartSecondWorldLevel(6, 150);
    }

    // A line of three at row 2 (x 3 to 5), over the mole.
    void MatchOverMole()
    {
        Paint();
        At(4, 2).id = 3;
        Run(Drag(5, 3, 5, 2), "wait 2");
    }

    /// <summary>
    /// Returns the block of the slot at the coordinate, or null once the slot holds none.
    /// </summary>
    static IBlock BlockAt(int x, int y)
    {
        return Slot.GetSlot(new int2(x, y)).block;
    }

    [Fact]
    public void BlockHoldsItsSlotLosesALayerAHitAndTheLastFliesToItsGoal()
    {
        // The mole's slot holds no chip, and two targets are left before any hit.
        Assert.Null(Slot.GetSlot(new int2(4, 1)).chip);
        Assert.Contains("Left \"2\"", Run("show BaseUI/Field/Targets"));
        var sounds = AudioAssistant.main.GetComponent<AudioSource>().played;
        Paint();
        At(4, 2).id = 3;
        // The sparkle is in the pool half a second into the match. After the match the mole shows
        // two layers, the block-hit sound was the last played, and the score is 40.
        Assert.Contains("Sparkle [sparkle]", Run(Drag(5, 3, 5, 2), "wait 0.5", "show Pool"));
        Run("wait 1.5");
        Assert.Contains("Mole [Mole2]", Run("show Field/Slots/4,1"));
        Assert.Null(Slot.GetSlot(new int2(4, 1)).chip);
        Assert.Equal("BlockHit", sounds.Last());
        Assert.Equal(40, SessionAssistant.main.score);
        MatchOverMole();
        Assert.Contains("Mole [Mole1]", Run("show Field/Slots/4,1"));

        // The third hit removes the last layer. Its UI copy and a particle fly to the goal and are
        // gone two seconds later. The slot keeps a chip but loses its block, and one target is
        // left.
        Paint();
        At(4, 2).id = 3;
        var flying = Run(Drag(5, 3, 5, 2), "wait 0.1", "show Pool");
        Assert.Contains("MoleUI", flying);
        Assert.Contains("FlyParticle", flying);
        Assert.DoesNotContain("FlyParticle", Run("wait 2", "show Pool"));
        Assert.Null(BlockAt(4, 1));
        Assert.NotNull(At(4, 1));
        Assert.Contains("Left \"1\"", Run("show BaseUI/Field/Targets"));
    }

    [Fact]
    public void PausedBlockReturnsAfterItsSwapsAndSelfDestructorsGoAfterTheirs()
    {
        Paint();
        At(1, 6).id = 0;
        Run(Drag(2, 7, 2, 6), "wait 2");
        var shell = BlockAt(1, 5).GetComponentInChildren<BlockStatePause>();
        Assert.True(shell.InPause());
        Assert.NotNull(BlockAt(7, 5));
        // After the first swap the shell is paused and one fading chip is on the board. One more
        // match removes the chip, and a second one ends the shell's pause and removes the bubble
        // at 7,5.
        Assert.Single(Slot.all.Values, x => x.chip && x.chip.chipType == "FadingChip");
        MatchOverMole();
        Assert.DoesNotContain(Slot.all.Values, x => x.chip && x.chip.chipType == "FadingChip");
        MatchOverMole();
        Assert.False(shell.InPause());
        // The same pause component is found again, so the shell returned rather than being
        // replaced.
        Assert.Same(shell, BlockAt(1, 5).GetComponentInChildren<BlockStatePause>());
        Assert.Null(BlockAt(7, 5));
    }

    [Fact]
    public void TeleportingBlockMovesToTheSlotItsSelectorFinds()
    {
        MatchOverMole();
        Assert.Null(BlockAt(4, 6));
        var ghost = Slot.all.Values.Single(x => x.block != null && x.block.name == "Ghost");
        Assert.NotNull(ghost.chip);
    }

    [Fact]
    public void ChipSwappedAwayWhileTheGhostVanishesFallsHomeAndTheNextSwapIsTaken()
    {
        Paint();
        At(4, 2).id = 3;
        // The ghost goes for 7,2 and holds its chip while it vanishes; the swap of 7,2 and 6,2 comes meanwhile.
        Run(Drag(5, 3, 5, 2), "wait 0.33", Drag(7, 2, 6, 2), "wait 2");
        // Every chip comes to rest, including the one swapped away while the ghost vanished.
        Assert.All(Slot.all.Values.Where(x => x.chip), x => Assert.True(x.chip.IsResting));
        MatchOverMole();
        // The drag made during the ghost's vanishing was taken too, so the moves count reads 26
        // after the later match.
        Assert.Equal(26, SessionAssistant.main.movesCount);
    }
}
