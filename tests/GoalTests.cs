/*
 * Checks how goals are shown and settled: the in-level goal panel, the level popup's preview, the
 * out-of-moves offer and the loss summary, and the win award pages with what their OK buttons
 * credit. Tests set goal counts, scores and stage numbers directly so that one line or none
 * decides the level. They then read flattened UI dumps, the local profile's counters and the map
 * event queue. The helper that wins level 3's second stage serves the quest reward test.
 */
using GameCoreLogic.Model.Board.Base;
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GoalTests : Play
{
    [Fact]
    public void GoalPanelShowsTheLevelsGoalsAndTicksAReachedOne()
    {
        StartLevel(2, 150);
        var panel = Flat(Run("show BaseUI/Field/Targets"));
        // Level 2 has only a 2000 score goal, so a score of 2100 ticks it.
        Assert.Contains("Score(Clone)|Goal|Target \"2000\"", panel);
        Assert.DoesNotContain("Color0", panel);
        SessionAssistant.main.score = 2100;
        Assert.Contains("Tick", Run("wait 0.1", "show BaseUI/Field/Targets"));

        Restart();
        StartLevel(1, 0);
        Paint();
        At(1, 0).id = 0;
        // With three left for colour 0, one line of it ticks that goal while colour 1 still shows
        // 10.
        SessionAssistant.main.countOfEachTargetCount[0] = 3;
        var goals = Flat(Run(Drag(2, 0, 2, 1), "wait 1", "show BaseUI/Field/Targets/Goals"));
        Assert.Contains("Color0|Tick", goals);
        Assert.Contains("Color1|Count \"10\"", goals);
    }

    [Fact]
    public void LevelPopupPreviewsTheGoalsColoursAndResources()
    {
        ProfileAssistant.main.local_profile.last_open_level = 3;
        // The popup for level 2 previews its score goal alone; level 3's shows colour 2's target
        // of 15, its purple chips and the wood and mana resources.
        Run("wait 1.5", "click BaseUI/MainMenu/Play", "wait 0.3", "tap 150 0", "wait 0.3");
        var preview = Flat(Run("show BaseUI/LevelSelectedPopup"));
        Assert.Contains("OnlyScore|Target \"2000\"", preview);
        Assert.DoesNotContain("Colors(Clone)", preview);
        Assert.DoesNotContain("Purple", preview);
        Run("click BaseUI/LevelSelectedPopup/Close", "wait 0.3", "tap 300 0", "wait 0.3");
        preview = Flat(Run("show BaseUI/LevelSelectedPopup"));
        Assert.Contains("Colors(Clone)|Color2|Count \"15\"", preview);
        Assert.Contains("Purple", preview);
        Assert.Contains("Items|Wood [wood]|Mana [mana]", preview);
    }

    [Fact]
    public void OutOfMovesOffersMoreMovesTakenPlayGoesOnRefusedTheLevelIsLost()
    {
        StartLevel(1, 0);
        // Zeroing the moves and calling GetMovementID leads to the out-of-moves page, which hides
        // the time offer on this move-limited level; taking more moves adds 5 and gives control
        // back.
        SessionAssistant.main.movesCount = 0;
        SessionAssistant.main.GetMovementID();
        Run("wait 0.5");
        Assert.Equal("NoMoreMoves", UIAssistant.main.GetCurrentPage());
        Assert.StartsWith("not active", Run("show BaseUI/NoMoreMoves/TimeOffer/AddTime"));
        Run("click BaseUI/NoMoreMoves/MovesOffer/AddMoves", "wait 2");
        Assert.Equal("Field", UIAssistant.main.GetCurrentPage());
        Assert.Equal(5, SessionAssistant.main.movesCount);
        Assert.True(SessionAssistant.main.interaction);

        SessionAssistant.main.movesCount = 0;
        SessionAssistant.main.GetMovementID();
        // Closing the offer loses the level and takes one life, leaving 4, and the summary shows
        // each goal missed; OK returns to the map with the board emptied.
        Run("wait 0.5", "click BaseUI/NoMoreMoves/Close", "wait 0.5");
        Assert.Equal("LevelLose", UIAssistant.main.GetCurrentPage());
        Assert.Equal(4, ProfileAssistant.main.local_profile["life"]);
        var summary = Flat(Run("show BaseUI/LevelLose"));
        Assert.Contains("Color0|Goal|Cross|Gained \"0\"|Slash \"/\"|Target \"10\"", summary);
        Assert.Contains("Score|Cross|Target \"0 / 1000\"", summary);
        Run("click BaseUI/LevelLose/OK", "wait 0.5");
        Assert.Equal("LevelList", UIAssistant.main.GetCurrentPage());
        Assert.Empty(Slot.all);

        // The level's popup and its second loss show its goals once.
        var popup = Run("tap 0 0", "wait 0.3", "show BaseUI/LevelSelectedPopup/Targets");
        Run("click BaseUI/LevelSelectedPopup/Play", "wait 1");
        SessionAssistant.main.movesCount = 0;
        SessionAssistant.main.GetMovementID();
        Run("wait 0.5", "click BaseUI/NoMoreMoves/Close", "wait 0.5");
        // Reopening the popup and losing again must list the colour goals once each, not once per
        // showing.
        Assert.Single(Flat(popup).Split('|'), x => x == "Colors(Clone)");
        Assert.Single(Flat(Run("show BaseUI/LevelLose")).Split('|'), x => x == "Colors(Clone)");
    }

    [Fact]
    public void WinShowsTheAwardAndOkCreditsItAndSendsTheRewardToItsBuilding()
    {
        StartLevel(2, 150);
        // A score of 2500 clears level 2's goal with no move; the ten coins reach the profile's
        // seed count only when OK is pressed, and a replay shows the goal once.
        SessionAssistant.main.score = 2500;
        Run("wait 2.5");
        Assert.Equal("WinAward", UIAssistant.main.GetCurrentPage());
        var award = Flat(Run("show BaseUI/WinAward"));
        Assert.Contains("Coins|Image [goldStage1]|Count \"10\"", award);
        Assert.Contains("Score \"2500\"", award);
        Assert.Contains("Best \"2600\"", award);
        Assert.Equal(0, ProfileAssistant.main.local_profile["seed"]);
        Run("click BaseUI/WinAward/OK", "wait 0.5");
        Assert.Equal(10, ProfileAssistant.main.local_profile["seed"]);
        Assert.Equal("LevelList", UIAssistant.main.GetCurrentPage());
        // Played again, the goal panel shows its goal once.
        Run("tap 150 0", "wait 0.3", "click BaseUI/LevelSelectedPopup/Play", "wait 1");
        Assert.Single(Flat(Run("show BaseUI/Field/Targets")).Split('|'), x => x == "Score(Clone)");
    }

    // Wins level 3's second stage with a line of colour 2, its last goal.
    void WinSecondStageOfLevel3()
    {
        // Stage set to 1 starts level 3 at its second stage; 2,1 drops into a colour 2 line with
        // 0,0 and 1,0, meeting the three still needed.
        ProfileAssistant.main.local_profile.levels[Level.GenerateLevelID(1, 0, 3)].Stage = 1;
        StartLevel(3, 300);
        Paint();
        At(0, 0).id = 2; At(1, 0).id = 2; At(2, 0).id = 3; At(2, 1).id = 2;
        SessionAssistant.main.countOfEachTargetCount[2] = 3;
        Run(Drag(2, 0, 2, 1), "wait 2.5");
    }

    [Fact]
    public void AQuestRewardFliesToItsBuildingAndABoosterAwardIsCredited()
    {
        // With a booster reward set, the quest award comes first; its OK leads to the booster
        // page, whose OK credits 3 spoons and starts the flight to the building, followed by the
        // reward cloud.
        Level.all[Level.GenerateLevelID(1, 0, 3)].SetRewardBoosterPrefab("spoon", Sprite.Blank("spoon"), 1, 3);
        WinSecondStageOfLevel3();
        var award = Flat(Run("show BaseUI/WinAward"));
        Assert.Contains("QuestObject|QuestContainer|UI(Clone)|Icon [Bridge]", award);
        Assert.DoesNotContain("Coins", award);
        Run("click BaseUI/WinAward/OK", "wait 0.5");
        Assert.Equal("WinAwardBooster", UIAssistant.main.GetCurrentPage());
        Assert.Contains("Icon [spoon]|Text \"3\"", Flat(Run("show BaseUI/WinAwardBooster")));
        Run("click BaseUI/WinAwardBooster/OK", "wait 0.5");
        Assert.Equal(3, ProfileAssistant.main.local_profile["spoon"]);
        Assert.Equal(MapEventNames.LaunchAwardToBuilding, MapEventAssistant.main.current.name);
        Run("wait 2");
        Assert.Equal(MapEventNames.ShowRewardDialogCloud, MapEventAssistant.main.current.name);
        Assert.Contains("DialogCloud", Run("show BaseUI/DialogClouds"));
    }

    [Fact]
    public void TheAlchemistsBottleMultipliesTheSeedsByTheStage()
    {
        // The variable is set only across Restart so that startup sees it and later tests do not.
        Environment.SetEnvironmentVariable("GAME_ALCHEMIST", "1");
        Restart();
        Environment.SetEnvironmentVariable("GAME_ALCHEMIST", null);
        ProfileAssistant.main.local_profile.levels[Level.GenerateLevelID(1, 0, 1)].Stage = 1;
        StartLevel(1, 0);
        Paint();
        At(1, 0).id = 0;
        SessionAssistant.main.countOfEachTargetCount[0] = 3;
        SessionAssistant.main.countOfEachTargetCount[1] = 0;
        // Winning level 1's second stage shows the bottle page and credits 40 coins to seed once
        // OK is pressed.
        var page = Flat(Run(Drag(2, 0, 2, 1), "wait 2.5", "show BaseUI/WinAwardAlchemist"));
        Assert.Contains("Bottle0|Empty [bottle_empty]|Bottle2|Full [bottle_full]", page);
        Assert.Contains("Coins|Image|Count \"40\"", page);
        Run("click BaseUI/WinAwardAlchemist/OK", "wait 0.5");
        Assert.Equal(40, ProfileAssistant.main.local_profile["seed"]);
    }
}
