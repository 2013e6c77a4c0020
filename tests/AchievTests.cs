/*
 * Drives the game through its achievement and collection screens with scripted taps, clicks and
 * waits. Each test checks the achievement records in AchievAssistant, the profile, and the text
 * that a show command prints for a panel. Three helpers bypass the screens: one looks up an
 * achievement by id, one reports repeated events of one kind, and one claims the tier that an
 * achievement's own requirement names, as its Take button would. Several tests check the same
 * seeds, claimed tiers and unlocked cards again after Restart. NeedTakeCup reads as the tier
 * waiting to be claimed: 0 when none is, -1 once the last has been claimed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AchievTests : Play
{
    /// <summary>
    /// The ids join global type, achievement type, type parameter and map with underscores, as the
    /// calls in these tests pair them. Local_DestroySlotContent_Stone_ is a Local stone count with
    /// no map; WorldSecondary_SecBuildAllBuildings__1 has no parameter and map 1.
    /// </summary>
    static AchievBase Achiev(string id)
    {
        return AchievAssistant.main.achievementDict[id];
    }

    static void Feed(achievTypes type, int count)
    {
        // Sends count separate reports of one each, with an empty parameter and map, so they land
        // on the Local achievement of that type with no parameter or map; a count of 0 sends
        // nothing.
        for (int i = 0; i < count; i++)
            AchievAssistant.main.ChangeAchievState(achievGlobalTypes.Local, type, "", "", 1);
    }

    static void Claim(AchievBase achiev)
    {
        // Claims with the achievement's own global type, type, parameter and map, so it takes the
        // tier its Take button would take. A tier that is already claimed or not yet reached adds
        // no seeds, as the second test checks.
        var r = achiev.requirement;
        AchievAssistant.main.TakeReward(r.globalType, r.type, r.typeParam, r.map, AchievAssistant.main.gameObject, 0);
    }

    [Fact]
    public void BlocksMinesLevelsResourcesAndTheSlotMachineCountTowardTheirThreeTiers()
    {
        Profile["seed"] = 300;
        OpenMap(2);
        var mine = (MineBuilding)LevelMap.main.mapBuildings.Find(x => x.name == "Mine");
        Run("tap 150 200", "wait 1", "click BaseUI/SelectMine/Mana", "wait 0.5");
        // Moving the mine's last update 25 minutes back gives it output to collect, so the second
        // tap harvests and reaches the harvest achievement's first tier.
        mine.LastUpdateTime = DateTime.Now.AddMinutes(-25);
        Run("tap 150 200", "wait 4");
        var harvest = Achiev("Local_GetMineResources__");
        Assert.Equal(1, harvest.NeedTakeCup);
        Assert.Equal("1 / 1", harvest.GetCupCompletionText());

        // Mana came from the mine; wood and gems from elsewhere: the least of the three counts.
        var resources = Achiev("Local_CollectResources__");
        Assert.Equal(0, resources.NeedTakeCup);
        Profile["wood"] += 12;
        Profile["gem"] += 10;
        Run("wait 1");
        Assert.Equal(1, resources.NeedTakeCup);

        var levels = Achiev("Local_PassDiffLevels__");
        Assert.Equal(0, levels.NeedTakeCup);
        // Setting one level's stage straight in the profile, then waiting a second, takes this
        // achievement from no tier to its first.
        Profile.levels[Level.GenerateLevelID(1, 0, 3)].Stage = 1;
        Run("wait 1");
        Assert.Equal(1, levels.NeedTakeCup);

        // The slot machine's plays go through all three tiers (1, 1 + 2 and 1 + 2 + 3 plays),
        // claimed on the list page.
        UIAssistant.main.ShowPage("Achievements");
        var bandit = Achiev("Local_UseBandit__");
        Assert.Equal(new[] { 1, 2, 3 }, bandit.requirement.aimArray);
        // Trace: 1 play reaches tier 1. After its claim, a second play reaches nothing (0), and
        // the third reaches tier 2. Five more make 8, past the 6 that tier 3 needs, and the text
        // shows 3 / 3, capped at that tier's aim rather than 5 / 3.
        Feed(achievTypes.UseBandit, 1);
        Assert.Equal(1, bandit.NeedTakeCup);
        Claim(bandit);
        Feed(achievTypes.UseBandit, 1);
        Assert.Equal(0, bandit.NeedTakeCup);
        Feed(achievTypes.UseBandit, 1);
        Assert.Equal(2, bandit.NeedTakeCup);
        Claim(bandit);
        Feed(achievTypes.UseBandit, 5);
        Assert.Equal(3, bandit.NeedTakeCup);
        Assert.Equal("3 / 3", bandit.GetCupCompletionText());
        Claim(bandit);
        Assert.Equal(-1, bandit.NeedTakeCup);

        // The stone of level 6 (world 2) broken by a line beside it; the progress above was kept.
        Restart();
        StartSecondWorldLevel(6, 150);
        var stone = Achiev("Local_DestroySlotContent_Stone_");
        Assert.Equal("0 / 1", stone.GetCupCompletionText());
        Paint();
        At(6, 2).id = 1;
        Run(Drag(7, 3, 7, 2), "wait 2");
        Assert.Null(Slot.GetSlot(new int2(7, 1)).block);
        Assert.Equal(1, stone.NeedTakeCup);
        Assert.Equal(3, stone.requirement.aimArray.Length);
        Assert.Equal(1, Achiev("Local_GetMineResources__").NeedTakeCup);
        Assert.Equal(1, Achiev("Local_CollectResources__").NeedTakeCup);
        Assert.Equal(-1, Achiev("Local_UseBandit__").NeedTakeCup);
    }

    [Fact]
    public void ClaimingATierCreditsItsSeedsOnceSavesThemAndFliesThemToTheCounter()
    {
        // One play reaches the slot machine achievement's first tier, worth 10 seeds, before the
        // page is opened from the main menu.
        Feed(achievTypes.UseBandit, 1);
        Run("wait 1.5", "click BaseUI/MainMenu/Achievements", "wait 0.5");
        // The claimable cell comes first.
        var cell = Run("show BaseUI/Achievements/List/AchievCell(Clone)");
        Assert.Contains("Title \"Lucky hand\"", cell);
        Assert.Contains("Reward \"10\"", cell);
        Run("click BaseUI/Achievements/List/AchievCell(Clone)/Take", "wait 0.1");
        // The profile holds the 10 seeds as soon as Take is clicked, while the icons are still
        // flying toward the counter.
        Assert.Equal(10, Profile["seed"]);
        Assert.True(IconFlyer.FlyerCount > 0);
        // Close is off while the seeds fly. It comes back once the last flyer is gone, after about
        // four seconds, when the page's own counter shows 10.
        Assert.Contains("Close (button off)", Run("show BaseUI/Achievements"));
        Run("wait 4");
        Assert.Equal(0, IconFlyer.FlyerCount);
        Assert.Contains("Close (button)", Run("show BaseUI/Achievements"));
        Assert.Contains("Count \"10\"", Run("show BaseUI/Achievements/Seeds"));

        // Claiming the same tier again, by call and by the Take button, must add nothing, because
        // tier 2 is not reached with one play.
        Claim(Achiev("Local_UseBandit__"));
        Run("click BaseUI/Achievements/List/AchievCell(Clone)/Take", "wait 4");
        Assert.Equal(10, Profile["seed"]);
        // The seeds and the claimed tier must outlast Restart, so the claim has to have been
        // saved.
        Restart();
        Assert.Equal(10, Profile["seed"]);
        var bandit = Achiev("Local_UseBandit__");
        // One flag per tier: only the first is marked as taken, and with tier 2 unreached nothing
        // is waiting.
        Assert.Equal(new[] { true, false, false }, bandit.isRewardToken);
        Assert.Equal(0, bandit.NeedTakeCup);
        Claim(bandit);
        Assert.Equal(10, Profile["seed"]);
    }

    [Fact]
    public void PagesShowTiersProgressAndRewardsRestoreTheLastTabClearItsBadgeAndOpenTheCurrentWorld()
    {
        // One stone reported, with no count, fills the stone achievement's first tier and raises
        // the dot on the main menu's Achievements button.
        AchievAssistant.main.ChangeAchievState(achievGlobalTypes.Local, achievTypes.DestroySlotContent, "Stone");
        Run("wait 1.5");
        Assert.Contains("Dot", Run("show BaseUI/MainMenu/Achievements"));
        Run("click BaseUI/MainMenu/Achievements", "wait 0.5");
        var stone = Flat(Run("show BaseUI/Achievements/List/AchievCell(Clone)"));
        Assert.Contains("Cup1 [cup1]", stone);
        Assert.Contains("Title \"Stonebreaker\"|Description \"Break 1 stones\"", stone);
        Assert.Contains("Reward \"10\"", stone);
        Assert.Contains("StemText \"1 / 1\"", stone);
        // Opening the page marks the jumping cup as shown and clears the menu button's dot.
        Assert.True(AchievAssistant.main.jumpingCupShowed);
        Assert.DoesNotContain("Dot", Run("show BaseUI/MainMenu/Achievements"));
        Run("click BaseUI/Achievements/Close", "wait 0.5");

        // The world's gate bought: its map achievement reaches its tier.
        Profile["seed"] = 150;
        OpenMap(4, 3);
        Run("tap 450 200", "wait 1", "click BaseUI/BuyBuilding/BuyBuildings/Buy", "wait 5");
        // The gate's purchase leaves the input off (its OpenLevels map event never ends): a new start.
        Restart();
        OpenMap(4, 3);
        // Last shown from the second world's card; the map's button opens the current world's.
        AchievAssistant.main.CreateAndCheckAchievsForWorldById(2);
        Run("click BaseUI/LevelList/LevelListUI/WorldAchievements", "wait 0.5");
        Assert.Equal("WorldPrimaryAchievements", UIAssistant.main.GetCurrentPage());
        Assert.Equal(1, AchievAssistant.main.worldToShow);
        var page = Flat(Run("show BaseUI/WorldPrimaryAchievements"));
        // Every level of world 1 passed with a star: the world's own achievement is claimable.
        Assert.Contains("Cup3 [cup3]|Title \"Master of the world\"|Description \"Pass every level of the world with 1 stars\"", page);
        Assert.Contains("Reward \"50\"", page);
        Assert.Contains("StemText \"4 / 4\"", page);
        // The map achievement's cell shows an opened chest at 1 / 1 toward buying the gates, and
        // the Map tab carries a dot until it is opened.
        Assert.Contains("Opened [chest_open]|RewardIcon [seed]|Stem|StemText \"Buy the world's gates  1 / 1\"", page);
        Assert.Contains("Map (off)|Label \"Map\"|Badge|Dot", page);

        Run("click BaseUI/WorldPrimaryAchievements/Tabs/Map", "wait 0.5");
        Assert.Contains("Map (on)|Label \"Map\"|Badge|CommonPage", Flat(Run("show BaseUI/WorldPrimaryAchievements")));
        // The map tab slides in and the first slides out.
        Assert.StartsWith("MapPage {Direction=2}", Run("show BaseUI/WorldPrimaryAchievements/MapPage"));
        Assert.StartsWith("CommonPage {Direction=-1}", Run("show BaseUI/WorldPrimaryAchievements/CommonPage"));
        Assert.Equal(-1, (int)Profile.WorldNotificationCounters[NotificationCounterNames.AchievementsMap]);
        // Tapping the map cell claims its tier; the four seconds let the seeds fly to the map
        // bar's counter, which then reads 60.
        Run("click BaseUI/WorldPrimaryAchievements/MapPage/Grid/AchievMapCell(Clone)", "wait 4");
        Assert.Equal(60, Profile["seed"]);
        // One counter, the map bar's, where the seeds flew.
        Assert.DoesNotContain("Seeds", Run("show BaseUI/WorldPrimaryAchievements"));
        Assert.Contains("Count \"60\"", Run("show BaseUI/LevelList/LevelListUI/Seeds"));
        Run("click BaseUI/WorldPrimaryAchievements/Close", "wait 0.5");
        Run("click BaseUI/LevelList/LevelListUI/WorldAchievements", "wait 0.5");
        // Closed and reopened, the page comes back on the Map tab it last showed, and the claimed
        // chest shows closed at 0 / 1 toward the next tier.
        page = Flat(Run("show BaseUI/WorldPrimaryAchievements"));
        Assert.Contains("Map (on)", page);
        Assert.Contains("Closed [chest_closed]|RewardIcon [seed]|Stem|StemText \"Buy the world's gates  0 / 1\"", page);
    }

    [Fact]
    public void AMapCellTapClaimsOneTierWhenTheNextIsReachedToo()
    {
        OpenMap(1);
        // The world's gates bought three times over: every tier reached.
        for (int i = 0; i < 3; i++)
            AchievAssistant.main.ChangeAchievState(achievGlobalTypes.WorldSecondary, achievTypes.SecBuildAllBuildings, "", "1");
        string cell = "click BaseUI/WorldPrimaryAchievements/MapPage/Grid/AchievMapCell(Clone)";
        // Trace: NeedTakeCup starts at 1. The first tap claims tier 1 and the second claims tier
        // 2, leaving 3, so each tap takes only one tier; the four-second waits let each flight
        // end.
        Run("click BaseUI/LevelList/LevelListUI/WorldAchievements", "wait 0.5", "click BaseUI/WorldPrimaryAchievements/Tabs/Map", "wait 0.5", cell, "wait 4", cell, "wait 4");
        Assert.Equal(3, Achiev("WorldSecondary_SecBuildAllBuildings__1").NeedTakeCup);
    }

    [Fact]
    public void CollectionCardsFollowTheirBuildingsUnlockOnceAndOpenTheirItemOrCloud()
    {
        Profile["seed"] = 150;
        OpenMap(4, 3);
        Run("click BaseUI/LevelList/LevelListUI/Collections", "wait 0.5");
        var characters = Run("show BaseUI/Collections/CharactersPage/Grid");
        // Counts the printed lines that start with the card's clone name: five character cards,
        // each with its own Locked line.
        Assert.Equal(5, characters.Split('\n').Count(x => x.Trim().StartsWith("CollectionCard(Clone)")));
        Assert.Contains("Title \"The hermit\"", characters);
        Assert.Equal(5, characters.Split('\n').Count(x => x.Trim().StartsWith("Locked")));
        Run("click BaseUI/Collections/Tabs/Obstacles", "wait 0.5");
        Assert.Contains("Title \"Boulder\"", Run("show BaseUI/Collections/ObstaclesPage"));
        Run("click BaseUI/Collections/Tabs/Buildings", "wait 0.5");
        var bridge = Flat(Run("show BaseUI/Collections/BuildingsPage/Grid/CollectionCard(Clone)"));
        Assert.Contains("Title \"Bridge\"|Picture|BridgePicture(Clone)|Image [picture_bridge]|Locked (button)", bridge);
        Assert.Contains("Title \"Well\"", Run("show BaseUI/Collections/BuildingsPage/Grid/CollectionCard(Clone)#2"));
        var card = UIAssistant.main.GetCPanelByName("Collections").GetComponentsInChildren<CollectionOnPageItem>()[0];
        // The 200 by 100 picture fits its 100 by 100 frame.
        Assert.Equal(0.5f, card.imageContainer.GetChild(0).localScale.x, 3);

        // A locked card shows its cloud.
        Run("click BaseUI/Collections/BuildingsPage/Grid/CollectionCard(Clone)/Locked", "wait 0.3");
        // A tap on the lock plays LockedClick and shows the card's cloud instead of opening the
        // item.
        Assert.Contains("LockedClick", card.GetComponent<Animation>().played);
        Assert.Contains("Finish its story to add it to the album.", Run("show BaseUI/DialogClouds"));
        Run("wait 5", "click BaseUI/Collections/Tabs/Characters", "click BaseUI/Collections/Close", "wait 0.5");
        // Opened again: each card once.
        characters = Run("click BaseUI/LevelList/LevelListUI/Collections", "wait 0.5", "show BaseUI/Collections/CharactersPage/Grid", "click BaseUI/Collections/Close", "wait 0.5");
        Assert.Equal(5, characters.Split('\n').Count(x => x.Trim().StartsWith("CollectionCard(Clone)")));

        // The bridge bought: its card unlocks once, and its tab's badge rises.
        Run("tap 450 200", "wait 1", "click BaseUI/BuyBuilding/BuyBuildings/Buy", "wait 5");
        Assert.Equal(1, (int)Profile.WorldNotificationCounters[NotificationCounterNames.CollectionsBuildingsPanel]);
        // The gate's purchase leaves the input off (its OpenLevels map event never ends): a new start.
        Restart();
        OpenMap(4, 3);
        Run("click BaseUI/LevelList/LevelListUI/Collections", "wait 0.5");
        Assert.Contains("Buildings (button)|Label \"Buildings\"|Badge|Dot", Flat(Run("show BaseUI/Collections/Tabs")));
        Run("click BaseUI/Collections/Tabs/Buildings", "wait 0.5");
        Assert.DoesNotContain("Dot", Run("show BaseUI/Collections/Tabs/Buildings"));
        card = UIAssistant.main.GetCPanelByName("Collections").GetComponentsInChildren<CollectionOnPageItem>()[0];
        // Right after the tab opens, the card still shows its lock. The two-second wait plays
        // Unlocking once and removes the lock, and the profile keeps the Unlocked state.
        Assert.Contains("Locked (button)", Run("show BaseUI/Collections/BuildingsPage/Grid/CollectionCard(Clone)"));
        Run("wait 2");
        Assert.Contains("Unlocking", card.GetComponent<Animation>().played);
        Assert.DoesNotContain("Locked", Run("show BaseUI/Collections/BuildingsPage/Grid/CollectionCard(Clone)"));
        Assert.Equal(CollectionItemCardState.Unlocked, Profile.collections["Bridge"].State);

        Run("click BaseUI/Collections/BuildingsPage/Grid/CollectionCard(Clone)", "wait 0.5");
        Assert.Equal("win_CollectionItem", UIAssistant.main.GetCurrentPage());
        Assert.Contains("Title \"Bridge\"", Run("show BaseUI/win_CollectionItem"));

        // After another Restart, the saved Unlocked state keeps the card open without playing
        // Unlocking again: the card unlocks only once.
        Restart();
        Assert.Equal(CollectionItemCardState.Unlocked, Profile.collections["Bridge"].State);
        OpenMap(4, 3);
        Run("click BaseUI/LevelList/LevelListUI/Collections", "wait 0.5", "click BaseUI/Collections/Tabs/Buildings", "wait 0.5");
        card = UIAssistant.main.GetCPanelByName("Collections").GetComponentsInChildren<CollectionOnPageItem>()[0];
        Run("wait 2");
        Assert.DoesNotContain("Unlocking", card.GetComponent<Animation>().played);
        Assert.DoesNotContain("Locked", Run("show BaseUI/Collections/BuildingsPage/Grid/CollectionCard(Clone)"));
    }
}
