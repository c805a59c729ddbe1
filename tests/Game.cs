using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game from the start as the host does, from a fresh engine and PlayerPrefs file, and
/// keeps what the devices print.
/// </summary>
static class Game
{
    /// <summary>Saved values after the first launch and the tutorial, with no gift due.</summary>
    public const string Ready = "orbs int 0\n1levelno int 1\ntutorial int 1\nsound int 1\nHasagreed int 2\nrateus int 0\n" +
        "RewardTime string 01/01/2100 00:00:00\ndate_time_on_Quit string 01\nshurikencooldown float 1\ndashcooldown float 12\n" +
        "inviduration float 7\ninvicooldown float 10\nshieldduration float 7\nshieldcooldown float 10\ndashcount int 2\ninvicount int 2\nshieldcount int 2\n";

    static StringWriter output = new StringWriter();

    /// <summary>Starts the scene from these saved values, then runs the commands.</summary>
    public static string Start(string prefs, string commands = "", string scene = "boot")
    {
        guimanager.instance = null;
        SplashPlay.instance = null;
        LevelManager.levelno = LevelManager.worldno = 0;
        guimanager.dashright = false;
        typeof(TapjoyUnity.Internal.TapjoyUnityInit).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Host.prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        if (prefs != null) File.WriteAllText(Host.prefsFile, prefs);
        Console.SetOut(output = new StringWriter());
        Host.Start(scene);
        Do(commands);
        return Output;
    }

    /// <summary>Ends the run as the host does and starts again from the saved file.</summary>
    public static string Restart(string commands)
    {
        Host.End();
        return Start(null, commands);
    }

    /// <summary>Plays a level from the menu.</summary>
    public static string Level(string prefs = "", string level = "Level1-1", string world = "World1", string ability = "Dash")
    {
        return Start(Ready + prefs, "wait 0.1; click Select" + ability + "; click Play; click " + world + "; click " + level + "; wait 0.1");
    }

    /// <summary>Runs the commands, separated by ';', and returns what they printed.</summary>
    public static string Do(string commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var command in commands.Split(';')) Host.Execute(command.Trim());
        return output.ToString().Substring(from);
    }

    public static string Output { get { return output.ToString(); } }
    public static guimanager Gm { get { return guimanager.instance; } }
    public static LevelManager Lm { get { return UnityEngine.Object.FindObjectOfType<LevelManager>(); } }
    public static PlayerMove Player { get { return Get<PlayerMove>("Player(Clone)"); } }
    public static GameObject Find(string name) { return Host.Find(name); }
    public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
    public static bool Active(string name) { return Find(name); }
    public static int Int(string key) { return PlayerPrefs.GetInt(key); }
    public static float X(string name) { return Find(name).transform.position.x; }
}
