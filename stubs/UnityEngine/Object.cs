// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public string name
        {
            get => this is Component c && c.go != null ? c.go.name : objectName;
            set { if (this is Component c && c.go != null) c.go.name = value; else objectName = value; }
        }

        /// <summary>
        /// This uses the runtime's identity hash, which two live objects can share. Unity's
        /// instance IDs are unique among loaded objects.
        /// </summary>
        public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => GetInstanceID();

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        internal void CheckAlive()
        {
            if (destroyed)
                throw new MissingReferenceException("The object of type '" + GetType().Name +
                    "' has been destroyed but you are still trying to access it.");
        }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Clone.Make(original, null, false, default, default, false);
        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
            Clone.Make(original, parent, false, default, default, instantiateInWorldSpace);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Clone.Make(original, null, true, position, rotation, false);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            Clone.Make(original, parent, true, position, rotation, false);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Instantiate((Object)original, position, rotation, parent);

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        // ---- Destroy ----
        public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (IsNull(go) || go.isAsset) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            GameObject.SetKeep(go, true);
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        [ThreadStatic] internal static GameObject constructing;
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform tr;
        internal bool isAsset, keep, activeSelfFlag = true;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.mode == Engine.Mode.Asset;
            tr = (Transform)AddRaw(typeof(Transform));
            if (!isAsset) Engine.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { CheckAlive(); return tr; } }
        /// <summary>
        /// This stub accepts any string and turns null into Untagged, and CompareTag just compares
        /// strings. Unity throws for a tag that is not defined in the tag manager.
        /// </summary>
        public string tag { get => tagName; set => tagName = value ?? "Untagged"; }
        /// <summary>
        /// This stub stores any int. Unity rejects layers outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string tag) => tagName == tag;
        public GameObject gameObject => this;

        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentTr)
                    if (!t.go.activeSelfFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            CheckAlive();
            if (activeSelfFlag == value) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            bool after = activeInHierarchy;
            if (isAsset || before == after) return;
            if (after) Engine.Activate(this); else Engine.Deactivate(this);
        }

        // ---- components ----
        internal Component AddRaw(Type type)
        {
            GameObject saved = constructing;
            constructing = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { constructing = saved; }
            c.go = this;
            components.Add(c);
            if (!isAsset && c is Behaviour b) { Engine.behaviours.Add(b); Engine.unstarted.Add(b); }
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            CheckAlive();
            if (componentType == typeof(Transform)) throw new ArgumentException("A GameObject already has a Transform.");
            Component c = AddRaw(componentType);
            if (c is Behaviour b && !isAsset && Engine.mode == Engine.Mode.Normal && activeInHierarchy)
                Engine.Wake(b);
            return c;
        }

        public T GetComponent<T>() { CheckAlive(); foreach (Component c in components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type)
        {
            CheckAlive();
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { CheckAlive(); return components.OfType<T>().ToArray(); }
        public Component[] GetComponents(Type type) { CheckAlive(); return components.Where(type.IsInstanceOfType).ToArray(); }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) =>
            GetComponentsInChildren<Component>(includeInactive).FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            CheckAlive();
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.tr.children) Collect(child.go, includeInactive, list);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            CheckAlive();
            for (Transform t = tr; t != null; t = t.parentTr)
                if (includeInactive || t.go.activeInHierarchy)
                    foreach (Component c in t.go.components) if (c is T found) return found;
            return default;
        }

        // ---- messages ----
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            CheckAlive();
            if (isAsset || !activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || c is Transform) continue;
                var m = Engine.FindMessage(c.GetType(), methodName, true);
                if (m == null) continue;
                received = true;
                Engine.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.tr;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parentTr;
                    ok = t != null && t.go.name == parts[i];
                }
                if (ok && (!rooted || t.parentTr == null)) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives an empty array here. Unity throws for a tag that is
        /// missing from the tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => !g.destroyed && g.tagName == tag && g.activeInHierarchy).ToArray();

        internal static void SetKeep(GameObject go, bool keep)
        {
            go.keep = keep;
            foreach (Transform child in go.tr.children) SetKeep(child.go, keep);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        protected Component() { go = GameObject.constructing; }

        public GameObject gameObject { get { CheckAlive(); return go; } }
        public Transform transform { get { CheckAlive(); return go.tr; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => gameObject.GetComponentInParent<T>(includeInactive);

        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true, awoken, started, enabledCalled;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (go == null || go.isAsset || destroyed) return;
                if (value && awoken && Engine.mode == Engine.Mode.Normal && go.activeInHierarchy) Engine.Wake(this);
                else if (!value && enabledCalled) { enabledCalled = false; Engine.Send(this, "OnDisable"); }
            }
        }

        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go.isAsset || !go.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartRoutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) => Engine.StopRoutines(this, c => c.root == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopRoutines(this, c => c == routine);
        public void StopAllCoroutines() => Engine.StopRoutines(this, c => true);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0f) throw new ArgumentException("Invoke repeat rate has to be larger than 0.");
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }
        public void CancelInvoke() => Engine.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName ?? "");
        public bool IsInvoking() => Engine.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName ?? "");

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This only constructs the instance, so Awake and OnEnable are never called. Unity's
        /// CreateInstance runs both.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
