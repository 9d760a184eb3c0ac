// Stand-in for the Unity engine (not Unity's code): the scene objects the game's scripts use and a
// small player loop that runs them. Frames are a fixed 0.02 s; a scene is built by a builder that
// the host program registers, as a scene file would be loaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static List<Action> later = new List<Action>();
        static string pendingScene;
        internal static bool building;

        public static string Scene { get; private set; }
        public static bool HasQuit { get; internal set; }
        /// <summary>Exceptions that scripts threw; like Unity, the loop logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static IEnumerable<GameObject> Objects => objects.ToArray();

        public static void Register(string scene, Action build) => builders[scene] = build;

        /// <summary>Loads the first scene at once, as the player does on launch.</summary>
        public static void Start(string scene) => Load(scene);

        internal static void RequestLoad(string scene) => pendingScene = scene;

        /// <summary>Runs an action at the start of the next frame (answers of services and SDKs).</summary>
        public static void Later(Action action) => later.Add(action);

        static void Load(string scene)
        {
            if (!builders.ContainsKey(scene))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in objects.ToArray())
                if (!go.transform.root.gameObject.kept) Object.Destroy(go);
            Scene = scene;
            building = true;
            try { builders[scene](); }
            finally { building = false; }
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy) go.Wake(false);
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (var go in objects.ToArray())
                foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                    if (b.isActiveAndEnabled) yield return b;
        }

        public static void Frame()
        {
            if (HasQuit) return;
            var due = later;
            later = new List<Action>();
            foreach (var a in due) Guard(a);
            foreach (var b in Running())
                if (!b.started) { b.started = true; Call(b, "Start"); }
            foreach (var b in Running()) if (b.started) Call(b, "FixedUpdate");
            foreach (var b in Running()) if (b.started) Call(b, "Update");
            foreach (var c in coroutines.ToArray()) Guard(() => Step(c));
            coroutines.RemoveAll(c => c.done);
            Guard(() => DG.Tweening.DOTween.Step(FrameTime));
            GUI.BeginFrame();
            foreach (var b in Running()) if (b.started) Call(b, "OnGUI");
            GUI.EndFrame();
            Input.EndFrame();
            Time.time += FrameTime;
            if (pendingScene != null)
            {
                var s = pendingScene;
                pendingScene = null;
                Load(s);
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !HasQuit; i++) Frame();
        }

        /// <summary>Sends a message such as OnApplicationPause to every script, as the player does.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (var go in objects.ToArray())
                foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                    Call(b, method, args);
        }

        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            later.Clear();
            builders.Clear();
            Errors.Clear();
            pendingScene = null;
            Scene = null;
            HasQuit = false;
            Time.time = 0;
            PlayerPrefs.DeleteAll();
            Resources.Clear();
            GUI.Clear();
            DG.Tweening.DOTween.Clear();
        }

        /// <summary>Runs an action as the loop runs a script: an exception is logged, not thrown.</summary>
        public static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name + args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name + args)] = m;
        }

        internal static bool Call(object target, string name, params object[] args)
        {
            var m = Method(target.GetType(), name, args.Length);
            if (m == null) return false;
            Guard(() =>
            {
                if (m.Invoke(target, args) is IEnumerator routine && target is MonoBehaviour b) b.StartCoroutine(routine);
            });
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Step(c, true);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Step(Coroutine c, bool first = false)
        {
            if (c.done) return;
            // A coroutine ends only when its object is destroyed. In Unity, deactivating the
            // object also stops its coroutines.
            if (c.owner.gameObject != null && c.owner.gameObject.destroyed) { c.done = true; return; }
            if (!first && !Ready(c.wait)) return;
            c.wait = null;
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch { c.done = true; throw; }
                if (!more) { c.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
                c.wait = y;
                return;
            }
            c.done = true;
        }

        static bool Ready(object wait)
        {
            if (wait is WaitForSeconds w) return Time.time >= w.until - 1e-4f;
            if (wait is WWW www) return www.isDone;
            return true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal bool done;
    }

    public class Object
    {
        string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Destroy acts at once here and gives no OnDisable or OnDestroy, while Unity waits until
        /// the end of the frame and sends both. A component passed here is left in place, while
        /// Unity removes it from its object.
        /// </summary>
        public static void Destroy(Object obj) => (obj as GameObject)?.DestroyTree();

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // This stub marks the root of whatever object it is given. Unity applies
            // DontDestroyOnLoad only to root objects, or to components on them, and warns for any
            // other object.
            if (go != null) go.transform.root.gameObject.kept = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here; a component throws. Unity clones the
            // component's whole object and returns the copy of that component.
            var src = original as GameObject ?? throw new ArgumentException("The Object you want to instantiate is null.");
            var copy = src.Clone(null);
            copy.name = src.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!Engine.building && copy.activeInHierarchy) copy.Wake(true);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed, asset;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (var t in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform))) AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            // Deactivating changes only the flag: no script gets OnDisable, while Unity sends
            // OnDisable to each enabled script that leaves the hierarchy.
            if (!was && activeInHierarchy && !Engine.building) Wake(true);
        }

        /// <summary>Awake (once) and OnEnable for the scripts of this object and its active children.</summary>
        internal void Wake(bool tree)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) Wake(b);
            if (tree)
                foreach (var child in transform.children.ToArray())
                    if (child.gameObject.activeInHierarchy) child.gameObject.Wake(true);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Engine.Call(b, "Awake"); }
            if (b.enabled) Engine.Call(b, "OnEnable");
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b && !Engine.building && activeInHierarchy && !asset) Wake(b);
            return c;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Call(b, methodName, value) || Engine.Call(b, methodName);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Only an exact name is matched. Unity also reads a name that contains '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal void DestroyTree()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            destroyed = true;
            Engine.objects.Remove(this);
            transform.SetParent(null);
        }

        internal void Unregister()
        {
            asset = true;
            Engine.objects.Remove(this);
            foreach (var child in transform.children) child.gameObject.Unregister();
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.active = active;
            copy.tag = tag;
            copy.transform.CopyFrom(transform);
            copy.transform.SetParent(parent);
            foreach (var c in components.Where(c => !(c is Transform))) copy.components.Add(c.CloneFor(copy));
            foreach (var child in transform.children) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public override string name { get { return gameObject?.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        internal virtual Component CloneFor(GameObject owner)
        {
            // This is a shallow copy, so fields that point at objects in the original hierarchy
            // still point there. Unity's Instantiate redirects such references to the matching
            // objects in the copy.
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if (c is Behaviour b) { b.awoken = false; b.started = false; }
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
        public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform root => parent == null ? this : parent.root;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 position
        {
            // World position here is the sum of the local positions up the chain. Unlike Unity, it
            // ignores each parent's rotation and scale: a child at local (1,0,0) under a parent at
            // (5,0,0) with scale 2 sits at (6,0,0), where Unity gives (7,0,0).
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            rotation = other.rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// The rect is always centred, as if the pivot were (0.5, 0.5); Unity places it by the real
        /// pivot. A size of 100 by 100 gives x from -50 to 50.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r) sizeDelta = r.sizeDelta;
        }
    }
}
