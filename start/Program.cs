// The host: builds the scene and hands it to the text player, which reads commands from standard
// input or from the file named as the argument.
using System;
using System.IO;
using Host;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Start();
        var player = new TextPlayer(Console.Out);
        using (var input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
            player.Run(input);
    }
}
