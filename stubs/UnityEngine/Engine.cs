// Stand-in for the Unity engine (UnityEngine): the player loop (Engine), Time, coroutines, Invoke and Destroy timing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The frame loop that Unity's player runs, stepped by the host and the tests.</summary>
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long, so deltaTime changes only with timeScale and
        /// unscaledDeltaTime never changes, unlike Unity, where both follow the real duration of
        /// each frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>Every exception a script (or a frame hook) threw; Unity logs them and keeps running.</summary>
        public static List<Exception> Errors = new List<Exception>();

        /// <summary>Raised each frame before Update with the scaled delta (physics).</summary>
        public static event Action<float> FixedStep;
        /// <summary>Raised each frame after Update, coroutines and invokes, before LateUpdate: (scaled, unscaled) delta.</summary>
        public static event Action<float, float> LateStep;
        /// <summary>Raised at the end of Reset, for stand-ins that keep their own per-run state.</summary>
        public static event Action Cleared;

        /// <summary>True once Quit (or Application.Quit) ran; cleared by Reset.</summary>
        public static bool QuitRequested { get; private set; }

        internal enum Mode { Normal, Loading, Asset }
        internal static Mode mode;
        static bool inStep;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Behaviour> unstarted = new List<Behaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(Object obj, double due)> delayedDestroy = new List<(Object, double)>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> routines = new List<Coroutine>();

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public float repeat;
            public bool cancelled;
        }

        // ---- public loop ----
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            unstarted.Clear();
            pendingDestroy.Clear();
            delayedDestroy.Clear();
            invokes.Clear();
            routines.Clear();
            SceneManager.ResetState();
            Resources.ClearCache();
            Time.ResetClock();
            Random.InitState(0);
            Application.openedURLs.Clear();
            mode = Mode.Normal;
            inStep = false;
            QuitRequested = false;
            Errors.Clear();
            Guard(() => Cleared?.Invoke());
        }

        public static void Step()
        {
            if (inStep) throw new InvalidOperationException("Engine.Step called inside a frame.");
            inStep = true;
            try
            {
                Time.BeginFrame();
                RunStarts();
                float dt = Time.deltaTime, udt = Time.unscaledDeltaTime;
                // FixedUpdate runs at most once per frame and is skipped when timeScale is zero.
                // FixedStep receives the frame's scaled delta rather than fixedDeltaTime. Unity
                // instead runs as many fixed steps as the elapsed time calls for, which can be
                // zero or several in one frame.
                if (dt > 0) CallAll("FixedUpdate");
                Guard(() => FixedStep?.Invoke(dt));
                CallAll("Update");
                RunInvokes();
                RunRoutines(false);
                Guard(() => LateStep?.Invoke(dt, udt));
                CallAll("LateUpdate");
                // OnGUI is called once per frame here, while Unity calls it once for each GUI
                // event, often several times in a frame.
                CallAll("OnGUI");
                RunRoutines(true);
                RunDestroys();
            }
            finally { inStep = false; }
            SceneManager.ApplyPending();
        }

        public static void Advance(float seconds)
        {
            int n = Math.Max(1, (int)Math.Floor(seconds / FrameTime + 1e-4));
            for (int i = 0; i < n; i++) Step();
        }

        public static void Quit()
        {
            QuitRequested = true;
            SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        public static void Pause(bool paused) => SendToAll("OnApplicationPause", new object[] { paused });

        public static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed).ToList();

        internal static bool InStep => inStep;

        static void SendToAll(string message, object[] args)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.go.activeInHierarchy)
                {
                    MethodInfo m = FindMessage(b.GetType(), message, args != null);
                    if (m != null) Call(b, m, m.GetParameters().Length == 1 ? args : null);
                }
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>The most derived instance method of that name (any access), with no parameter or, if allowed, one.</summary>
        internal static MethodInfo FindMessage(Type type, string name, bool allowArg)
        {
            if (methodCache.TryGetValue((type, name, allowArg), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 || (allowArg && n == 1)) { found = m; break; }
                }
            methodCache[(type, name, allowArg)] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                if (args != null)
                {
                    ParameterInfo p = m.GetParameters()[0];
                    if (args[0] == null && p.ParameterType.IsValueType) args = new[] { Activator.CreateInstance(p.ParameterType) };
                    else if (args[0] != null && !p.ParameterType.IsInstanceOfType(args[0]))
                    {
                        Debug.LogError("Failed to call function " + m.Name + " of class " + m.DeclaringType.Name + ": wrong argument type.");
                        return null;
                    }
                }
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
        }

        internal static void Send(Behaviour b, string message)
        {
            MethodInfo m = FindMessage(b.GetType(), message, false);
            if (m == null) return;
            object result = Call(b, m, null);
            // Any message sent through this method that returns an IEnumerator becomes a
            // coroutine, Awake included, whereas Unity reports an error for an Awake written as a
            // coroutine.
            if (result is IEnumerator routine && b is MonoBehaviour mb && !mb.destroyed && mb.go.activeInHierarchy)
                StartRoutine(mb, routine);
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            try { Debug.LogException(e); } catch (Exception) { }
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Report(e); }
        }

        static void CallAll(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.destroyed || !b.started || !b.enabledFlag || !b.go.activeInHierarchy) continue;
                MethodInfo m = FindMessage(b.GetType(), message, false);
                if (m != null) Call(b, m, null);
            }
        }

        static void RunStarts()
        {
            foreach (Behaviour b in unstarted.ToArray())
            {
                if (b.destroyed || b.started || !b.awoken || !b.enabledFlag || !b.go.activeInHierarchy) continue;
                b.started = true;
                Send(b, "Start");
            }
            unstarted.RemoveAll(b => b.started || b.destroyed);
        }

        // ---- activation ----
        /// <summary>Awake (once) and OnEnable (if enabled) for a behaviour on an active object.</summary>
        internal static void Wake(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabledFlag && !b.enabledCalled && !b.destroyed && b.go.activeInHierarchy)
            {
                b.enabledCalled = true;
                Send(b, "OnEnable");
            }
        }

        /// <summary>Awake/OnEnable through a hierarchy that is now active.</summary>
        internal static void Activate(GameObject go)
        {
            if (mode != Mode.Normal || go.isAsset || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b) Wake(b);
            }
            foreach (Transform child in go.tr.children.ToArray()) Activate(child.go);
        }

        /// <summary>OnDisable through a hierarchy that is no longer active; its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b)
                {
                    if (b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
                    if (b is MonoBehaviour mb) StopRoutines(mb, r => true);
                }
            foreach (Transform child in go.tr.children.ToArray())
                if (child.go.activeSelfFlag) Deactivate(child.go);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject owner = obj as GameObject ?? (obj as Component)?.go;
            if (owner != null && owner.isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (t > 0) delayedDestroy.Add((obj, Time.timeExact + t));
            else pendingDestroy.Add(obj);
        }

        static void RunDestroys()
        {
            for (int i = 0; i < delayedDestroy.Count; i++)
                if (Time.timeExact >= delayedDestroy[i].due - 1e-5)
                {
                    pendingDestroy.Add(delayedDestroy[i].obj);
                    delayedDestroy.RemoveAt(i--);
                }
            for (int guard = 0; pendingDestroy.Count > 0 && guard < 100; guard++)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) DestroyTree(go);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject root)
        {
            var all = new List<GameObject>();
            Gather(root, all);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
            root.tr.Attach(null);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
        }

        static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.tr.children) Gather(child.go, all);
        }

        /// <summary>Destroys every scene object whose root is not kept (DontDestroyOnLoad).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.tr.parentTr == null && !go.keep) DestroyNow(go);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>Runs a scene build: its objects get Awake/OnEnable once it returns.</summary>
        internal static void BuildScene(Action build)
        {
            Mode saved = mode;
            mode = Mode.Loading;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { mode = saved; }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.tr.parentTr == null) Activate(go);
        }

        /// <summary>Runs a Resources build in asset mode: objects made there are prefabs.</summary>
        internal static Object BuildAsset(Func<Object> build)
        {
            Mode saved = mode;
            mode = Mode.Asset;
            try { return build(); }
            finally { mode = saved; }
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat) =>
            invokes.Add(new InvokeEntry { owner = owner, name = name, due = Time.timeExact + Math.Max(0f, time), repeat = repeat });

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in invokes)
                if (e.owner == (object)owner && (name == null || e.name == name)) e.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name) =>
            invokes.Any(e => !e.cancelled && e.owner == (object)owner && (name == null || e.name == name));

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled) continue;
                if (e.owner.destroyed) { e.cancelled = true; continue; }
                if (Time.timeExact < e.due - 1e-5) continue;
                if (e.repeat > 0) e.due += e.repeat; else e.cancelled = true;
                MethodInfo m = FindMessage(e.owner.GetType(), e.name, false);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                else Call(e.owner, m, null);
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            routines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in routines)
                if (co.owner == (object)owner && which(co)) co.done = true;
            if (!inStep) routines.RemoveAll(c => c.done);
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                if (co.endOfFrame != endOfFrame || Time.frameCount < co.readyFrame) continue;
                bool ready = co.waitKind switch
                {
                    Coroutine.Wait.Scaled => Time.timeExact >= co.until - 1e-5,
                    Coroutine.Wait.Realtime => Time.unscaledExact >= co.until - 1e-5,
                    Coroutine.Wait.Other => co.other == null || co.other.done,
                    _ => true,
                };
                if (ready) Resume(co);
            }
            routines.RemoveAll(c => c.done);
        }

        // A coroutine that ends resumes at once the ones that yielded it.
        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (Coroutine w in routines.ToArray())
                if (!w.done && w.waitKind == Coroutine.Wait.Other && w.other == co && !w.owner.destroyed) Resume(w);
        }

        static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                co.waitKind = Coroutine.Wait.Frame;
                co.endOfFrame = false;
                co.other = null;
                co.readyFrame = Time.frameCount + 1;
                // WaitForFixedUpdate has no case of its own, so, like null or any other value, it
                // resumes the coroutine after the next frame's Update; Unity resumes it right
                // after the next physics step, before Update.
                switch (y)
                {
                    case WaitForSeconds w: co.waitKind = Coroutine.Wait.Scaled; co.until = Time.timeExact + w.seconds; break;
                    case WaitForSecondsRealtime w: co.waitKind = Coroutine.Wait.Realtime; co.until = Time.unscaledExact + w.seconds; break;
                    case WaitForEndOfFrame _:
                        co.endOfFrame = true;
                        if (inStep) co.readyFrame = Time.frameCount;
                        break;
                    case Coroutine c: co.waitKind = Coroutine.Wait.Other; co.other = c; co.readyFrame = Time.frameCount; break;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                }
                return;
            }
        }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Scaled, Realtime, Other }
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal Wait waitKind;
        internal double until;
        internal int readyFrame;
        internal Coroutine other;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Resumes on the next frame (the loop runs one fixed step per frame).</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public static class Time
    {
        internal static double timeExact, unscaledExact, levelExact;
        static float scale = 1f;

        public static float time => (float)timeExact;
        public static float unscaledTime => (float)unscaledExact;
        /// <summary>
        /// Driven by the frame clock, this value advances by FrameTime per Step and stays fixed
        /// inside a frame, unlike Unity, where it reads the real clock and can change between calls
        /// within one frame.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledExact;
        public static float timeSinceLevelLoad => (float)levelExact;
        public static float deltaTime { get; private set; } = Engine.FrameTime;
        public static float unscaledDeltaTime { get; private set; } = Engine.FrameTime;
        /// <summary>Settable as in Unity; the loop still runs one fixed step per frame.</summary>
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => scale;
            set
            {
                if (value < 0) { Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); return; }
                scale = value;
            }
        }

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * scale;
            unscaledExact += unscaledDeltaTime;
            timeExact += deltaTime;
            levelExact += deltaTime;
        }

        internal static void ResetClock()
        {
            timeExact = unscaledExact = levelExact = 0;
            scale = 1f;
            frameCount = 0;
            deltaTime = unscaledDeltaTime = Engine.FrameTime;
        }

        internal static void LevelLoaded() => levelExact = 0;
    }
}
