/*
 * Checks the infrastructure under the game: the object pool, pausing of MEC coroutines and slot
 * behaviours, the loading screen's tips, log forwarding to the debug panel and startup from a
 * command file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MEC;
using UnityEngine;
using Xunit;

public class InfraTests : Play
{
    [Fact]
    public void PoolHandsOutByNameAndTakesBack()
    {
        PoolManager.main.CreatePools(PoolManager.PoolType.Game);
        var first = PoolManager.main.GetObject("Sparkle", new Vector3(3f, 4f, 0f), Quaternion.identity);
        Assert.True(first.activeInHierarchy);
        Assert.Equal(new Vector3(3f, 4f, 0f), first.transform.position);
        // Objects come out active at the given place and an unknown name gives null; a returned
        // object is handed out again and live ones are distinct, and all three are inactive by 1.2
        // seconds.
        Assert.Null(PoolManager.main.GetObject("Unknown"));

        first.GetComponent<PoolObject>().ReturnToPool();
        Assert.Same(first, PoolManager.main.GetObject("Sparkle"));

        var second = PoolManager.main.GetObject("Sparkle");
        var third = PoolManager.main.GetObject("Sparkle");
        Assert.NotSame(second, third);
        Run("wait 1.2");
        Assert.False(first.activeSelf || second.activeSelf || third.activeSelf);
    }

    [Fact]
    public void PauseStopsCoroutinesAndThePauseController()
    {
        int frames = 0;
        Timing.RunCoroutine(Count(() => frames++));
        var folder = new GameObject("Slots");
        var slotBehaviour = folder.AddComponent<ObjectActiveValue>();
        Slot.folder = folder.transform;
        // An ObjectActiveValue on a new Slots folder is registered so the pause controller can
        // switch it.
        GamePauseController.main.AddSlots();

        GamePauseController.main.Pause();
        Run("wait 0.5");
        // While paused the frame counter freezes and the behaviour is disabled; both resume
        // afterwards.
        int paused = frames;
        Run("wait 0.5");
        Assert.Equal(paused, frames);
        Assert.False(slotBehaviour.enabled);

        GamePauseController.main.Resume();
        Run("wait 0.5");
        Assert.True(frames > paused);
        Assert.True(slotBehaviour.enabled);
    }

    /// <summary>
    /// Calls tick once per frame forever, so the count shows whether MEC is running coroutines.
    /// </summary>
    static IEnumerator<float> Count(System.Action tick)
    {
        while (true)
        {
            tick();
            yield return Timing.WaitForOneFrame;
        }
    }

    [Fact]
    public void LoadingScreenShowsOneOfItsTips()
    {
        var screen = Object.FindObjectsOfType<LoadingScreen>(true).Single();
        Run("wait 1.2");
        // The tip list has a blank entry between two names; exactly one real tip shows and the
        // default hides, and reactivating the screen resets it to the default.
        screen.TutorialName = "TipField, ,TipBoosters";
        screen.gameObject.SetActive(true);
        var shown = Run("show BaseUI/LoadingScreen/Tutorials");
        Assert.True(shown.Contains("TipField") ^ shown.Contains("TipBoosters"));
        Assert.DoesNotContain("Default", Run("show BaseUI/LoadingScreen"));

        screen.gameObject.SetActive(false);
        screen.gameObject.SetActive(true);
        var reset = Run("show BaseUI/LoadingScreen");
        Assert.Contains("Default", reset);
        Assert.DoesNotContain("Tip", reset);
    }

    [Fact]
    public void LevelStartShowsItsTipUntilTheFieldAppears()
    {
        Run("wait 1.5", "click BaseUI/MainMenu/Play", "wait 0.3", "tap 0 0", "wait 0.3", "click BaseUI/LevelSelectedPopup/Play");
        Assert.Contains("TipField", Run("show BaseUI/LoadingScreen"));
        Assert.False(FieldAssistant.main.FieldAppeared);
        // The level's tip shows until the field appears, about half a second in.
        Assert.StartsWith("not active", Run("wait 0.5", "show BaseUI/LoadingScreen"));
        Assert.True(FieldAssistant.main.FieldAppeared);
    }

    [Fact]
    public void LogLinesReachTheDebugPanel()
    {
        Debug.Log("first line");
        Debug.LogWarning("second line");
        Assert.Contains("Output \"first line\\nsecond line\"", Run("wait 0.1", "show BaseUI/DebugPanel"));
    }

    [Fact]
    public void StartTakesASeedThatIsNoNumberAsNone()
    {
        var commands = Path.Combine(DataPath, "commands.txt");
        Directory.CreateDirectory(DataPath);
        // The command file only quits; an empty and a non-numeric GAME_SEED must both start and
        // stop normally, and the variable is cleared even if Main throws.
        File.WriteAllText(commands, "quit");
        try
        {
            foreach (var seed in new[] { "", "abc" })
            {
                System.Environment.SetEnvironmentVariable("GAME_SEED", seed);
                Program.Main(new[] { commands });
            }
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("GAME_SEED", null);
        }
        Assert.NotNull(LevelMap.main);
    }
}
