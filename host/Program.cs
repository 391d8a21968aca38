using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: boots the game on the engine stand-in and plays it from commands on standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = "data";
        int seed = 1;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
        }
        GameHost.Boot(Path.GetFullPath(data), seed);

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(GameHost.Command(line));
        }
        // The end of the input closes the app, as the player leaving does.
        if (!Engine.QuitRequested)
        {
            Engine.Quit();
        }
        return 0;
    }
}
