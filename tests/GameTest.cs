using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the host, as `dotnet run --project host` does, on an empty PlayerPrefs
// file and a fixed seed, and reads what the typed commands print.
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    protected Program host;

    protected GameTest()
    {
        PlayerPrefs.FilePath = prefs;
        Console.SetOut(output);
        Start();
    }

    protected void Start(int seed = 1)
    {
        host = new Program();
        host.Boot(seed);
    }

    // Runs the commands and gives what they printed.
    protected string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands) host.Run(command);
        return output.ToString();
    }

    // The text shown at PATH.
    protected string Shown(string path)
    {
        Match m = Regex.Match(Run("show " + path), "^" + Regex.Escape(path) + ": (.*)$", RegexOptions.Multiline);
        return m.Success ? m.Groups[1].Value.TrimEnd('\r') : null;
    }

    protected int Gold { get { return int.Parse(Shown("UIRoot/MainCanvas/Top_tip/jibi/left")); } }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
