using System;
using System.IO;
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

    public void Dispose()
    {
        if (Directory.Exists(home))
        {
            Directory.Delete(home, true);
        }
    }
}
