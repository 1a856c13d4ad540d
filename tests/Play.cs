using System;
using System.IO;
using ru.evrevex.capturecastle;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh start of the game, as the host runs it, with its own PlayerPrefs and leaderboard files.
public abstract class Play : IDisposable
{
    protected readonly string folder = Directory.CreateTempSubdirectory("capturecastle").FullName;

    protected Play()
    {
        PlayerPrefs.FilePath = Path.Combine(folder, "prefs.txt");
        LeaderboardServer.FilePath = Path.Combine(folder, "leaderboard.txt");
        Billing.AnswerPaidForTests(false);
    }

    // Starts the game and runs each command; "wait" lets the menu fade in first.
    protected void Start(params string[] commands)
    {
        Host.Start();
        Run(commands);
    }

    protected void Run(params string[] commands)
    {
        foreach (var c in commands) Host.Execute(c);
    }

    protected static tk2dSimpleButton Button(string name)
    {
        var go = GameObject.Find(name);
        return go ? go.GetComponentInChildren<tk2dSimpleButton>() : null;
    }

    protected static bool Enabled(string name)
    {
        var b = Button(name);
        return b != null && b.Enabled && b.Shown;
    }

    protected static CaptureCastleController Controller
    {
        get { return GameObject.Find("Main").GetComponent<Main>().Controller; }
    }

    protected static LevelLoader Loader
    {
        get { return GameObject.Find("LevelLoader").GetComponent<LevelLoader>(); }
    }

    protected static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static string Text(string name)
    {
        return Get<tk2dTextMesh>(name).text;
    }

    protected static bool Shown(string name)
    {
        return Get<Renderer>(name).enabled;
    }

    // Level n from the menu, the levels before it unlocked.
    protected void Enter(int n)
    {
        Start();
        Controller.LevelIdx = n;
        Run("wait 2", "click StartBtn", n > 12 ? "click FwdBtn" : "", "click Level" + n, "wait 0.1");
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(folder, true);
    }
}
