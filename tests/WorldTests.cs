/*
 * Checks the world selection cards and the ways a locked world opens: the blocked page, free
 * travel from a built traveling building, paid travel through the store, the countdown, the relock
 * once the open date passes, and the map tutorials met along the way. PressLockedWorld marks world
 * 1's Traveling building as built and presses world 2's lock; the voucher and tutorial tests start
 * from it. The end of a trip is simulated by setting a world's OpenDate one second into the past
 * and reopening the worlds page, after which the card reads Locked.
 */
using System;
using System.Collections.Generic;
using Stores;
using UnityEngine;
using Xunit;

public class WorldTests : Play
{
    string OpenWorlds()
    {
        // Returns the printed SelectMap hierarchy, which the card tests match against.
        return Run("wait 1.5", "click BaseUI/MainMenu/Play", "wait 0.3", "click BaseUI/LevelList/LevelListUI/Worlds", "wait 0.3", "show BaseUI/SelectMap");
    }

    // With world 1's traveling building built, a press on world 2's lock.
    void PressLockedWorld()
    {
        ProfileAssistant.main.local_profile.buildings.GetItemForWorld(1, "Traveling").State = BuildingState.CONSTRUCTION_MATERIALS_SPENT_STORAGE_TOUCH_SCROLL;
        OpenWorlds();
        Run("click BaseUI/SelectMap/Cards/World2/Locked", "wait 0.5");
    }

    [Fact]
    public void CardsShowEachWorldsStateAndALockedPressLeadsToTheBlockedPage()
    {
        var cards = OpenWorlds();
        // World 1 is open and current; world 2 is locked, with no Play child.
        Assert.Contains("World1 {State=1 Current}", cards);
        Assert.Contains("World2 {State=0 NotCurrent}", cards);
        Assert.DoesNotContain("Play", Run("show BaseUI/SelectMap/Cards/World2"));
        Assert.DoesNotContain("Locked", Run("show BaseUI/SelectMap/Cards/World1"));
        // Play on the locked card changes nothing: the current map stays 1. The lock itself opens
        // Cloud_BlockMap.
        Run("click BaseUI/SelectMap/Cards/World2/Play", "wait 0.3");
        Assert.Equal(1, ProfileAssistant.main.local_profile.CurrentMap);
        Run("click BaseUI/SelectMap/Cards/World2/Locked", "wait 0.3");
        Assert.Equal("Cloud_BlockMap", UIAssistant.main.GetCurrentPage());
        // In the map's worlds list, world 2's entry is shown off and disabled.
        Assert.Contains("Item 1: 2 (off, disabled)", Run("click BaseUI/Cloud_BlockMap/Close", "click BaseUI/SelectMap/Back", "wait 0.3", "click BaseUI/LevelList/LevelListUI/WorldsList", "show BaseUI/LevelList"));
    }

    [Fact]
    public void TheBuiltTowerOffersAFreeTravelThatOpensTheWorldForADayAndTheListShowsIt()
    {
        // 50 seeds, exactly what the tower at x 600 costs, are all spent.
        Profile["seed"] = 50;
        OpenMap(1);
        Run("tap 600 200", "wait 0.5", "click BaseUI/BuyBuilding/BuyBuildings/Buy", "wait 0.5");
        Assert.Equal(0, Profile["seed"]);
        Run("click BaseUI/LevelList/LevelListUI/Worlds", "wait 0.3", "click BaseUI/SelectMap/Cards/World2/Locked", "wait 0.5");
        Run("click BaseUI/win_UseVouchers/FreeTravel", "wait 0.5", "click BaseUI/SelectMap/Back", "wait 0.3", "click BaseUI/LevelList/LevelListUI/Worlds", "wait 0.3");
        Assert.Equal(MapCardState.UnlockedTemporally, Profile.worlds[2].State);
        var card = Run("show BaseUI/SelectMap/Cards/World2");
        // The card shows a day's countdown and no lock button, and Play moves to map 2.
        Assert.Matches("TimerText \"2[34]h 59m\"", card);
        Assert.DoesNotContain("Locked (button)", card);
        Run("click BaseUI/SelectMap/Cards/World2/Play", "wait 0.3");
        Assert.Equal(2, Profile.CurrentMap);
        // Once travel is open, world 2's list entry is no longer disabled.
        Assert.Contains("Item 1: 2 (off)", Run("click BaseUI/LevelList/LevelListUI/WorldsList", "show BaseUI/LevelList/LevelListUI/WorldsList"));
    }

