// Stand-in for the Unity engine's object model and player loop (UnityEngine.Object, GameObject,
// Component, Behaviour, MonoBehaviour, Transform, RectTransform), not Unity itself. A host
// registers scene builders in Engine.Scenes and calls Engine.Frame to run one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;
        internal virtual bool Dead => destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.Dead ? b is null || b.Dead : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Engine.Clone(original, true);
            GameObject root = clone as GameObject ?? (clone as Component).gameObject;
            root.transform.position = position;
            root.transform.rotation = rotation;
            Engine.Awaken(root);
            return clone;
        }
        /// <summary>
        /// Only a GameObject is destroyed here, at the end of the frame t seconds on. A component
        /// passed in is ignored, whereas Unity removes that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is GameObject g && !g.Dead) Engine.doomed.Add((g, Engine.frame + Engine.Frames(t)));
        }
        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? (target as Component).gameObject).kept = true;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool self = true, kept;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (Type t in components) if (t != typeof(RectTransform)) AddComponent(t);
        }

        internal GameObject(GameObject source)
        {
            name = source.name;
            tag = source.tag;
            self = source.self;
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Transform t) transform = t;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy && !Engine.loading) Engine.Enable(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public void SetActive(bool value)
        {
            if (self == value) return;
            List<GameObject> tree = Engine.Tree(this);
            List<bool> before = tree.ConvertAll(g => g.activeInHierarchy);
            self = value;
            if (Engine.loading) return;
            for (int i = 0; i < tree.Count; i++)
                if (before[i] != tree[i].activeInHierarchy)
                    foreach (Component c in tree[i].components.ToArray())
                        if (value) Engine.Enable(c);
                        else if (c is MonoBehaviour m && m.awoken && m.enabled) m.Call("OnDisable");
        }

        public void SendMessage(string methodName, object value = null)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            MonoBehaviour[] receivers = components.OfType<MonoBehaviour>().Where(m => Engine.Method(m.GetType(), methodName, args.Length) != null).ToArray();
            if (receivers.Length == 0) Debug.Log("SendMessage " + methodName + " has no receiver!");
            foreach (MonoBehaviour m in receivers) m.Call(methodName, args);
        }

        /// <summary>
        /// Names are compared whole, so a path such as "Parent/Child" finds nothing here, while
        /// Unity's Find resolves it through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Dead => destroyed || gameObject.destroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// This is a shallow copy of every field. Unity's Instantiate copies only serialized fields
        /// and gives the copy its own arrays and lists. Clone replaces only arrays of Object, so
        /// other arrays and any lists stay shared with the original.
        /// </summary>
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, at = Engine.frame + Engine.Frames(time), rate = Math.Max(1, Engine.Frames(repeatRate)) });
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);

        // Calls one of the script's messages (Awake, Update, OnCollisionEnter2D, ...) if it has it.
        // As in Unity, an exception is logged and the frame goes on.
        internal void Call(string method, params object[] args)
        {
            MethodInfo m = Engine.Method(GetType(), method, args.Length);
            try { m?.Invoke(this, args); }
            catch (TargetInvocationException e) { Engine.Log(this, method, e.InnerException); }
        }
    }

    public sealed class Coroutine { }
    public sealed class WaitForEndOfFrame { }
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Rotation is held only in world terms, so localRotation reads and writes the world
        /// rotation even under a rotated parent. In Unity, localRotation is relative to the parent.
        /// </summary>
        public Quaternion localRotation { get => rotation; set => rotation = value; }
        public Transform parent { get => parentT; set => SetParent(value); }

        // As in Unity, the world position stays.
        public void SetParent(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>The player loop: one frame runs physics contacts, Start, Update, coroutines, invokes,
    /// end-of-frame coroutines, due destruction and a pending scene load. A frame is 1/60 s of game time.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static bool quit;
        public static IReadOnlyList<GameObject> Objects => objects;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static int frame;
        internal static bool loading;
        internal static string nextScene;
        internal static List<(GameObject go, int at)> doomed = new List<(GameObject, int)>();
        internal static List<Invoke> invokes = new List<Invoke>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool endOfFrame;

        internal class Invoke { public MonoBehaviour owner; public string method; public int at, rate; }
        class Routine { public MonoBehaviour owner; public IEnumerator it; public int at; public bool eof; }

        internal static int Frames(float seconds) => (int)Math.Round(seconds * 60);

        public static void Frame()
        {
            Physics();
            List<MonoBehaviour> live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live)
                if (!b.started && Runs(b)) { b.started = true; b.Call("Start"); }
            foreach (MonoBehaviour b in live)
                if (b.started && Runs(b)) b.Call("Update");
            Resume(false);
            foreach (Invoke i in invokes.ToArray())
                if (i.owner.Dead) invokes.Remove(i);
                else if (i.at <= frame && i.owner.gameObject.activeInHierarchy) { i.at += i.rate; i.owner.Call(i.method); }
            Resume(true);
            foreach (var d in doomed.ToArray())
                if (d.at <= frame) { doomed.Remove(d); DestroyNow(d.go); }
            if (nextScene != null) { string s = nextScene; nextScene = null; Load(s); }
            frame++;
            Input.mouseDown = Input.mouseUp = false;
            Input.key = KeyCode.None;
        }

        static bool Runs(MonoBehaviour b) => !b.Dead && b.enabled && b.gameObject.activeInHierarchy;

        // Rigidbody2D velocity moves its object; colliders whose boxes overlap touch. Each new
        // contact sends OnCollisionEnter2D to both sides, or OnTriggerEnter2D when either is a trigger.
        static void Physics()
        {
            // Only velocity moves a body here: there is no gravity and overlapping bodies are not
            // pushed apart. Unity's Rigidbody2D falls under gravity by default and resolves
            // collisions.
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy && g.GetComponent<Rigidbody2D>() is Rigidbody2D r)
                    g.transform.position += (Vector3)r.velocity * Time.deltaTime;
            // Any two enabled box colliders that overlap get enter messages, even with no
            // Rigidbody2D on either, whereas Unity needs one on at least one side. Boxes here
            // ignore the transform's rotation and scale, and no stay or exit messages are sent.
            List<BoxCollider2D> cs = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    BoxCollider2D a = cs[i], b = cs[j];
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    if (Math.Abs(pa.x - pb.x) * 2 >= a.size.x + b.size.x || Math.Abs(pa.y - pb.y) * 2 >= a.size.y + b.size.y) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    Send(a.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D(b));
                    Send(b.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? a : new Collision2D(a));
                }
            contacts = now;
        }

        static void Send(GameObject g, string method, object arg)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray()) m.Call(method, arg);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator it)
        {
            var r = new Routine { owner = owner, it = it };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        // A coroutine stops with its object's destruction or deactivation.
        static void Resume(bool eof)
        {
            endOfFrame = eof;
            foreach (Routine r in routines.ToArray())
                if (r.owner.Dead || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.eof == eof && r.at <= frame) Step(r);
            endOfFrame = false;
        }

        static void Step(Routine r)
        {
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception e) { Log(r.owner, "coroutine", e); more = false; }
            if (!more) { routines.Remove(r); return; }
            object y = r.it.Current;
            r.eof = y is WaitForEndOfFrame;
            r.at = y is WaitForSeconds w ? frame + Frames(w.seconds) : r.eof && !endOfFrame ? frame : frame + 1;
        }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[(type, name, args)] = found;
        }

        internal static void Log(MonoBehaviour owner, string method, Exception e) =>
            Debug.Log(e.GetType().Name + ": " + e.Message + " (" + owner.GetType().Name + "." + method + ")");

        internal static void Enable(Component c)
        {
            if (!(c is MonoBehaviour m)) return;
            if (!m.awoken) { m.awoken = true; m.Call("Awake"); }
            if (m.enabled && !m.Dead && m.gameObject.activeInHierarchy) m.Call("OnEnable");
        }

        internal static void Awaken(GameObject root)
        {
            if (!loading) Wake(Tree(root));
        }

        static void Wake(List<GameObject> objects)
        {
            foreach (GameObject g in objects)
                if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Enable(c);
        }

        internal static List<GameObject> Tree(GameObject g)
        {
            var list = new List<GameObject> { g };
            foreach (Transform c in g.transform.children) list.AddRange(Tree(c.gameObject));
            return list;
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            List<GameObject> tree = Tree(g);
            foreach (GameObject x in tree.Where(x => x.activeInHierarchy).ToList())
                foreach (MonoBehaviour m in x.components.OfType<MonoBehaviour>().ToArray())
                    if (m.awoken && m.enabled) m.Call("OnDisable");
            foreach (GameObject x in tree) { x.destroyed = true; objects.Remove(x); }
            g.transform.parentT?.children.Remove(g.transform);
        }

        /// <summary>Destroys the scene's objects except those kept by DontDestroyOnLoad, then builds the
        /// named scene; its objects wake once all of them are built, as after a scene's deserialisation.</summary>
        public static void Load(string name)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parentT == null && !g.kept) DestroyNow(g);
            if (!Scenes.TryGetValue(name, out Action build)) { Debug.Log("Scene '" + name + "' couldn't be loaded"); return; }
            int first = objects.Count;
            loading = true;
            try { build(); } finally { loading = false; }
            Wake(objects.Skip(first).ToList());
        }

        /// <summary>Copies an object with its children and components; references that point into the
        /// copied hierarchy point into the copy. An asleep copy is woken by the caller.</summary>
        internal static T Clone<T>(T original, bool asleep = false) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = Copy(src, null, map);
            root.name = src.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>().ToList())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        object v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                        else if (v is Object[] a)
                        {
                            var b = (Object[])a.Clone();
                            for (int i = 0; i < b.Length; i++) if (b[i] is Object e && map.TryGetValue(e, out Object m)) b[i] = m;
                            f.SetValue(c, b);
                        }
                    }
            if (!asleep) Awaken(root);
            return (T)map[original];
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src);
            map[src] = g;
            foreach (Component c in src.components)
            {
                Component k = c.Copy();
                g.Attach(k);
                map[c] = k;
                if (k is MonoBehaviour m) m.awoken = m.started = false;
                if (k is Transform t) { t.children = new List<Transform>(); t.parentT = parent; parent?.children.Add(t); }
            }
            foreach (Transform child in src.transform.children.ToList()) Copy(child.gameObject, g.transform, map);
            return g;
        }
    }
}
