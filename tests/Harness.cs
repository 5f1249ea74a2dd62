using System;
using System.IO;
using System.Linq;
using UnityEngine;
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
