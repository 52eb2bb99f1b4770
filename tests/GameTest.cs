using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh engine and data folder and the example's scenes, and drives them with
/// the example's console commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
        Engine.Reset();
        Scenes.Register();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(data, true);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (var command in commands)
            Program.Do(command);
        return output.ToString().Substring(start);
    }

    /// <summary>Loads level_1, plays its first second and returns what they printed.</summary>
    protected string Level()
    {
        int start = output.GetStringBuilder().Length;
        Engine.Load("level_1");
        Run("wait 1");
        return output.ToString().Substring(start);
    }

    protected static GameObject Find(string name) => Engine.Find(name);
    protected static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();
    protected static GameManager Game => GameManager.instance;
}
