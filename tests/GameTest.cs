using System;
using System.IO;
using System.Linq;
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
    }

    // Starts the game and runs until the main screen is up.
    protected void Start(int seed = 1)
    {
        host = new Program();
        host.Boot(seed);
        Run("wait 1");
    }

    // A saved game, as a second start finds it: gold, diamonds, the level, and each cell's bike.
    protected static void Saved(float gold, float diamonds, int level, params int[] grid)
    {
        PlayerPrefs.SetString("OneGame", "Yes");
        PlayerPrefs.SetString("GoldNum", gold.ToString());
        PlayerPrefs.SetString("ZhuanshiNum", diamonds.ToString());
        PlayerPrefs.SetString("Sound", "Yes");
        PlayerPrefs.SetInt("GuankaLevel", level);
        PlayerPrefs.SetInt("JieSuoCheLevel", grid.Max());
        PlayerPrefs.SetInt("SelectCheLevel", 1);
        for (int i = 0; i < 12; i++)
        {
            if (i < grid.Length && grid[i] > 0) PlayerPrefs.SetInt("GridId" + i, grid[i]);
            else PlayerPrefs.DeleteKey("GridId" + i);
        }
        for (int i = 1; i <= 10; i++) PlayerPrefs.SetInt("GouMaiNum" + i, 1);
    }

    // Runs the commands and gives what they printed.
    protected string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands) host.Run(command);
        return output.ToString();
    }

    // What the action printed.
    protected string Output(Action action)
    {
        output.GetStringBuilder().Clear();
        action();
        return output.ToString();
    }

    // The text shown at PATH.
    protected string Shown(string path)
    {
        Match m = Regex.Match(Run("show " + path), "^" + Regex.Escape(path) + ": (.*)$", RegexOptions.Multiline);
        return m.Success ? m.Groups[1].Value.TrimEnd('\r') : null;
    }

    protected const string Main = "UIRoot/MainCanvas/";
    protected const string Buy = Main + "Down_Tip/GetById";
    protected const string Tip = "UIRoot/TishiCanvas/bg/Text";
    protected const string Shop = "UIRoot/ShoppingCanvas/bg/scroll/Content/ShopItem(Clone)/";
    protected const string StartGame = Main + "Center_Tip/StartGame";
    protected const string Hud = "UIRoot/GameingCanvas(Clone)/";
    protected const string Pad = "UIRoot/EasyTouchControlsCanvas/TouchPad";
    protected const string End = "UIRoot/EndGamePanelCanVas(Clone)/";
    protected const string Revive = "UIRoot/FuHuoCanvas(Clone)/";

    // Runs the game until PATH shows something (that text, when given), for at most that many
    // seconds; what it shows then.
    protected string WaitFor(string path, string text = null, float seconds = 30)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            string shown = Shown(path);
            if (shown != null && (text == null || shown == text)) return shown;
            Run("wait 0.1");
        }
        return null;
    }

    // A level-4 race that the player loses to a roadblock; the revive panel's count.
    protected string CrashInARace()
    {
        Saved(0, 0, 4, 1);
        Start(9);
        Run("click " + StartGame, "press " + Pad);
        return WaitFor(Revive + "daojishi", null, 20);
    }

    protected int Gold { get { return int.Parse(Shown(Main + "Top_tip/jibi/left")); } }
    protected string Diamonds { get { return Shown(Main + "Top_tip/zuanshi/Text"); } }
    protected static string Cell(int i) { return Main + "Image/Image/Grid" + i; }
    protected static string Bike(int i) { return Cell(i) + "/zixingcheID(Clone)"; }
    protected string BikeLevel(int i) { return Shown(Bike(i) + "/dengji/Text"); }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
