// Layout of the start-up scene, the title menu and the two loading screens.
using UnityEngine;

public static partial class Layout
{
    static void RegisterMenus()
    {
        Scene("LoadingFirst", BuildLoadingFirst);
        Scene("Menu", BuildMenu);
        Scene("LoadingShop", () => BuildLoading(0));
        Scene("LoadingGamePlay", () => BuildLoading(1));
    }

    // The first scene: the game state and the sound player (both keep themselves across scenes), the
    // log viewer, and the start-up loading bar with its runner.
    static void BuildLoadingFirst()
    {
        Node("GameManager").AddComponent<GameManager>();
        Node("AudioController").AddComponent<AudioController>();
        GameObject reporter = Node("Reporter");
        reporter.AddComponent<Reporter>();
        reporter.AddComponent<ReporterGUI>();

        LoadingFirst loading = Node("LoadingFirst").AddComponent<LoadingFirst>();
        loading.clipBar = MenuBar(loading.transform);
        loading.Player = Sprite("Runner", loading.transform, "runner", -4.1f, -1f).transform;
    }

    static void BuildMenu()
    {
        GameObject menu = Node("Menu");
        menu.AddComponent<MenuController>().taptostart = Sprite("taptostart", menu.transform, "taptostart", 0, -3f).gameObject;
        Button("btnPlay", menu.transform, menu, "OnclickPlay");
    }

    static void BuildLoading(int type)
    {
        LoadingController loading = Node("Loading").AddComponent<LoadingController>();
        loading.typeOfLoading = type;
        loading.clipBar = MenuBar(loading.transform);
        loading.Player = Sprite("Runner", loading.transform, "runner", -4.1f, -1f).transform;
    }

    // The loading bar, empty at the start: its clip rect slides from x -1 (nothing shown) to 0 (full).
    static tk2dClippedSprite MenuBar(Transform parent)
    {
        tk2dClippedSprite bar = Node("Bar", parent, 0, -2f).AddComponent<tk2dClippedSprite>();
        bar.SetSprite("loading bar");
        bar.ClipRect = new Rect(-1, 0, 1, 1);
        return bar;
    }
}
