using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a scene from empty PlayerPrefs and drives it with the host's commands.</summary>
public abstract class Session : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Session() { Console.SetOut(log); }

    public void Dispose() { Console.SetOut(console); }

    protected string Start(string scene, params (string key, object value)[] prefs)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs)
        {
            if (value is int)
                PlayerPrefs.SetInt(key, (int)value);
            else if (value is float)
                PlayerPrefs.SetFloat(key, (float)value);
            else
                PlayerPrefs.SetString(key, (string)value);
        }
        int from = log.GetStringBuilder().Length;
        Host.Start(scene);
        return log.ToString().Substring(from);
    }

    /// <summary>Runs the commands and returns what they printed; a script's exception fails the test.</summary>
    protected string Run(params string[] lines)
    {
        int from = log.GetStringBuilder().Length;
        foreach (string line in lines)
            Host.Run(line);
        string printed = log.ToString().Substring(from);
        Assert.DoesNotContain("exception:", printed);
        return printed;
    }

    protected static GameObject Find(string name) { return Host.Find(name); }

    protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

    /// <summary>scGame with the chapter started, as a player who taps the chapter screen.</summary>
    protected GameManager Play(params (string key, object value)[] prefs)
    {
        Start("scGame", prefs);
        Run("wait 1", "tap Chapter_GUI");
        return Get<GameManager>("GameManager");
    }

    /// <summary>A creature of prefab slot k at (x, y), as the generator makes them.</summary>
    protected string Spawn(int k, float x, float y)
    {
        var prefab = Get<GameManager>("GameManager").man_OthersType[k];
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, -1), Quaternion.identity);
        Run("wait 0.02");
        return "#" + go.id;
    }

    /// <summary>The player dies on a creature two slots larger, and the game-over screen shows.</summary>
    protected void Die()
    {
        var man = Get<ManControl>("Man");
        string big = Spawn(man.Class * 9 + man.Level + 2, 30, 0);
        Run("collide Man " + big);
    }

    protected static int Count(string printed, string text) { return printed.Split('\n').Count(l => l.Contains(text)); }
}
