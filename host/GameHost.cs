// The start: Unity's part and no more. It loads the first scene, steps the frame loop in fixed frames, and takes typed
// commands as the player's hand (tap, down, up on an object by name) and eyes (show).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameHost
{
    /// <summary>Registers the game's layout, clears the engine and loads the first scene.</summary>
    public static GameHost Start()
    {
        Layout.Register();
        Engine.Reset();
        SceneManager.LoadScene("LoadingFirst");
        return new GameHost();
    }

    /// <summary>Starts the game, lets the first scene live one frame, then loads the named scene.</summary>
    public static GameHost Open(string scene)
    {
        GameHost host = Start();
        Engine.Step();
        SceneManager.LoadScene(scene);
        Engine.Step();
        return host;
    }

    /// <summary>The active object of that name, or the one whose parents end in the path "a/b/c".</summary>
    public GameObject Find(string nameOrPath)
    {
        string[] parts = nameOrPath.Split('/');
        foreach (GameObject go in Engine.AllObjects())
        {
            if (!go.activeInHierarchy) continue;
            Transform t = go.transform;
            int i = parts.Length - 1;
            while (i >= 0 && t != null && t.name == parts[i])
            {
                t = t.parent;
                i--;
            }
            if (i < 0) return go;
        }
        throw new ArgumentException("No active object named " + nameOrPath);
    }

    public void Down(string name)
    {
        GameObject go = Find(name);
        if (!Touchable(go)) throw new ArgumentException(name + " takes no touch now");
        if (Camera.main != null) Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
        EasyTouch.RaiseTouchDown(go);
        tk2dUIItem item = go.GetComponent<tk2dUIItem>();
        if (item != null) item.SimulateDown();
        Engine.Step();
    }

    /// <summary>A touch lands on an object unless it has colliders and all of them are off.</summary>
    static bool Touchable(GameObject go)
    {
        Collider[] solid = go.GetComponents<Collider>();
        Collider2D[] flat = go.GetComponents<Collider2D>();
        if (solid.Length + flat.Length == 0) return true;
        return solid.Any(c => c.enabled) || flat.Any(c => c.enabled);
    }

    public void Up(string name)
    {
        tk2dUIItem item = Find(name).GetComponent<tk2dUIItem>();
        if (item != null) item.SimulateUp();
        Engine.Step();
    }

    public void Tap(string name)
    {
        Down(name);
        Up(name);
    }

    public void Wait(float seconds)
    {
        Engine.Advance(seconds);
    }

    public void Quit()
    {
        Engine.Quit();
    }

    /// <summary>The screen as text: each active object, indented under its parent, with its sprite, text and position.</summary>
    public string Show()
    {
        StringBuilder text = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject go in Engine.AllObjects().Where(o => o.transform.parent == null && o.activeInHierarchy))
            ShowObject(go.transform, 0, text);
        return text.ToString();
    }

    static void ShowObject(Transform t, int depth, StringBuilder text)
    {
        text.Append(' ', depth * 2).Append(t.name);
        tk2dBaseSprite sprite = t.GetComponent<tk2dBaseSprite>();
        if (sprite != null) text.Append(" [").Append(sprite.CurrentSpriteName).Append(']');
        tk2dTextMesh mesh = t.GetComponent<tk2dTextMesh>();
        if (mesh != null) text.Append(" \"").Append(mesh.CommittedText).Append('"');
        text.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})\n", t.position.x, t.position.y));
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) ShowObject(t.GetChild(i), depth + 1, text);
    }

    /// <summary>Runs one typed command; false once the game has quit.</summary>
    public bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap": Tap(arg); break;
            case "down": Down(arg); break;
            case "up": Up(arg); break;
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "show": Console.Write(Show()); break;
            case "quit": Quit(); return false;
            default: Console.WriteLine("commands: tap NAME, down NAME, up NAME, wait SECONDS, show, quit"); break;
        }
        return true;
    }
}
