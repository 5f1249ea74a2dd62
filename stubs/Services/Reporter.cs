// Stand-in for the Reporter in-game log viewer: it keeps every logged line; with no GUI here, drawing marks them shown.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    /// <summary>Every line logged while the viewer was enabled.</summary>
    public List<string> lines = new List<string>();

    /// <summary>How many of the lines the last OnGUIDraw showed.</summary>
    public int shownLines;

    // The viewer stays across scene loads.
    void Awake() { DontDestroyOnLoad(gameObject); }

    void OnEnable() { Application.logMessageReceived += Capture; }

    void OnDisable() { Application.logMessageReceived -= Capture; }

    void Capture(string condition, string stackTrace, LogType type)
    {
        lines.Add(condition);
    }

    public void OnGUIDraw()
    {
        shownLines = lines.Count;
    }
}
