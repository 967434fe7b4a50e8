// The engine stand-in's own entry point for the host (not a Unity API): the scene's root objects, the frame
// step that runs Start, Update, coroutines, Invoke timers and tweens, deferred destruction, scene reloads and
// quitting. The host (example/ or a test) builds the scene with a scene builder and calls Step each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly HashSet<GameObject> keep = new HashSet<GameObject>();
        static readonly List<Timer> timers = new List<Timer>();
        static int frame;

        /// <summary>Builds the scene: called at start and again on each SceneManager.LoadScene.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Prefabs that Resources.Load hands out, by path (e.g. "Prefabs/Audio/AudioCtrl").</summary>
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        /// <summary>Hooks run once a frame after Update (LeanTween, the native stand-ins' replies).</summary>
        public static event Action FrameHooks;
        /// <summary>Exceptions thrown by the game's code in a callback; logged and kept as Unity would log them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        internal static string pendingScene;
        public static int FrameCount { get { return frame; } }
        /// <summary>The scene's root objects, inactive ones too.</summary>
        public static IReadOnlyList<GameObject> Roots { get { return roots; } }

        public class Timer
        {
            public float due;
            public Action action;
            public bool repeating, cancelled;
            public string name;
            public object owner;
        }

        static List<Action> nextFrame = new List<Action>();
        /// <summary>Runs the action at the start of the next frame (the stand-ins' asynchronous replies).</summary>
        public static void NextFrame(Action action) { nextFrame.Add(action); }

        internal static Timer Schedule(float delay, Action action, bool repeating = false)
        {
            var t = new Timer { due = Time.time + delay, action = action, repeating = repeating };
            timers.Add(t);
            return t;
        }

        /// <summary>Drops every object and state and builds the scene by name.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var g in roots.ToList()) if (!keep.Contains(g)) DestroyNow(g);
            roots.RemoveAll(g => !keep.Contains(g));
            timers.RemoveAll(t => !(t.owner is MonoBehaviour m && keep.Contains(m.transform.root.gameObject)));
            pendingDestroy.Clear();
            pendingScene = null;
            loading = true;
            try { SceneBuilder?.Invoke(sceneName); }
            finally { loading = false; }
            foreach (var g in roots.ToList()) Lifecycle.Refresh(g);
        }

        /// <summary>True while the scene builder runs: as in Unity, Awake waits until the whole scene is there.</summary>
        internal static bool loading;

        /// <summary>Makes a prefab asset: an object outside the scene whose scripts run only in its copies.</summary>
        public static GameObject CreatePrefab(string name) { return new GameObject(name, false); }

        /// <summary>Clears all state between runs (tests).</summary>
        public static void Reset()
        {
            foreach (var g in roots.ToList()) DestroyNow(g);
            roots.Clear(); timers.Clear(); pendingDestroy.Clear(); Prefabs.Clear(); Exceptions.Clear(); keep.Clear();
            FrameHooks = null; nextFrame.Clear(); SceneBuilder = null; QuitRequested = false; pendingScene = null; frame = 0;
            Time.Reset();
            LeanTween.cancelAll();
            Input.Reset();
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.Advance(deltaTime);
            var due = nextFrame; nextFrame = new List<Action>();
            foreach (var a in due) try { a(); } catch (Exception e) { Report(e); }
            var behaviours = AllSceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours)
                if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Lifecycle.Call(b, "Start"); }
            foreach (var b in behaviours)
                if (b.isActiveAndEnabled && !b.destroyed) Lifecycle.Call(b, "Update");
            foreach (var b in behaviours)
                foreach (var co in b.coroutines.ToList())
                    if (b.gameObject.activeInHierarchy && co.lastFrame != frame) co.Step();
            foreach (var t in timers.ToList())
            {
                if (t.cancelled) { timers.Remove(t); continue; }
                if (Time.time < t.due) continue;
                if (!t.repeating) timers.Remove(t);
                try { t.action(); } catch (Exception e) { Report(e); }
            }
            foreach (var b in behaviours)
                if (b.isActiveAndEnabled && !b.destroyed) Lifecycle.Call(b, "LateUpdate");
            LeanTween.Update();
            if (FrameHooks != null)
                foreach (Action hook in FrameHooks.GetInvocationList())
                    try { hook(); } catch (Exception e) { Report(e); }
            foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            Input.EndFrame();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            return roots.ToList().SelectMany(r => r.transform.SelfAndDescendants()).Select(t => t.gameObject);
        }

        internal static void SetInScene(GameObject g, bool inScene)
        {
            foreach (var t in g.transform.SelfAndDescendants()) t.gameObject.inScene = inScene;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (var t in g.transform.SelfAndDescendants().Reverse().ToList())
                {
                    var go = t.gameObject;
                    foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (c.enabledCalled) { c.enabledCalled = false; Lifecycle.Call(c, "OnDisable"); }
                        if (c.awoken) Lifecycle.Call(c, "OnDestroy");
                        c.StopAllCoroutines(); c.CancelInvoke();
                        c.destroyed = true;
                    }
                    foreach (var c in go.components) c.destroyed = true;
                    go.destroyed = true;
                }
                if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
                roots.Remove(g);
            }
            else if (obj is Transform) DestroyNow(((Component)obj).gameObject);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour m)
                {
                    if (m.enabledCalled) { m.enabledCalled = false; Lifecycle.Call(m, "OnDisable"); }
                    if (m.awoken) Lifecycle.Call(m, "OnDestroy");
                    m.StopAllCoroutines(); m.CancelInvoke();
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            Debug.LogException(e);
        }
    }

    /// <summary>Awake, OnEnable, OnDisable as objects are added, activated and deactivated; calls by name.</summary>
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            cache[(type, name)] = m;
            return m;
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            var m = Find(b.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            try
            {
                object r = m.Invoke(b, null);
                if (r is System.Collections.IEnumerator e) b.StartCoroutine(e);
            }
            catch (Exception e) { Engine.Report(e); }
        }

        internal static object CallByName(MonoBehaviour b, string name, object arg)
        {
            var m = Find(b.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            if (ps.Length == 1 && ps[0].ParameterType == typeof(object[]) && !(arg is object[])) arg = new[] { arg };
            try { return m.Invoke(b, ps.Length == 0 ? null : new[] { arg }); }
            catch (Exception e) { Engine.Report(e); return null; }
        }

        /// <summary>Brings every behaviour under g to the state that its activity calls for.</summary>
        internal static void Refresh(GameObject g)
        {
            if (g == null || !g.inScene || Engine.loading) return;
            foreach (var t in g.transform.SelfAndDescendants().ToList())
            {
                var go = t.gameObject;
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (c.destroyed) continue;
                    if (active && !c.awoken) { c.awoken = true; Call(c, "Awake"); }
                    bool on = active && c.enabled && !c.destroyed && go.activeInHierarchy;
                    if (on && !c.enabledCalled) { c.enabledCalled = true; Call(c, "OnEnable"); }
                    else if (!on && c.enabledCalled)
                    {
                        c.enabledCalled = false;
                        Call(c, "OnDisable");
                        if (!go.activeInHierarchy) c.StopAllCoroutines();
                    }
                }
            }
        }
    }
}
