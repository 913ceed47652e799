using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The example's host on scene 0, in this process: a PlayerPrefs file of its own, the engine and Common fresh.
public class Game
{
    readonly StringWriter output = new StringWriter();
    readonly Host host;
    public readonly string prefs;

    public Game(string prefs = null, string savedData = "", string remoteSettings = null)
    {
        this.prefs = prefs ?? Path.GetTempFileName();
        // A given prefs path is reused untouched, so a second Game reads what the first one saved.
        if (prefs == null) File.WriteAllText(this.prefs, savedData);
        string remote = null;
        if (remoteSettings != null) File.WriteAllText(remote = Path.GetTempFileName(), remoteSettings);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", this.prefs);
        // A null value removes the variable, so RemoteSettings.Raise returns without raising
        // Updated.
        Environment.SetEnvironmentVariable("UNITY_REMOTE_SETTINGS", remote);
        EngineHost.Reset();
        // Common's flags as a new process holds them (its initializer runs once a process)
        foreach (var flag in typeof(Common).GetFields().Where(f => f.FieldType == typeof(bool)))
            flag.SetValue(null, flag.Name == "firstOpenGame" || flag.Name == "isActiveTimeCountDownHeart");
        Common.CurrentLevelClickToPlay = 0;
        // Stub output for ads, billing, music and URLs goes to Console, so Printed and Run capture
        // it.
        Console.SetOut(output);
        host = new Host();
    }

    public string Printed => output.ToString();

    // Runs the commands; returns what they printed.
    public string Run(params string[] commands)
    {
        // Only text written after this point is returned.
        int start = output.GetStringBuilder().Length;
        foreach (var command in commands) host.Run(command);
        return output.ToString().Substring(start);
    }

    // The object whose path of names ends with this one, e.g. "ChooseLevel/Heart".
    public GameObject Find(string path) => EngineHost.Roots.SelectMany(EngineHost.Tree).First(g => ("/" + PathOf(g.transform)).EndsWith("/" + path));

    static string PathOf(Transform t) => (t.parent == null ? "" : PathOf(t.parent) + "/") + t.gameObject.name;

    public bool Active(string path) => Find(path).activeInHierarchy;
    public string Text(string path) => Find(path).GetComponent<Text>().text;
    public string Sprite(string path) => Find(path).GetComponent<Image>().sprite.name;

    // From the start screen into a level, past the tutorial of level 1.
    public string Play(int level) => Run("call MainMenuController.OpenChooseLevel", "wait 1", "call Level" + level + ".LoadLevel",
        level == 1 ? "call PopupController.CloseTutorialDialog" : "", "wait 1.5");

    // Saved data of a player past the first launch: these values over full stock and a clock saved just now.
    public static string Saved(params string[] data) => string.Join("\n",
        new[] { "isFirstOpenGame=1", "gem=20", "heart=5", "hint=3", "timeHeart=300", "lastTime=" + Ticks(0) }.Concat(data)
            .GroupBy(line => line.Split('=')[0]).Select(values => values.Last()));

    /// <summary>
    /// With 10,000,000 ticks a second, Ticks(700) is now minus 7,000,000,000.
    /// </summary>
    public static string Ticks(double secondsAgo) => (DateTime.Now.Ticks - (long)(secondsAgo * TimeSpan.TicksPerSecond)).ToString();
}
