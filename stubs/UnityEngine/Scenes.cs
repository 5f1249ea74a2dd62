// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): scenes and Resources, built by registered code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string active, pending;
        static bool loading;

        /// <summary>Registers the code that builds a scene (what Unity loads from the scene asset).</summary>
        public static void Register(string name, Action build) => scenes[name] = build;

        /// <summary>Applied at the end of the current frame, or at once outside Engine.Step.</summary>
        public static void LoadScene(string sceneName)
        {
            if (sceneName == null || !scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = sceneName;
            if (!Engine.InStep) ApplyPending();
        }

        public static Scene GetActiveScene() => new Scene { name = active ?? "" };

        internal static void ApplyPending()
        {
            if (loading) return;
            loading = true;
            try
            {
                while (pending != null)
                {
                    string name = pending;
                    pending = null;
                    Engine.UnloadScene();
                    active = name;
                    Time.LevelLoaded();
                    Engine.BuildScene(scenes[name]);
                }
            }
            finally { loading = false; }
        }

        internal static void ResetState()
        {
            active = null;
            pending = null;
            loading = false;
        }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> builds = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>Registers the code that builds the asset at a path (run once, in asset mode, on first Load).</summary>
        public static void Register(string path, Func<Object> build)
        {
            builds[path] = build;
            cache.Remove(path);
        }

        public static Object Load(string path)
        {
            if (path == null) return null;
            if (cache.TryGetValue(path, out Object found) && found != null) return found;
            if (!builds.TryGetValue(path, out Func<Object> build)) return null;
            Object asset = Engine.BuildAsset(build);
            cache[path] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
            return asset as T;
        }

        internal static void ClearCache() => cache.Clear();
    }
}
