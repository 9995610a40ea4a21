using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a cleared world; PlayerPrefs live in a temporary folder for the whole run.
public abstract class GameTest : IDisposable
{
    static GameTest()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
    }

    // Saved prefs start empty for each test; the game's static caches keep what they read (compare before and after).
    protected GameTest()
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        UnityEngine.Random.InitState(1);
        AdsHost.Reset();
        AnalyticsHost.Reset();
        BillingHost.Reset();
        NotificationsHost.Reset();
    }

    // A new object named name, under parent, carrying a T.
    protected static T Part<T>(string name, Component parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent ? parent.transform : null);
        return go.AddComponent<T>();
    }

    // Nothing the game ran logged an error, and no script threw.
    protected static void NoErrors()
    {
        Assert.DoesNotContain(EngineHost.Logs, l => l.Type == LogType.Error || l.Type == LogType.Exception);
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }

    // A scene object: built inactive, so that its fields are wired before Awake runs, as a scene holds them.
    protected static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
