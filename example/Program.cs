using System;
using UnityEngine;

// The start program: plays the scene's part. It builds the main scene in code (the objects and field values a
// scene file would hold), runs frames and prints what the game does.
public static class Program
{
    public static void Main(string[] args)
    {
        int seconds = args.Length > 0 ? int.Parse(args[0]) : 10;
        Host.Reset();

        // The game clock, started as the scene's first script asks for the time.
        DateTime start = TimeController.GetTime();

        GameObject spinner = new GameObject("Spinner");
        spinner.AddComponent<JustRotate>();

        Host.RunSeconds(seconds);

        Console.WriteLine("Ran " + Time.frameCount + " frames, " + Time.time.ToString("F1") + " s of game time.");
        Console.WriteLine("Game clock: " + start.ToString("HH:mm") + " -> " + TimeController.GetTime().ToString("HH:mm")
            + " at " + TimeController.GetRate() + "x");
        Console.WriteLine("Spinner turned to " + spinner.transform.localEulerAngles.z.ToString("F0") + " degrees.");
        Host.Quit();
    }
}
