using System.Linq;
using UnityEngine;
using Xunit;

public class FieldObjectTests : Play
{
    // Level 8, the second world's, has a portal at 3,4 to 3,3 under a wall, a wood trailer at 5,1
    // and trailers on 10% of its cells.
    public FieldObjectTests()
    {
        StartSecondWorldLevel(8, 450);
        Paint();
    }

    static int Trailers()
    {
        return ObjectBuffer.main.GetObjectsOfType<Trailer>().Count;
    }

    [Fact]
    public void PortalSendsItsChipToTheEmptiedTarget()
    {
        var portal = At(3, 4);
        At(4, 3).id = At(3, 3).id;
        Run(Drag(5, 4, 5, 3), "wait 2");
        Assert.Same(portal, At(3, 3));
        Assert.NotNull(At(3, 4));
    }

    [Fact]
    public void HitTrailerFliesItsResourceToTheGoalAndRidesOn()
    {
        Assert.Equal(5, Trailers());
        At(5, 1).id = At(4, 1).id;
        Run(Drag(6, 2, 6, 1), "wait 3");
        Assert.Equal(1, SessionAssistant.main.buildingInventory["wood"]);
        Assert.Contains("Targetwood|Count \"1\"", Flat(Run("show BaseUI/Field/Targets")));
        Assert.Equal(5, Trailers());
    }

    [Fact]
    public void TrailersTakeTheirGroupsSharesAndALevelInNoGroupHasNone()
    {
        // Wood's share 0 and mana's 1: the random trailers are mana, the one placed at 5,1 wood.
        Restart();
        var forest = TrailerGroupsAssistant.main.TrailerGroupInfoList[1];
        forest.TrailerItemInfoArray[0].FieldPortion = 0;
        forest.TrailerItemInfoArray[1].FieldPortion = 1;
        StartSecondWorldLevel(8, 450);
        Assert.Single(ObjectBuffer.main.GetObjectsOfType<Trailer>(), x => x.name.StartsWith("Trailerwood"));
        Assert.Equal(5, Trailers());

        Restart();
        TrailerGroupsAssistant.main.TrailerGroupInfoList[1].LevelsRange = "3-7";
        Profile.CurrentMap = 2;
        Profile.worlds[2].State = MapCardState.Unlocked;
        Profile.last_open_level = 8;
        Assert.DoesNotContain("Wood", Run("wait 1.5", "click BaseUI/MainMenu/Play", "wait 0.3", "tap 450 0", "wait 0.3", "show BaseUI/LevelSelectedPopup/Resources"));
        Run("click BaseUI/LevelSelectedPopup/Play", "wait 1");
        Assert.True(SessionAssistant.main.interaction);
        Assert.Equal(0, Trailers());
    }

    [Fact]
    public void HousesLaunchABirdAndABombFromTheirCellsAndSetThemOffEachMove()
    {
        // Level 9 has a bird house at 0,5 and a bomb house at 5,5; each swap sets them going.
        Restart();
        StartSecondWorldLevel(9, 600);
        Paint();
        At(1, 0).id = At(0, 0).id;
        Run(Drag(2, 1, 2, 0), "wait 0.5");
        Assert.Single(Ladybird.BirdsInAir);
        Assert.Single(Object.FindObjectsOfType<VLineBomb>());
        Run("wait 1.5");
        Assert.Empty(Ladybird.BirdsInAir);
        Assert.Empty(Object.FindObjectsOfType<VLineBomb>());
        Assert.Equal(2, Slot.all.Values.Count(x => x.chip && x.chip.chipType.EndsWith("House")));

        Run("wait 1");
        Paint();
        At(1, 0).id = At(0, 0).id;
        Run(Drag(2, 1, 2, 0), "wait 0.5");
        Assert.Equal(23, SessionAssistant.main.movesCount);
        Assert.Single(Ladybird.BirdsInAir);
    }

    [Fact]
    public void SwapWhoseChipTheHousesBombTakesOnItsWayEndsAndTheNextSwapIsTaken()
    {
        Restart();
        StartSecondWorldLevel(9, 600);
        Paint();
        At(1, 0).id = At(0, 0).id;
        // The swap of 1,1 and 2,1 comes in the frame the houses launch; their line bomb takes column 1.
        Run(Drag(2, 1, 2, 0), "wait 0.27", Drag(1, 1, 2, 1), "wait 3");
        Assert.Equal(24, SessionAssistant.main.movesCount);
        Paint();
        At(1, 0).id = At(0, 0).id;
        Run(Drag(2, 1, 2, 0), "wait 0.5");
        Assert.Equal(23, SessionAssistant.main.movesCount);
    }
}
