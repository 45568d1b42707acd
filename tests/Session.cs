using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the player in-process: a fresh run with its own save folder, host lines in, printed lines out
public class Session : IDisposable
{
    private readonly string home = Path.Combine(Path.GetTempPath(), "player-tests-" + Guid.NewGuid().ToString("N"));
    private readonly TextWriter console = Console.Out;

    public Session(params string[] args)
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
        // AssetManager's bundle cache is static, as in the game; each run starts with it empty
        foreach (string cache in new[] { "activeBundles", "loadingBundles" })
        {
            ((System.Collections.IDictionary)typeof(AssetManager).GetField(cache, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }
        AssetManager.unlockToSprite.Clear();
        Player.Start(args);
    }

    // Runs the lines and gives what they printed
    public string Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string line in lines)
            {
                Host.Run(line);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public T Find<T>(string path) where T : Component
    {
        return Host.Resolve(path).GetComponent<T>();
    }

    // The names of the bundles AssetManager holds loaded
    public static string[] ActiveBundles()
    {
        var bundles = (System.Collections.IDictionary)typeof(AssetManager).GetField("activeBundles", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return bundles.Keys.Cast<string>().OrderBy(k => k).ToArray();
    }

    public void Dispose()
    {
        if (Directory.Exists(home))
        {
            Directory.Delete(home, true);
        }
    }
}
