using System.Linq;
using UnityEngine;
using Xunit;

public class ChipTests : Play
{
    // Level 7, the second world's, places a snail child at 1,0, a special chip at 2,0, a bonus
    // chip at 6,2, a time bomb of 3 moves at 3,4, a plasma at 5,5 and a line bomb at 0,0.
    public ChipTests()
    {
        StartSecondWorldLevel(7, 300);
        Paint();
    }

    static string TypeAt(int x, int y)
    {
        var chip = At(x, y);
        return chip ? chip.chipType : null;
    }

    // A line of three at row 0, x 5 to 7, away from the special chips.
    void Move()
    {
        Paint();
        At(6, 0).id = At(5, 0).id;
        Run(Drag(7, 1, 7, 0), "wait 2");
    }

    static int Sectors()
    {
        return Slot.all.Values.Single(x => x.chip && x.chip.chipType == "TimeBomb").chip.transform.Find("BombSectors").Cast<Transform>().Count(x => x.gameObject.activeSelf);
    }

    [Fact]
    public void LineBombBreaksSnailChildAndSpecialChip()
    {
        At(1, 1).id = 0;
        var sounds = AudioAssistant.main.GetComponent<AudioSource>().played;
        Run(Drag(1, 1, 0, 1), "wait 2");
        Assert.Contains("StoneCrush", sounds);
        Assert.DoesNotContain(Slot.all.Values, x => x.chip && (x.chip.chipType == "SnailChild" || x.chip.chipType == "SpecialChip"));
    }

    [Fact]
    public void BonusChipAddsItsMovesWhenDestroyed()
    {
        At(5, 2).id = At(4, 3).id = At(6, 2).id;
        Run(Drag(4, 3, 4, 2), "wait 2");
        Assert.Equal(24, SessionAssistant.main.movesCount);
        Assert.DoesNotContain(Slot.all.Values, x => x.chip && x.chip.chipType == "ReduceLimitChip");
    }

    [Fact]
    public void TimeBombCountsDownEachMoveAndAtZeroLosesTheLevel()
    {
        Assert.Equal(3, Sectors());
        Move();
        Assert.Equal(2, Sectors());
        Move();
        Move();
        Run("wait 2");
        Assert.Equal("LevelLose", UIAssistant.main.GetCurrentPage());
    }

    [Fact]
    public void TimeBombInALineExplodes()
    {
        At(4, 4).id = At(2, 5).id = At(3, 4).id;
        Run(Drag(2, 5, 2, 4), "wait 2");
        Assert.DoesNotContain(Slot.all.Values, x => x.chip && x.chip.chipType == "TimeBomb");
        Assert.Null(MapEventAssistant.main.current);
    }

    [Fact]
    public void SwappedPlasmaLaysBombsAlongItsWay()
    {
        // The bombs take random colours; with this seed they make no line once laid.
        Random.InitState(2);
        Run(Drag(5, 5, 4, 5), "wait 1");
        Assert.Equal("VLineBomb", TypeAt(4, 5));
        Assert.Equal("VLineBomb", TypeAt(3, 5));
        Assert.Equal("VLineBomb", TypeAt(2, 5));
        Assert.DoesNotContain(Slot.all.Values, x => x.chip && x.chip.chipType == "Plasma");
    }
}
