// Plays the game as the player program does, a fresh process each launch: the game's statics are
// set back to their first values, the scenes of example/ are loaded and commands are passed in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    static readonly List<(FieldInfo field, object value)> statics = new List<(FieldInfo, object)>();

    static Game()
    {
        foreach (var type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly) statics.Add((field, field.GetValue(null)));
        }
    }

    public static string PrefsFile { get; private set; }

    /// <summary>A first launch on a new PlayerPrefs file holding the given key=value lines, run until Main has started.</summary>
    public static void Launch(params string[] prefs)
    {
        Quit();
        PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        File.WriteAllLines(PrefsFile, prefs);
        Environment.SetEnvironmentVariable("PLAYERPREFS", PrefsFile);
        Start();
    }

    /// <summary>Quits, then launches again on the same PlayerPrefs file.</summary>
    public static void Relaunch()
    {
        Quit();
        Start();
    }

    static void Quit()
    {
        if (Engine.rootObjects.Count > 0) Engine.Quit();
    }

    static void Start()
    {
        foreach (var (field, value) in statics) field.SetValue(null, value);
        Player.Start();
        Engine.Wait(4);
        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Player.Run(command);
    }

    public static GameObject Find(string path) => Player.Find(path);
    public static T Get<T>(string path) => Player.Find(path).GetComponent<T>();
    public static string Text(string path) => Get<UnityEngine.UI.Text>(path).text;
    public static string State(string path) => Get<Animator>(path).currentState;
    public static bool IsOpen(string path) => Get<Animator>(path).GetBool("IsOpen");
    public static string CurrentMenu => Get<MenuManager>("Canvas").currentMenu.name;
    public static Data Data => GameManager.Instance.data;

    /// <summary>The value that the game saved under a key in PlayerPrefs.</summary>
    public static string Saved(string key) => PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;

    /// <summary>A PlayerPrefs line by which today's daily reward is already taken.</summary>
    public static string RewardTaken => "LastRewardTime=" + DateTime.Now;

    /// <summary>What the game logs while the action runs.</summary>
    public static string Log(Action action)
    {
        var output = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(output); }
        return log.ToString();
    }
}

public static class Paths
{
    public const string MainMenu = "Canvas/Menus/Menu/AnimationHolder/Body/";
    public const string Machine = "Canvas/Menus/MachineScreen/AnimationHolder/Body/";
    public const string OpenEgg = "Canvas/Menus/OpenEggScreen/AnimationHolder/Body/";
    public const string Library = "Canvas/Menus/ToysLibrary/AnimationHolder/Body/";
    public const string Customization = "Canvas/Menus/CustomizationScreen/AnimationHolder/Body/";
    public const string Options = Customization + "Scroll CustomOptions/Viewport/Grid/";
    public const string Chest = "Canvas/Menus/ChestReward/AnimationHolder/";
    public const string Message = "Canvas/PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader";
    public const string MessageText = "Canvas/PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextMessage";
    public const string Coins = Machine + "CoinsImageHolder/CoinsText";
}

/// <summary>A test of the game fails on any exception that a script threw while it played.</summary>
public abstract class GameTest : IDisposable
{
    public void Dispose() => Assert.Empty(Engine.errors.Select(e => e.Message));
}
