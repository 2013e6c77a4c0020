/*
 * Checks the in-level boosters and the start boosters chosen on the level popup. Each one must act
 * on the board, be counted down in the profile only when used, and refuse with a hint when it has
 * nothing to act on. Give unlocks boosters and sets two of each. Use and Tap build the script
 * commands that press a booster button and tap a board slot at its world position. Gone counts a
 * chip as used up once it is null or being destroyed, because destruction can still be running
 * when the check is made. Tests that need blocks or bombs start level 6 or 7 of the second world.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class BoosterTests : Play
{
    // Opens the boosters, two of each.
    void Give(params string[] ids)
    {
        foreach (var id in ids)
        {
            // Without activation the bar shows a lock, as it does for broom in the first test.
            Profile.inventoryItemsActivator.ActivateExistanceItem(id);
            Profile[id] = 2;
        }
    }

    static string Use(string id)
    {
        return "click BaseUI/Field/Boosters/" + id;
    }

    static string Tap(int x, int y)
    {
        // The tap goes to the slot's transform position, so it lands on that cell wherever the
        // board sits on screen.
        Vector3 p = Slot.GetSlot(new int2(x, y)).transform.position;
        return "tap " + p.x + " " + p.y;
    }

    static bool Gone(Chip chip)
    {
        // Chip is tested as a Unity object elsewhere, so a destroyed chip compares equal to null
        // here; destroying covers chips still on their way out.
        return chip == null || chip.destroying;
    }

    // Level 6, with its blocks.
    void StartBlockLevel()
    {
        StartSecondWorldLevel(6, 150);
    }

    [Fact]
    public void BarShowsLocksAndCountsOpensTheShopWhenNoneLeftAndGivesHints()
    {
        Give("spoon", "addLine");
        // Spoon is unlocked but set to zero, so pressing it opens its shop page instead of arming
        // it.
        Profile["spoon"] = 0;
        StartLevel(1, 0);
        var bar = Flat(Run("show BaseUI/Field/Boosters"));
        Assert.Contains("addLine (button)|Anchor|BoosterVisual(Clone)|Icon [booster_addLine]|Counter|Count|Number \"2\"", bar);
        Assert.Contains("broom (button)|Anchor|BoosterVisual(Clone)|bg_locked [booster_locked]|", bar);
        Run(Use("spoon"), "wait 0.3");
        Assert.Equal("win_spoon", UIAssistant.main.GetCurrentPage());
        Assert.Contains("Icon [booster_spoon]", Run("show BaseUI/win_spoon"));
        Run("click BaseUI/win_spoon/Close", "wait 0.3");
        string cloud = null;
        // The listener captures the dialog text when the long press fires, while the cloud is
        // still on screen.
        TextPlayer.Find("BaseUI/Field/Boosters/addLine").GetComponent<LongPressHandler>().onLongPressEv.AddListener(x => cloud = TextPlayer.Show("BaseUI/DialogClouds"));
        Run("press BaseUI/Field/Boosters/addLine 1");
        Assert.Contains("Text \"Press a chip and drag to make it a line bomb.\"", cloud);
        Assert.Contains("Text \"This booster opens later in the game.\"", Run(Use("broom"), "show BaseUI/DialogClouds"));
    }

    [Fact]
    public void SpoonBreaksTheTappedCellButCantBeAppliedToStone()
    {
        Give("spoon");
        StartBlockLevel();
        var chip = At(3, 3);
        // The tapped chip goes and one of the two spoons is spent. A later tap on the stone at 7,1
        // shows a refusal, spends nothing and leaves the block in place.
        Run(Use("spoon"), "wait 0.5", Tap(3, 3), "wait 1");
        Assert.True(Gone(chip));
        Assert.Equal(1, Profile["spoon"]);
        Assert.Contains("Text \"Spoon can't be applied to this cell.\"", Run("wait 2", Use("spoon"), "wait 0.5", Tap(7, 1), "wait 0.5", "show BaseUI/DialogClouds"));
        Assert.Equal(1, Profile["spoon"]);
        Assert.NotNull(Slot.GetSlot(new int2(7, 1)).block);
    }

    [Fact]
    public void HitPlasmaLaysBombsAwayFromItsNeighbour()
    {
        Give("spoon");
        StartSecondWorldLevel(7, 300);
        // A fixed random seed makes the result repeatable. Hitting the plasma at 5,5 leaves no
        // plasma and three horizontal line bombs in column 5.
        Random.InitState(2);
        Run(Use("spoon"), "wait 0.5", Tap(5, 5), "wait 1.5");
        Assert.DoesNotContain(Slot.all.Values, x => x.chip && x.chip.chipType == "Plasma");
        Assert.Equal(3, Slot.all.Values.Count(x => x.coord.x == 5 && x.chip && x.chip.chipType == "HLineBomb"));
    }

    [Fact]
    public void AddLineMakesALineBombAlongTheDrag()
    {
        Give("addLine");
        StartLevel(1, 0);
        Paint();
        Run(Use("addLine"), "wait 0.5", Drag(3, 3, 3, 4), "wait 1");
        // The vertical drag from 3,3 to 3,4 makes a vertical line bomb, and the horizontal drag
        // from 1,1 to 2,1 makes a horizontal one, using both charges.
        Assert.IsType<VLineBomb>(At(3, 3).logic);
        Run("wait 2", Use("addLine"), "wait 0.5", Drag(1, 1, 2, 1), "wait 1");
        Assert.IsType<HLineBomb>(At(1, 1).logic);
        Assert.Equal(0, Profile["addLine"]);
    }

    [Fact]
    public void BroomFireAndVolcanoCrushWhatTheyPickOrAreUseless()
    {
        Give("broom", "fire", "volcano");
        StartLevel(1, 0);
        // With no blocks on the board the broom refuses and keeps both charges.
        Assert.Contains("Text \"Can't be used now. There are no blocks.\"", Run(Use("broom"), "wait 0.5", Tap(3, 3), "wait 0.5", "show BaseUI/DialogClouds"));
        Assert.Equal(2, Profile["broom"]);
        // The chips are captured before the fire, so at least five of them must be gone
        // afterwards.
        var chips = Slot.all.Values.Select(x => x.chip).ToList();
        Run("wait 3", Use("fire"), "wait 0.5", Tap(3, 3), "wait 1");
        Assert.True(chips.Count(Gone) >= 5);
        Assert.Equal(1, Profile["fire"]);
        var tapped = At(2, 2);
        Run("wait 3", Use("volcano"), "wait 0.5", Tap(2, 2), "wait 1.5");
        Assert.True(Gone(tapped));
        Assert.Equal(1, Profile["volcano"]);

        // On the block level, a broom tap on 3,3 clears the blocks at 7,1 and 7,5 and spends one
        // charge.
        Restart();
        Give("broom");
        StartBlockLevel();
        Run(Use("broom"), "wait 0.5", Tap(3, 3), "wait 1.5");
        Assert.Null(Slot.GetSlot(new int2(7, 1)).block);
        Assert.Null(Slot.GetSlot(new int2(7, 5)).block);
        Assert.Equal(1, Profile["broom"]);
    }

    [Fact]
    public void DownLetsEachSugarCrushTheCellsBelowIt()
    {
        Give("down");
        StartLevel(2, 150);
        // These chips in column 1 are captured before the tap on 3,3, and all three must be gone
        // afterwards.
        var below = new[] { At(1, 3), At(1, 2), At(1, 1) };
        Run(Use("down"), "wait 0.5", Tap(3, 3), "wait 1.5");
        Assert.All(below, x => Assert.True(Gone(x)));
        Assert.Equal(1, Profile["down"]);
    }

    [Fact]
    public void NuclearBombDestroysTheTimeBombsAndIsUselessWithNone()
    {
        Give("nuclearBomb");
        StartSecondWorldLevel(7, 300);
        var bomb = At(3, 4);
        // The nuclear bomb acts without a tap and clears the time bomb at 3,4. A second use on the
        // cleared board refuses and spends nothing.
        Run(Use("nuclearBomb"), "wait 0.5");
        Assert.True(Gone(bomb));
        Assert.Equal(1, Profile["nuclearBomb"]);
        Assert.Contains("Text \"Can't be used now. There are no bombs.\"", Run("wait 3", Use("nuclearBomb"), "wait 0.5", "show BaseUI/DialogClouds"));
        Assert.Equal(1, Profile["nuclearBomb"]);
    }

    [Fact]
    public void FreezeTimeStopsTheClockForItsSecondsAndIsUselessWithNoClock()
    {
        Give("freezeTime");
        StartLevel(3, 300);
        Run(Use("freezeTime"), "wait 0.5");
        // The clock is read once the freeze has started. It has not moved two seconds later, and
        // after 58 more seconds it runs again.
        float left = SessionAssistant.main.timeLeft;
        Run("wait 2");
        Assert.Equal(left, SessionAssistant.main.timeLeft);
        Assert.Equal(1, Profile["freezeTime"]);
        Assert.DoesNotContain("Backlight", Run("show BaseUI/Field/Boosters/freezeTime"));
        Run("wait 58");
        Assert.True(SessionAssistant.main.timeLeft < left);

        Restart();
        Give("freezeTime");
        StartBlockLevel();
        // Level 6 has no clock, so the freeze refuses and keeps both charges.
        Assert.Contains("Text \"Can't be used now. There is no clock.\"", Run(Use("freezeTime"), "wait 0.5", "show BaseUI/DialogClouds"));
        Assert.Equal(2, Profile["freezeTime"]);
    }

    [Fact]
    public void StartNuclearBombDefusesTheTimeBombsOnTheirWay()
    {
        Give("nuclearBomb");
        Profile.last_open_level = 7;
        Profile.CurrentMap = 2;
        Profile.worlds[2].State = MapCardState.Unlocked;
        // The nuclear bomb is chosen on the level popup as a start booster. The time bomb at 3,4
        // is there at first and gone two seconds later.
        Run("wait 1.5", "click BaseUI/MainMenu/Play", "wait 0.3", "tap 300 0", "wait 0.3", "click BaseUI/LevelSelectedPopup/Boosters/nuclearBomb", "click BaseUI/LevelSelectedPopup/Play", "wait 1.2");
        var bomb = At(3, 4);
        Assert.Equal("TimeBomb", bomb.chipType);
        Run("wait 2");
        Assert.True(Gone(bomb));
        Assert.Equal(1, Profile["nuclearBomb"]);

        // Level 2 has no time bomb and no clock: nothing flies, and the launch still comes to its end.
        Restart();
        Give("nuclearBomb", "freezeTime");
        Profile.CurrentMap = 1;
        Profile.last_open_level = 2;
        Run("wait 1.5", "click BaseUI/MainMenu/Play", "wait 0.3", "tap 150 0", "wait 0.3", "click BaseUI/LevelSelectedPopup/Boosters/nuclearBomb",
            "click BaseUI/LevelSelectedPopup/Boosters/freezeTime", "click BaseUI/LevelSelectedPopup/Play", "wait 3");
        Assert.Equal(1, Profile["nuclearBomb"]);
        // Neither flag stays set after the launch, so the game is not left waiting.
        Assert.False(SessionAssistant.main.NeedDelayCutScene);
        Assert.False(SessionAssistant.main.CriticalOperation);
    }

    [Fact]
    public void ChosenStartBoostersAreSpentAndFlyOntoTheBoardWhileInputWaits()
    {
        foreach (var id in new[] { "lineBombs", "freezeTime" })
        {
            Profile.inventoryItemsActivator.ActivateExistanceItem(id);
            Profile[id] = 1;
        }
        Profile.last_open_level = 3;
        var popup = Flat(Run("wait 1.5", "click BaseUI/MainMenu/Play", "wait 0.3", "tap 300 0", "wait 0.3",
            "click BaseUI/LevelSelectedPopup/Boosters/lineBombs", "click BaseUI/LevelSelectedPopup/Boosters/freezeTime", "show BaseUI/LevelSelectedPopup/Boosters"));
        Assert.Contains("lineBombs (button)|Icon [booster_lineBombs]|Selected [booster_selected]", popup);
        Assert.Contains("freezeTime (button)|Icon [booster_freezeTime]|Selected [booster_selected]", popup);
        Run("click BaseUI/LevelSelectedPopup/Play", "wait 1.2");
        Paint();
        // Setting 1,0 and 2,1 to id 0 makes the drag from 2,1 to 2,0 a match. It is still refused
        // while the start boosters fly in, as the unmoved chip and the critical-operation flag
        // show.
        At(1, 0).id = 0;
        At(2, 1).id = 0;
        var chip = At(2, 1);
        Run(Drag(2, 1, 2, 0), "wait 0.2");
        Assert.Same(chip, At(2, 1));
        Assert.True(SessionAssistant.main.CriticalOperation);
        Run("wait 1.5");
        Assert.False(SessionAssistant.main.CriticalOperation);
        // Besides simple chips, the board holds two horizontal line bombs and one vertical one,
        // sorted for comparison. Both start boosters are spent, and time stays frozen.
        Assert.Equal(new[] { "HLineBomb", "HLineBomb", "VLineBomb" }, Slot.all.Values.Select(x => x.chip.chipType).Where(x => x != "SimpleChip").OrderBy(x => x));
        Assert.Equal(0, Profile["lineBombs"] + Profile["freezeTime"]);
        Assert.True(SessionAssistant.main.timeIsFreeze);
        float time = SessionAssistant.main.timeLeft;
        Run("wait 2");
        Assert.Equal(time, SessionAssistant.main.timeLeft);
    }

    [Fact]
    public void Level3sBoosterTutorialGivesAFreezeTimeAndItsWinAwardsAnother()
    {
        // Resetting both tutorials' show counts makes the level 3 popup play its tutorial, which
        // grants one freeze time.
        Profile.SetMapTutShows(MapCutScene.MapTutorialType.Tut_LevSelPopUp_FreezeTime, 0);
        Profile.SetMapTutShows(MapCutScene.MapTutorialType.Tut_LevSelPopUp_Play, 0);
        OpenMap(2);
        Run("tap 300 0", "wait 1");
        Assert.True(MapCutScene.isPlaying);
        Assert.Equal(1, Profile["freezeTime"]);
        Run("click BaseUI/LevelSelectedPopup/Boosters/freezeTime", "wait 0.5", "click BaseUI/LevelSelectedPopup/Play", "wait 3");
        Assert.False(MapCutScene.isPlaying);
        Paint();
        // The id 3 at 2,0 swapped with the id 2 at 2,1 lines up three id 2 chips along row 0. With
        // three of target 2 left, that swap wins.
        At(0, 0).id = 2; At(1, 0).id = 2; At(2, 0).id = 3; At(2, 1).id = 2;
        SessionAssistant.main.countOfEachTargetCount[2] = 3;
        Run(Drag(2, 0, 2, 1), "wait 2.5", "click BaseUI/WinAward/OK", "wait 0.5");
        Assert.Equal("WinAwardBooster", UIAssistant.main.GetCurrentPage());
        // The booster page after the win shows the freeze-time icon with the text 3.
        Assert.Contains("Icon [booster_freezeTime]|Text \"3\"", Flat(Run("show BaseUI/WinAwardBooster")));
    }
}
