// The game's layout: what Unity would load from the scene and prefab assets, built in code in its plainest
// working form (the objects, components and field values that the scripts read; blank art).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Layout
{
    static bool registered;

    /// <summary>Registers every scene and Resources prefab with the engine; safe to call more than once.</summary>
    public static void Register()
    {
        if (registered) return;
        registered = true;
        RegisterMenus();
        RegisterShop();
        RegisterGamePlay();
    }

    /// <summary>A plain object under a parent at a local position.</summary>
    public static GameObject Node(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>An object showing a sprite of the given name.</summary>
    public static tk2dSprite Sprite(string name, Transform parent, string spriteName = "blank", float x = 0, float y = 0)
    {
        tk2dSprite sprite = Node(name, parent, x, y).AddComponent<tk2dSprite>();
        sprite.SetSprite(spriteName);
        return sprite;
    }

    /// <summary>An object showing a committed text.</summary>
    public static tk2dTextMesh Text(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        tk2dTextMesh mesh = Node(name, parent, x, y).AddComponent<tk2dTextMesh>();
        mesh.text = text;
        mesh.Commit();
        return mesh;
    }

    /// <summary>
    /// A button as tk2d makes one: a sprite with a box collider and a tk2dUIItem whose click reaches target's handler
    /// (with the item as argument where the handler takes one); index >= 0 adds an IndexController.
    /// </summary>
    public static tk2dUIItem Button(string name, Transform parent, GameObject target, string onClick,
        float x = 0, float y = 0, int index = -1)
    {
        GameObject go = Sprite(name, parent, name, x, y).gameObject;
        go.AddComponent<BoxCollider>();
        tk2dUIItem item = go.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = onClick;
        if (index >= 0) go.AddComponent<IndexController>().index = index;
        return item;
    }

    /// <summary>Registers a prefab built once, in asset mode, on its first Resources.Load.</summary>
    public static void Prefab(string path, Func<GameObject> build)
    {
        Resources.Register(path, () => build());
    }

    /// <summary>Registers a scene by name.</summary>
    public static void Scene(string name, Action build)
    {
        SceneManager.Register(name, build);
    }
}
