// Stand-in for the Unity engine (UnityEngine): Object.Instantiate, cloning a hierarchy the way Unity's serializer copies it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Clone
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Make(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation, bool worldStays)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = Tree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
            root.name = source.name + "(Clone)";
            GameObject.SetKeep(root, false);

            Transform t = root.tr;
            if (parent != null)
            {
                if (worldStays && !placed)
                {
                    Transform src = source.tr;
                    t.Attach(parent);
                    t.position = src.position;
                    t.rotation = src.rotation;
                }
                else t.Attach(parent);
            }
            if (placed) { t.position = position; t.rotation = rotation; }

            if (Engine.mode == Engine.Mode.Normal && !root.isAsset) Engine.Activate(root);
            return original is Component ? map[original] : root;
        }

        static GameObject Tree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.tr] = go.tr;
            go.tr.localPosition = src.tr.localPosition;
            go.tr.localRotation = src.tr.localRotation;
            go.tr.localScale = src.tr.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = go.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                map[c] = copy;
            }
            foreach (Transform child in src.tr.children)
                Tree(child.go, map).tr.Attach(go.tr);
            return go;
        }

        /// <summary>Fields Unity serializes: instance fields that are public or [SerializeField], not readonly or [NonSerialized].</summary>
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
                 && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, Value(f.GetValue(src), map, depth));
        }

        /// <summary>References into the cloned hierarchy map to the copies; arrays, lists and [Serializable] classes are copied.</summary>
        static object Value(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a [Serializable] class type stays null in the copy here, whereas
            // Unity's serializer fills such a field with a new instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || depth > 10) return v;
            if (v is Array a)
            {
                // Unity's serializer skips multidimensional arrays, so in its copy such a field
                // keeps its field-initializer value; this stub gives the copy a shallow clone of
                // the array.
                if (a.Rank != 1) return a.Clone();
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Value(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(Value(e, map, depth + 1));
                return r;
            }
            if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System")
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object r = Activator.CreateInstance(t, true);
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            // Everything else, dictionaries and classes without [Serializable] among them, is
            // shared by reference with the copy, whereas Unity does not serialize these and leaves
            // the copy's field at its initializer value.
            return v;
        }
    }
}
