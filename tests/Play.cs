using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as the host does, on a data folder of the test's own, and drives it with player commands.</summary>
public abstract class Play
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        Start();
    }

    // The game's statics outlive the scene they were set in; a new process would start them afresh.
    static void Start()
    {
        Level.all.Clear();
        UnityEngine.Random.InitState(1);
        Scenes.Start();
        CPanel.uiAnimation = 0;
        MapCutScene.isPlaying = false;
        ZXInteraction.SetGlobalInteraction(true);
        IconFlyer.FlyerCount = 0;
        // A save that has seen the map objects' tutorials; the tests of a tutorial clear its own.
        foreach (var type in MapObjectTutorials)
            ProfileAssistant.main.local_profile.SetMapTutShows(type, 1);
    }

    protected static readonly MapCutScene.MapTutorialType[] MapObjectTutorials =
    {
        MapCutScene.MapTutorialType.Tut_BonusClick2Get, MapCutScene.MapTutorialType.Tut_MineCollectWorkers, MapCutScene.MapTutorialType.Tut_MineClick2Build,
        MapCutScene.MapTutorialType.Tut_BuildingClick2Buy, MapCutScene.MapTutorialType.Tut_LevSelPopUp_FreezeTime, MapCutScene.MapTutorialType.Tut_LevSelPopUp_Play,
    };

    /// <summary>A second start of the program on the same data folder.</summary>
    protected void Restart()
    {
        Start();
    }

    protected string Run(params string[] commands)
    {
        var output = new StringWriter();
        var player = new TextPlayer(output);
        foreach (var command in commands)
            player.Execute(command);
        return output.ToString();
    }

    // Opens the level from the map (its button at x) and plays it.
    protected void StartLevel(int number, float x)
    {
        ProfileAssistant.main.local_profile.last_open_level = number;
        Run("wait 1.5", "click BaseUI/MainMenu/Play", "wait 0.3", "tap " + x + " 0", "wait 0.3", "click BaseUI/LevelSelectedPopup/Play", "wait 1");
    }

    // Opens a level of the second world, unlocked.
    protected void StartSecondWorldLevel(int number, float x)
    {
        Profile.CurrentMap = 2;
        Profile.worlds[2].State = MapCardState.Unlocked;
        StartLevel(number, x);
    }

    protected static Chip At(int x, int y)
    {
        return Slot.GetSlot(new int2(x, y)).chip;
    }

    // Colours every chip so that no line stands: (x + 2y) mod 4.
    protected static void Paint()
    {
        foreach (var slot in Slot.all.Values.Where(x => x.chip && x.chip.IsColored()))
            slot.chip.id = (slot.coord.x + 2 * slot.coord.y) % 4;
    }

    protected static string Drag(int x1, int y1, int x2, int y2)
    {
        Vector3 from = Slot.GetSlot(new int2(x1, y1)).transform.position;
        Vector3 to = Slot.GetSlot(new int2(x2, y2)).transform.position;
        return "drag " + from.x + " " + from.y + " " + to.x + " " + to.y;
    }

    // A shown hierarchy as one line, its lines trimmed and joined by "|".
    protected static string Flat(string shown)
    {
        return string.Join("|", shown.Replace("\r", "").Split('\n').Select(x => x.Trim()));
    }

    protected LocalProfile Profile
    {
        get { return ProfileAssistant.main.local_profile; }
    }

    // Levels up to this one passed, then the map.
    protected string OpenMap(int passed, float wait = 0.5f)
    {
        for (int level = 1; level <= passed; level++)
            Profile.levels[Level.GenerateLevelID(1, 0, level)].Stage = 1;
        Profile.last_open_level = Profile.current_level = passed + 1;
        return Run("wait 1.5", "click BaseUI/MainMenu/Play", "wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
}
