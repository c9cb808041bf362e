using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as a new player would and drives it with the example host's commands.
/// </summary>
static class Play
{
    /// <summary>What the program printed since the start: scene loads, Debug.Log lines, reports.</summary>
    public static StringWriter Log = new StringWriter();

    public static void NewPlayer()
    {
        PlayerPrefs.DeleteAll();
        Restart();
        UnityEngine.Random.InitState(7);
        Console.SetOut(Log = new StringWriter());
        Host.Boot();
    }

    /// <summary>PlayerData is read again from PlayerPrefs, as on the next start of the program.</summary>
    public static void Restart()
    {
        typeof(PlayerData).GetField("_player", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Equal(string.Empty, Host.Run(command));
        }
    }

    public static void Stage(string name)
    {
        Do("click Play", "wait 0.1", "click " + name, "wait 0.1");
    }

    public static bool Sees(string text)
    {
        return Host.Look().Contains(text);
    }

    public static T[] All<T>() where T : class
    {
        return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    public static T One<T>() where T : class
    {
        return All<T>().First();
    }

    public static bool Played(string clip)
    {
        return Play.One<GameContoller>().GetComponent<AudioSource>().played.Any(c => c.name == clip);
    }
}
