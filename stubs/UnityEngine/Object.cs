// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): a plain in-memory hierarchy that lets the game's scripts run outside Unity. No scene file
// exists, so the hierarchy answers what the code asks of it (see Transform.Find, GameObject.Find and
// GetComponent), and serialized fields are filled as Unity's loader would (see Serialization.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Object
    {
        string _name;
        public string name { get { return _name ?? GetType().Name; } set { _name = value; } }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }
        /// <summary>
        /// worldPositionStays is ignored in this stub; Unity uses it to decide whether the clone
        /// keeps its world pose or its local one under the new parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent); }
        /// <summary>
        /// The rotation argument is ignored here and in the overload below; only the position is
        /// applied, while Unity sets both position and rotation on the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T c = (T)Cloner.Clone(original, null);
            Cloner.TransformOf(c).position = position;
            return c;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T c = (T)Cloner.Clone(original, parent);
            Cloner.TransformOf(c).position = position;
            return c;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t <= 0f) Engine.pendingDestroy.Add(obj);
            else Engine.Schedule(t, () => Destroy(obj));
        }
        /// <summary>The object's root stays when a scene is loaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // This stub keeps the root of whatever object is passed, a child's too; Unity applies
            // DontDestroyOnLoad only to root objects and just logs a warning for a child.
            var t = Cloner.TransformOf(target).root;
            Engine.keep.Add(t.gameObject);
        }
        public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched, so FindObjectsOfType<GameObject>() yields an empty
            // array here, whereas Unity returns every active GameObject.
            return Engine.AllSceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        bool _activeSelf = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            // Every object gets a RectTransform as its transform, unlike Unity, where a plain
            // GameObject has a Transform and only UI objects have a RectTransform.
            components.Add(new RectTransform { gameObject = this });
            if (inScene) Engine.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !_activeSelf) return false;
                Transform p = transform.parent;
                return p == null ? inScene : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Lifecycle.Refresh(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Serialization.FillFields(c);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponentNoAdd(r.m_Type0) == null) AddComponent(r.m_Type0);
            Lifecycle.Refresh(this);
            return c;
        }

        internal Component GetComponentNoAdd(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>No scene or prefab exists, so a component asked for and absent is added blank, as the
        /// scene would have held it.</summary>
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            var c = GetComponentNoAdd(type);
            if (c != null) return c;
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            return AddComponent(type);
        }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return transform.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return transform.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            // A method that no component declares is silently skipped; Unity's SendMessage, by
            // default, logs an error when no receiver is found.
            foreach (var c in components.OfType<MonoBehaviour>().ToList()) Lifecycle.CallByName(c, methodName, value);
        }

        /// <summary>Finds an active object by name or path; absent, it is created blank, since the scene would
        /// have held it.</summary>
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            string first = path.Split('/')[0];
            string rest = path.Length > first.Length ? path.Substring(first.Length + 1) : null;
            GameObject found = null;
            if (!name.StartsWith("/") && rest == null)
                found = Engine.AllSceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == first);
            if (found == null) found = Engine.roots.FirstOrDefault(g => !g.destroyed && g.name == first);
            if (found == null) found = new GameObject(first);
            return rest == null ? found : found.transform.Find(rest).gameObject;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws for an
            // undefined tag.
            return Engine.AllSceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }
    }

    public partial class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
        public Transform transform { get { return _gameObject.transform; } }
        public new string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public bool CompareTag(string t) { return _gameObject.tag == t; }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return transform.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return transform.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public void SendMessage(string methodName) { _gameObject.SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
    }

    public partial class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, started, enabledCalled;
        public bool enabled
        {
            get { return _enabled; }
            set { if (_enabled == value) return; _enabled = value; if (gameObject != null) Lifecycle.Refresh(gameObject); }
        }
        public bool isActiveAndEnabled { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Engine.Timer> invokes = new List<Engine.Timer>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine starts even when the object is inactive; Unity refuses to start a
            // coroutine on an inactive object and logs an error.
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Lifecycle.CallByName(this, methodName, null));
        }
        public void StopCoroutine(Coroutine co) { if (co != null) co.Stop(); }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in coroutines.ToList()) if (co.Holds(routine)) co.Stop();
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var co in coroutines.ToList()) if (co.methodName == methodName) co.Stop();
        }
        public void StopAllCoroutines() { foreach (var co in coroutines.ToList()) co.Stop(); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Timer timer = null;
            timer = Engine.Schedule(time, () =>
            {
                if (destroyed || gameObject == null || gameObject.destroyed) { invokes.Remove(timer); return; }
                if (repeatRate > 0f) timer.due = Time.time + repeatRate; else invokes.Remove(timer);
                Lifecycle.CallByName(this, methodName, null);
            }, repeatRate > 0f);
            timer.name = methodName;
            timer.owner = this;
            invokes.Add(timer);
        }
        public void CancelInvoke()
        {
            foreach (var t in invokes) t.cancelled = true;
            invokes.Clear();
        }
        public void CancelInvoke(string methodName)
        {
            foreach (var t in invokes.Where(t => t.name == methodName).ToList()) { t.cancelled = true; invokes.Remove(t); }
        }
        public bool IsInvoking() { return invokes.Count > 0; }
        public bool IsInvoking(string methodName) { return invokes.Any(t => t.name == methodName); }

    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: nested enumerators on a stack, resumed by the frame loop.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string methodName;
        object waitingOn;
        float waitUntil;
        internal bool done;
        internal int lastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            methodName = routine?.GetType().Name.Split('>')[0].TrimStart('<');
        }
        internal bool Holds(IEnumerator e) { return stack.Contains(e); }
        internal void Stop() { done = true; owner.coroutines.Remove(this); }

        bool Waiting()
        {
            switch (waitingOn)
            {
                case null: return false;
                case WaitForSeconds _: return Time.time < waitUntil;
                case AsyncOperation op: return !op.isDone;
                case Coroutine co: return !co.done;
                // A WaitForEndOfFrame, like any value not listed above, resumes at the next
                // frame's coroutine pass, whereas Unity resumes WaitForEndOfFrame at the end of
                // the same frame.
                default: return false;
            }
        }

        /// <summary>Runs the routine until its next wait; called once at start and then each frame.</summary>
        internal void Step()
        {
            if (done) return;
            lastFrame = Engine.FrameCount;
            if (Waiting()) return;
            waitingOn = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Report(e); Stop(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitingOn = y;
                if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
            Stop();
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// The height argument is dropped, unlike Unity's SpaceAttribute, which keeps it in a height
    /// field; the header below is dropped likewise, where Unity keeps it in a header field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
