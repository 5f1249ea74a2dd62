using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Every test starts a new player with its own saved-progress file, and checks that no script threw.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        PlayerPrefs.DeleteAll();
        GameManager.Load();
        Engine.Errors.Clear();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        if (File.Exists(PlayerPrefs.FilePath)) File.Delete(PlayerPrefs.FilePath);
        Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors.Select(e => e.ToString())));
    }
}

/// <summary>Screen reading shared by the tests.</summary>
static class Ui
{
    /// <summary>Saves the state the test set (the saved progress) and opens the hub.</summary>
    public static GameHost Hub() { GameManager.Save(); return GameHost.Open("Shop"); }
    public static bool On(string name) => Engine.AllObjects().Any(o => o.name == name && o.activeInHierarchy);
    public static string Text(this GameHost g, string name) => g.Find(name).GetComponent<tk2dTextMesh>().CommittedText;
    public static string Sprite(this GameHost g, string name) => g.Find(name).GetComponent<tk2dBaseSprite>().CurrentSpriteName;
    public static string Scene() => SceneManager.GetActiveScene().name;
    public static string LastSound() => AudioController.Instance.source.Played.Last().clip.name;
}
