// The start: does the host's part of the engine and no more. It makes the boot scene (a GameObject
// with a GUITexture and LoadAndExit), runs frames until the game quits or a frame limit, and prints
// the Debug.Log lines and the GUI text each frame draws (when it changes).
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frameLimit = args.Length > 0 ? int.Parse(args[0]) : 600;
        GameObject boot = new GameObject("LoadAndExit");
        boot.AddComponent<GUITexture>();
        boot.AddComponent<LoadAndExit>();
        string lastScreen = string.Empty;
        int frame = 0;
        do
        {
            Host.Step();
            frame++;
            string screen = string.Join(" | ", GUI.Texts());
            if (screen != lastScreen) Console.WriteLine("[frame " + frame + ", scene " + Application.loadedLevelName + "] " + screen);
            lastScreen = screen;
        }
        while (frame < frameLimit && !Application.quitRequested);
        Console.WriteLine(Application.quitRequested ? "The game quit after " + frame + " frames." : "Stopped at the frame limit (" + frameLimit + ").");
        return 0;
    }
}
