/*
 * Drives the main menu shell through player commands, one fresh data folder per test, and checks
 * the greeting and its rotating dialog clouds, page navigation and the back key, settings and
 * sound kept across starts, the one-time story, queued help pages, the achievements badge,
 * orientation masks and profile saving. Each test sends command strings through Run, then reads
 * either the hierarchy printed by "show" or the game's statics directly. Restart starts the game
 * again on the same folder, so anything asserted after it must have been written out before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShellTests : Play
{
    /// <summary>
    /// Reads how many clips the audio source has recorded so far; callers compare a count taken
    /// before a click with one taken after, so only the sounds that click adds are measured.
    /// </summary>
    static int Sounds()
    {
        return AudioAssistant.main.GetComponent<AudioSource>().played.Count;
    }

    [Fact]
    public void MainMenuGreetsThenCyclesItsMessages()
    {
        // Just after start the loading screen is still under BaseUI; the first dialog line shows
        // only after 2.2 seconds of game time.
        Assert.Contains("LoadingScreen", Run("show BaseUI"));
        Assert.Contains("\"Welcome to the valley!\"", Run("wait 2.2", "show BaseUI/DialogClouds"));
        // By the time the greeting is up, the Play button's animator has run its Show state.
        Assert.Contains("Show", UIAssistant.main.GetCPanelByName("MainMenu").transform.Find("Play").GetComponent<Animator>().played);
        Assert.Contains("\"Tap Play to start your journey.\"", Run("wait 3", "show BaseUI/DialogClouds"));
        // A tap on the character this early gives no tickle line, while the same tap about six
        // seconds later does.
        Run("click BaseUI/MainMenu/Character");
        Assert.DoesNotContain("tickles", Run("wait 1.1", "show BaseUI/DialogClouds"));

        Run("wait 6");
        Run("click BaseUI/MainMenu/Character");
        Assert.Contains("\"Hey, that tickles!\"", Run("show BaseUI/DialogClouds"));
        // The 3.1 s wait lets the tickle line run out before the page round trip, so the next
        // cloud comes from the return to the menu.
        Run("wait 3.1");

        // Leaving for another page and coming back greets with the return line, not the first
        // welcome.
        UIAssistant.main.ShowPage("HelpMap", false, false);
        Run("wait 0.3");
        UIAssistant.main.ShowPreviousPage();
        Assert.Contains("\"Good to see you again!\"", Run("wait 1.1", "show BaseUI/DialogClouds"));
    }

    [Fact]
    public void PagesGoBackAndTheBackKeyPressesTheLastBackButton()
    {
        Run("wait 1.5", "click BaseUI/MainMenu/SettingsButton", "wait 0.3");
        Assert.Equal("Settings", UIAssistant.main.GetCurrentPage());
        // While uiAnimation is above zero the escape key is ignored and Settings stays current;
        // once it is back to zero the same key returns to MainMenu. The increment and decrement
        // must stay paired.
        CPanel.uiAnimation++;
        Run("key escape");
        Assert.Equal("Settings", UIAssistant.main.GetCurrentPage());
        CPanel.uiAnimation--;
        Run("key escape");
        Assert.Equal("MainMenu", UIAssistant.main.GetCurrentPage());
        // After the 0.3 s transition the settings panel is inactive, which show prints as a line
        // beginning "not active".
        Assert.StartsWith("not active", Run("wait 0.3", "show BaseUI/Settings"));
    }

    [Fact]
    public void SettingsAreKeptAcrossStarts()
    {
        // Both toggles are turned off in one run; the cursor check confirms SystemCursor took
        // effect before the restart reads both back.
        Run("wait 1.5", "click BaseUI/MainMenu/SettingsButton", "click BaseUI/Settings/Notifications", "click BaseUI/Settings/SystemCursor");
        Assert.False(Cursor.visible);
        Restart();
        var shown = Run("wait 1.5", "click BaseUI/MainMenu/SettingsButton", "show BaseUI/Settings");
        Assert.Contains("Notifications (off)", shown);
        Assert.Contains("SystemCursor (off)", shown);
    }

    [Fact]
    public void ButtonsSoundUnlessMuted()
    {
        Run("wait 1.5");
        int before = Sounds();
        Run("click BaseUI/MainMenu/SettingsButton");
        // A click plays the down sound and then the button sound, in that order.
        Assert.Equal(new[] { "UIButtonDown", "UIButton" }, AudioAssistant.main.GetComponent<AudioSource>().played.Skip(before));
        // Once Mute is clicked, its icon reads sound_off and the Close click that follows adds
        // nothing to the count.
        Assert.Contains("Icon [sound_off]", Run("click BaseUI/Settings/Mute", "show BaseUI/Settings/Mute"));
        int muted = Sounds();
        Run("click BaseUI/Settings/Close");
        Assert.Equal(muted, Sounds());
    }

    [Fact]
    public void MuteToggleShowsTheMuteOfTheLastStart()
    {
        Run("wait 1.5", "click BaseUI/MainMenu/SettingsButton", "click BaseUI/Settings/Mute");
        Restart();
        // Flat puts the toggle's line and its icon's line side by side, so this match needs the
        // icon to be the toggle's next line.
        Assert.Contains("Mute (on)|Icon [sound_off]", Flat(Run("wait 1.5", "click BaseUI/MainMenu/SettingsButton", "show BaseUI/Settings/Mute")));
        // A single click on the restored toggle unmutes the audio, so the toggle and the audio
        // state agree after the restart.
        Run("click BaseUI/Settings/Mute");
        Assert.False(AudioAssistant.main.mute);
    }

    [Fact]
    public void VolumeSliderSetsTheSoundAndShowsItAfterARestart()
    {
        // The slider starts at 1. Moving it to 0.25 sets the audio source's volume at once, and
        // the same value is shown and applied after a restart.
        Assert.Contains("Volume slider=1", Run("wait 1.5", "click BaseUI/MainMenu/SettingsButton", "show BaseUI/Settings"));
        Run("slide BaseUI/Settings/Volume 0.25");
        Assert.Equal(0.25f, AudioAssistant.main.GetComponent<AudioSource>().volume);
        Restart();
        Assert.Contains("Volume slider=0.25", Run("wait 1.5", "click BaseUI/MainMenu/SettingsButton", "show BaseUI/Settings"));
        Assert.Equal(0.25f, AudioAssistant.main.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void StoryRunsOnceAndTheCharacterSpeaks()
    {
        // The story's two lines come at 1.5 s and 4.5 s, then the character's button text at 7.5
        // s. After a restart the story does not play again.
        Assert.Contains("\"Long ago the valley bloomed.\"", Run("wait 1.5", "show BaseUI/DialogClouds"));
        Assert.Contains("\"Help us bring it back.\"", Run("wait 3", "show BaseUI/DialogClouds"));
        Assert.Contains("Text \"Let's go!\"", Run("wait 3", "show BaseUI/MainMenu/Character"));
        Restart();
        Assert.DoesNotContain("Long ago", Run("wait 1.5", "show BaseUI/DialogClouds"));
    }

    [Fact]
    public void HelpPagesQueueUntilDone()
    {
        // The first press shows HelpMap, and closing it brings HelpBoosters next.
        Run("wait 1.5", "click BaseUI/MainMenu/HelpButton", "wait 0.3");
        Assert.Equal("HelpMap", UIAssistant.main.GetCurrentPage());
        Run("click BaseUI/HelpMap/Close", "wait 0.3");
        Assert.Equal("HelpBoosters", UIAssistant.main.GetCurrentPage());
        // A second press while a page shows queues it once: one close ends it.
        Run("click BaseUI/MainMenu/HelpButton", "wait 0.3", "click BaseUI/HelpBoosters/Close", "wait 0.3");
        Assert.Equal("MainMenu", UIAssistant.main.GetCurrentPage());
        // Once HelpMap has been closed, a new press starts at HelpBoosters.
        Run("click BaseUI/MainMenu/HelpButton", "wait 0.3");
        Assert.Equal("HelpBoosters", UIAssistant.main.GetCurrentPage());
        // DontShowAgain is saved: after the restart a press on Help leaves MainMenu current.
        Run("click BaseUI/HelpBoosters/DontShowAgain", "click BaseUI/HelpBoosters/Close", "wait 0.3");
        Restart();
        Run("wait 1.5", "click BaseUI/MainMenu/HelpButton", "wait 0.3");
        Assert.Equal("MainMenu", UIAssistant.main.GetCurrentPage());
    }

    [Fact]
    public void AchievementsBadgeStaysAcrossStartsUntilTheCupIsSeen()
    {
        Assert.DoesNotContain("Dot", Run("wait 1.5", "show BaseUI/MainMenu/Achievements"));
        // Changing an achievement's state directly, outside any level, is enough to raise the
        // badge after a restart.
        AchievAssistant.main.ChangeAchievState(achievGlobalTypes.Local, achievTypes.DestroySlotContent, "Stone");
        Restart();
        Assert.Contains("Dot", Run("wait 1.5", "show BaseUI/MainMenu/Achievements"));
        // Opening the cup page and closing it clears the badge, and that is saved too, as the
        // second restart shows.
        Run("click BaseUI/MainMenu/Achievements", "wait 0.5", "click BaseUI/Achievements/Close", "wait 0.5");
        Restart();
        Assert.DoesNotContain("Dot", Run("wait 1.5", "show BaseUI/MainMenu/Achievements"));
    }

    [Fact]
    public void ScreenSizeSwitchesOrientationMasks()
    {
        // A wider-than-tall screen gives the landscape logo and moves the character to x 500.
        Run("wait 1.5", "screen 1920 1080");
        Assert.Contains("Logo [logo_landscape]", Run("show BaseUI/MainMenu/LandscapeLogo"));
        // The Replace removes the parent's own name, so only a Logo child left in the printout
        // would match.
        Assert.DoesNotContain("Logo", Run("show BaseUI/MainMenu/PortraitLogo").Replace("PortraitLogo", ""));
        Assert.Equal(new Vector3(500f, 0f, 0f), GameObject.Find("Character").transform.localPosition);
        Run("screen 1080 1920");
        Assert.Contains("Logo [logo_portrait]", Run("show BaseUI/MainMenu/PortraitLogo"));
    }

    [Fact]
    public void ProfileItemsAreSavedAndLoaded()
    {
        // The life count is set through the indexer and saved explicitly. After the restart it
        // reads 3, while gem, never set, reads 0.
        ProfileAssistant.main.local_profile["life"] = 3;
        ProfileAssistant.main.SaveUserInventory();
        Restart();
        Assert.Equal(3, ProfileAssistant.main.RealLocalProfile["life"]);
        Assert.Equal(0, ProfileAssistant.main.local_profile["gem"]);
    }
}
