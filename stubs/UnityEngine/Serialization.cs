// Part of the engine stand-in: what Unity's loader and Object.Instantiate do with serialized fields.
// FillFields gives a new component's null serialized fields blank values, as a scene or prefab would have
// held them; Cloner copies an object with its children and components, pointing references inside the copy
// into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        /// <summary>How many blank entries a serialized array or list of engine objects gets: the smallest count that
        /// every fixed index the game's code uses fits (HelpUI opens help panel 5; an egg's sprite list is indexed by
        /// its five states).</summary>
        internal const int ArrayLength = 6;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        [ThreadStatic] static List<Type> filling;

        internal static IEnumerable<FieldInfo> Fields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(All)) yield return f;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsSerializable && !t.IsGenericType && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        /// <summary>Fills each null public field without [HideInInspector], and each null [SerializeField] field.</summary>
        internal static void FillFields(Component c)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly) return;
            filling = filling ?? new List<Type>();
            if (filling.Contains(c.GetType()) || filling.Count > 5) return;
            filling.Add(c.GetType());
            try { FillObject(c, c.gameObject, typeof(MonoBehaviour)); }
            finally { filling.RemoveAt(filling.Count - 1); }
        }

        static void FillObject(object target, GameObject owner, Type stop)
        {
            foreach (var f in Fields(target.GetType(), stop))
            {
                if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector)) || f.GetValue(target) != null) continue;
                object v = Blank(f.FieldType, f.Name, owner);
                if (v != null) f.SetValue(target, v);
            }
        }

        static object Blank(Type t, string name, GameObject owner)
        {
            if (t == typeof(string)) return "";
            bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            if (t.IsArray || list)
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                int n = typeof(Object).IsAssignableFrom(e) ? ArrayLength : 0;
                var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                for (int i = 0; i < n; i++) items.Add(Blank(e, name + "[" + i + "]", owner));
                if (list) return items;
                var arr = Array.CreateInstance(e, n);
                items.CopyTo(arr, 0);
                return arr;
            }
            if (t == typeof(GameObject)) return Child(owner, name);
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract || filling.Contains(t)) return null;
                return Child(owner, name).GetComponent(t);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (t.IsAbstract) return null;
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                return asset;
            }
            if (t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object o = Activator.CreateInstance(t);
                FillObject(o, owner, typeof(object));
                return o;
            }
            return null;
        }

        static GameObject Child(GameObject owner, string name)
        {
            var go = new GameObject(name, false);
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }

    internal static class Cloner
    {
        internal static Transform TransformOf(Object o) { return o is GameObject g ? g.transform : ((Component)o).transform; }

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.transform.localPosition = src.transform.localPosition;
            Engine.SetInScene(copy, true);
            if (parent != null) copy.transform.SetParent(parent, false);
            else { Engine.roots.Add(copy); Lifecycle.Refresh(copy); }
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) dst.SetActive(false);
            map[src] = dst;
            var st = (RectTransform)src.transform; var dt = (RectTransform)dst.transform;
            dt.localPosition = st.localPosition; dt.localScale = st.localScale; dt.localRotation = st.localRotation;
            dt.sizeDelta = st.sizeDelta; dt.anchorMin = st.anchorMin; dt.anchorMax = st.anchorMax; dt.pivot = st.pivot;
            map[st] = dt;
            foreach (var c in src.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = dst;
                if (c is Behaviour b && !b.enabled) ((Behaviour)nc).enabled = false;
                dst.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform._parent = dt;
                dt.children.Add(cc.transform);
            }
            return dst;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            foreach (var f in Serialization.Fields(from.GetType(), typeof(MonoBehaviour)))
            {
                if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour) || f.IsStatic || f.IsLiteral) continue;
                if (!engineType && !Serialization.IsSerialized(f)) continue;
                f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // UnityEvent fields get a new empty event, unlike Unity's Instantiate, which
                // copies their persistent listeners.
                case UnityEngine.Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(Remap(x, map));
                    return nl;
                default: return v;
            }
        }
    }
}
