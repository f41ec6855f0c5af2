// Player: the stand-in for the Unity player. Loads the first scene and reads typed commands from stdin.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = "data";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--screenshot" && i + 1 < args.Length) MainScene.ScreenshotFile = Path.GetFullPath(args[++i]);
            else
            {
                Console.Error.WriteLine("usage: Player [--data DIR] [--screenshot FILE.png] < commands");
                return 2;
            }
        }
        Directory.CreateDirectory(data);
        EngineHost.PersistentDataPath = Path.GetFullPath(data);
        MainScene.Register();
        Application.LoadLevel("loadMain");
        EngineHost.Step();
        Commands.Run(Console.In);
        return 0;
    }
}