    [Fact]
    public void VouchersPageOffersFreeTravelOnceAndTheStoreRefusesTheTravel()
    {
        PressLockedWorld();
        var page = Run("show BaseUI/win_UseVouchers");
        // The first press offers FreeTravel and no Buy.
        Assert.Contains("FreeTravel", page);
        Assert.DoesNotContain("Buy", page);
        Run("click BaseUI/win_UseVouchers/FreeTravel", "wait 0.5");
        Assert.Contains("Play (button)", Run("show BaseUI/SelectMap/Cards/World2"));
        // The free trip's day is over.
        ProfileAssistant.main.local_profile.worlds[2].OpenDate = DateTime.Now.AddSeconds(-1);
        // The finished-travel popup is closed. The next press offers Buy, which the store refuses:
        // the page stays, keeps map index 2, and the world stays Locked.
        Run("click BaseUI/SelectMap/Back", "wait 0.3", "click BaseUI/LevelList/LevelListUI/Worlds", "wait 0.5", "click BaseUI/MapTravelingFinished/Close", "wait 0.3");
        Run("click BaseUI/SelectMap/Cards/World2/Locked", "wait 0.3", "click BaseUI/win_UseVouchers/Buy", "wait 0.3");
        Assert.Equal(2, UIAssistant.main.GetCPanelByName("win_UseVouchers").GetComponent<BerryStorePurchaserVoucher>().MapIndex);
        Assert.Equal("win_UseVouchers", UIAssistant.main.GetCurrentPage());
        Assert.Equal(MapCardState.Locked, ProfileAssistant.main.local_profile.worlds[2].State);
    }

    [Fact]
    public void APaidTravelOpensTheWorldForATimeThatCountsDownThenLocksItAgain()
    {
        // First travel spent and its tutorial seen, so the vouchers page offers Buy.
        ProfileAssistant.main.local_profile.FirstTraveling = false;
        ProfileAssistant.main.local_profile.SetMapTutShows(MapCutScene.MapTutorialType.Tut_FreeTraveling, 1);
        PressLockedWorld();
        // answerPaid is a static that would carry into the next test, so finally resets it even if
        // the click throws.
        Store.answerPaid = true;
        try
        {
            Run("click BaseUI/win_UseVouchers/Buy", "wait 0.3");
        }
        finally
        {
            Store.answerPaid = false;
        }
        Run("click BaseUI/SelectMap/Back", "wait 0.3", "click BaseUI/LevelList/LevelListUI/Worlds", "wait 0.3");
        Assert.Equal(MapCardState.UnlockedTemporally, ProfileAssistant.main.local_profile.worlds[2].State);
        // A float cast may round the first second's 23.99 hours up to 24.
        Assert.Matches("TimerText \"2[34]h 59m\"", Run("show BaseUI/SelectMap/Cards/World2"));

        Run("click BaseUI/SelectMap/Cards/World2/Play", "wait 0.3");
        Assert.Equal(2, ProfileAssistant.main.local_profile.CurrentMap);
        // Map 2 shows its own level, Level5, and the map's travel timer counts the same day.
        Assert.Contains("Level5", Run("show Map"));
        Assert.Matches("Time \"2[34]h 59m\"", Run("show BaseUI/LevelList/LevelListUI/TravelTimer"));

        ProfileAssistant.main.local_profile.worlds[2].OpenDate = DateTime.Now.AddSeconds(-1);
        // With the date passed, reopening Worlds shows the finished popup, relocks world 2 and
        // returns to map 1.
        var finished = Run("click BaseUI/LevelList/LevelListUI/Worlds", "wait 0.5", "show BaseUI/MapTravelingFinished");
        Assert.Contains("\"Your travel to Misty Forest is over.\"", finished);
        Assert.Equal(MapCardState.Locked, ProfileAssistant.main.local_profile.worlds[2].State);
        Assert.Equal(1, ProfileAssistant.main.local_profile.CurrentMap);
    }

