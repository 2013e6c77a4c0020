using System;
using System.IO;
using Host;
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
    }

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
}
