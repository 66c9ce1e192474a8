using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the game as the start makes it: boots through the host's own code on a data folder, takes the host's
/// commands, and keeps the game's log.
/// </summary>
public sealed class Game : IDisposable
{
    public readonly GameHost Host;
    public readonly string Dir;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Game(string dir = null)
    {
        Dir = dir ?? Path.Combine(Path.GetTempPath(), "slalom-test-" + Guid.NewGuid().ToString("N"));
        Console.SetOut(log);
        Host = GameHost.Boot(Dir);
        Host.Frames(1);
    }

    public string Log => log.ToString();

    /// <summary>Runs host commands, one a string ("frames 60", "tap Type.Method arg", "hit Type"...).</summary>
    public Game Run(params string[] commands)
    {
        foreach (var c in commands) Host.Command(c);
        return this;
    }

    /// <summary>Quits (saving), then starts again on the same data.</summary>
    public Game Restart()
    {
        Dispose();
        return new Game(Dir);
    }

    public void Dispose()
    {
        Host.Quit();
        Console.SetOut(console);
    }
}