    [Fact]
    public void MapTutorialFogsItsTargetWaitsForTheTapAndIsShownOnce()
    {
        // The step's own fog, which goes with the step.
        var fog = UnityEngine.Object.Instantiate(MapCutScene.main.UIFog, MapCutScene.main.transform);
        // The fog is set as the first tutorial step's own fog, so the test can check it is hidden
        // when the step ends.
        MapCutScene.main.mapTutorDataList[0].CustomUIFog = fog;
        PressLockedWorld();
        var shown = Run("show BaseUI/MapTutorial");
        Assert.Contains("UIFog(Clone)", shown);
        Assert.Contains("\"Your first travel is free!\"", shown);
        Assert.True(MapCutScene.isPlaying);
        // Taking the free travel ends the tutorial and hides its fog. After a restart the same
        // press starts no tutorial.
        Run("click BaseUI/win_UseVouchers/FreeTravel", "wait 0.5");
        Assert.False(MapCutScene.isPlaying);
        Assert.False(fog.activeSelf);

        Restart();
        PressLockedWorld();
        Assert.False(MapCutScene.isPlaying);
    }

    [Fact]
    public void ClosingTheLevelPopupEndsItsBoosterTutorialWithItsLaterSteps()
    {
        // Start marked both popup tutorials as seen; this test needs them unseen.
        Profile.SetMapTutShows(MapCutScene.MapTutorialType.Tut_LevSelPopUp_FreezeTime, 0);
        Profile.SetMapTutShows(MapCutScene.MapTutorialType.Tut_LevSelPopUp_Play, 0);
        OpenMap(2);
        // Closing the popup ends its tutorial. Reopening it and pressing Play shows none of the
        // later steps' fog or hint.
        Run("tap 300 0", "wait 1", "click BaseUI/LevelSelectedPopup/Close", "wait 1");
        Assert.False(MapCutScene.isPlaying);
        var shown = Run("tap 300 0", "wait 1", "click BaseUI/LevelSelectedPopup/Play", "wait 2", "show BaseUI/MapTutorial");
        Assert.DoesNotContain("UIFog", shown);
        Assert.DoesNotContain("PlayHint", shown);
    }

    [Fact]
    public void MapTutorialStepsWaitForContinueThenForTheTapOnTheMapObject()
    {
        Run("wait 1.5", "click BaseUI/MainMenu/Play", "wait 0.3");
        MapCutScene.main.PlayScenario(new List<MapCutScene.MapTutorialType> { MapCutScene.MapTutorialType.Tut_SelectSecondMap, MapCutScene.MapTutorialType.Tut_FirstLevel });
        // The first step waits for Continue and hides LevelListUI while it plays.
        Assert.Contains("Continue (button)", Run("wait 0.3", "show BaseUI/MapTutorial"));
        Assert.StartsWith("not active", Run("wait 0.3", "show BaseUI/LevelList/LevelListUI"));
        // The second step fogs the map around its target.
        var fog = Run("click BaseUI/MapTutorial/Continue", "wait 1.5", "show Map/FogMask");
        Assert.Contains("FogQuad(Clone)", fog);
        // A tap at x 150 leaves the tutorial playing. The tap at x 0, level 1's button, ends it
        // and opens the level popup.
        Run("tap 150 0", "wait 0.3");
        Assert.True(MapCutScene.isPlaying);
        Run("tap 0 0", "wait 1");
        Assert.False(MapCutScene.isPlaying);
        Assert.Equal("LevelSelectedPopup", UIAssistant.main.GetCurrentPage());
    }
}
