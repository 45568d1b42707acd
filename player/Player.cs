/*
 * Starts the player from paired command-line options, then passes each line of standard input to
 * Host.Run until the engine sets quit or input ends.
 */
using System;
using System.IO;
using UnityEngine;

// The start: builds scene 0 (or the scene given) and plays the host's part for each line of input
public static class Player
{
    public static void Start(params string[] args)
    {
        Engine.Reset();
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        Application.platform = RuntimePlatform.WindowsPlayer;
        int scene = 0;
        // Options are read as pairs, so a trailing unpaired argument and unknown keys are skipped,
        // and a repeated key keeps its last value. An unknown platform name or a non-numeric scene
        // throws.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--platform")
            {
                Application.platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
            }
            else if (args[i] == "--scene")
            {
                scene = int.Parse(args[i + 1]);
            }
        }
        Scenes.Register();
        Engine.LoadScene(scene);
    }

    public static void Main(string[] args)
    {
        Start(args);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Host.Run(line);
        }
        // Application.Quit runs only when input ran out before the engine set quit.
        if (!Engine.quit)
        {
            Application.Quit();
        }
    }
}
