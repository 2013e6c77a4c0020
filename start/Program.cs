// The host: builds the scene and hands it to the text player, which reads commands from standard
// input or from the file named as the argument. GAME_SEED, when a number, seeds the boards.
using System;
using System.IO;
using Host;

public static class Program
{
    public static void Main(string[] args)
    {
        int seed;
        if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed))
            UnityEngine.Random.InitState(seed);
        Scenes.Start();
        var player = new TextPlayer(Console.Out);
        using (var input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
            player.Run(input);
    }
}
