using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host's main menu from empty saved prefs, with Random seeded.</summary>
public abstract class GameTest
{
    protected readonly Host host = new Host();
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        host.Start();
    }

    protected void Run(params string[] commands)
    {
        foreach (var command in commands)
            host.Run(command);
    }

    protected static GameObject Find(string name) => Host.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<TextMesh>(name).text;
    protected int Adverts => output.ToString().Split("Advert shown").Length - 1;

    /// <summary>Plays from the main menu into a level, the lesson already seen.</summary>
    protected void Level(int level = 1)
    {
        PlayerPrefs.SetInt("Lesson", 1);
        PlayerPrefs.SetInt("Scene", level);
        host.Start();
        Run("click Play", "wait 1.1");
        Assert.Equal(level, Engine.LoadedScene);
    }

    /// <summary>Runs frames until the condition holds, for at most the given game seconds.</summary>
    protected void Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / Host.FrameTime && !condition(); i++)
            Run("wait 0.03");
        Assert.True(condition());
    }
}
