// Stand-in for the Unity engine (UnityEngine): the player loop, the messages, coroutines and invokes, Time, Input,
// Resources, PlayerPrefs, Debug and Cursor. Engine is the host's side: the example (the editor's part) builds scenes
// and prefabs through it and runs the frames. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float next, rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int frame;
        internal static float loadTime;
        static bool building;
        const float Epsilon = 1e-4f;

        /// <summary>Every object of the running scenes, inactive ones too, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed).ToList();

        /// <summary>A fresh engine: no objects, no scenes or prefabs, time 0, nothing held.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) Kill(g);
            objects.Clear(); doomed.Clear(); routines.Clear(); invokes.Clear();
            frame = 0; loadTime = 0;
            Input.Next(new KeyCode[0], 0, 0);
            Input.Next(new KeyCode[0], 0, 0);
            Cursor.lockState = CursorLockMode.None;
            UnityEngine.SceneManagement.SceneManager.Reset();
            Resources.prefabs.Clear();
            // Unity seeds its random generator differently on each run. Here every Reset reseeds
            // with 1, so a run repeats the same random numbers.
            Random.source = new System.Random(1);
        }

        /// <summary>Runs the host's code that makes objects (a scene, prefabs) as the editor would; then wakes them.</summary>
        public static void Build(Action make)
        {
            building = true;
            try { make(); }
            finally { building = false; }
            foreach (GameObject g in objects.ToArray()) foreach (Component c in g.components.ToArray()) Refresh(c);
        }

        /// <summary>Loads the scene asked for now, as the player loads the first scene before the first frame.</summary>
        public static void LoadPendingScene() => UnityEngine.SceneManagement.SceneManager.LoadPending();

        /// <summary>One frame of 0.02 s with these keys held and this mouse movement.</summary>
        public static void Frame(IEnumerable<KeyCode> held, float mouseX = 0, float mouseY = 0)
        {
            Input.Next(held, mouseX, mouseY);
            frame++;
            UnityEngine.SceneManagement.SceneManager.LoadPending();
            // Each Frame runs exactly one FixedUpdate and one physics step. Unity instead runs as
            // many fixed steps as the elapsed time needs, which can be none or several.
            Phase("FixedUpdate");
            Physics.Step();
            Phase("Update");
            foreach (Coroutine r in routines.ToArray()) if (!r.done && Time.time >= r.wake - Epsilon) Step(r);
            routines.RemoveAll(r => r.done);
            foreach (Invocation i in invokes.ToArray())
            {
                while (invokes.Contains(i) && Alive(i.owner) && Time.time >= i.next - Epsilon)
                {
                    i.next += i.rate;
                    Send(i.owner, i.method);
                }
            }
            invokes.RemoveAll(i => !Alive(i.owner));
            Phase("LateUpdate");
            foreach (var d in doomed.ToArray()) if (Time.time >= d.at - Epsilon) { doomed.Remove(d); Kill(d.obj); }
        }

        static void Phase(string message)
        {
            foreach (Component c in Live<Component>()) if (c.on && !c.started) { c.started = true; Send(c, "Start"); }
            foreach (Component c in Live<Component>()) if (c.on && c.started) Send(c, message);
        }

        static bool Alive(MonoBehaviour b) => !b.destroyed && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;

        internal static Coroutine Run(Coroutine r)
        {
            routines.Add(r);
            Step(r);
            return r;
        }

        static void Step(Coroutine r)
        {
            if (!Alive(r.owner)) { r.done = true; return; }
            try
            {
                if (!r.routine.MoveNext()) r.done = true;
            }
            catch (Exception e) { r.done = true; Console.Error.WriteLine(e); }
            r.wake = Time.time + (r.routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime / 2);
        }

        // ---- objects

        internal static T Attach<T>(GameObject g, T c) where T : Component
        {
            c.gameObject = g;
            g.components.Add(c);
            return c;
        }

        internal static IEnumerable<GameObject> Tree(GameObject g, bool activeOnly = false)
        {
            yield return g;
            foreach (Transform t in g.transform.children.ToArray())
                if (!activeOnly || t.gameObject.active)
                    foreach (GameObject d in Tree(t.gameObject, activeOnly)) yield return d;
        }

        internal static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        /// <summary>The components of type T on the live, active objects of the scenes.</summary>
        internal static List<T> Live<T>()
        {
            var live = new List<T>();
            foreach (GameObject g in objects)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components) if (!c.destroyed && c is T t) live.Add(t);
            return live;
        }

        // Awake when an active object is made or activated; OnEnable / OnDisable as a component starts or stops running.
        internal static void Refresh(Component c)
        {
            GameObject g = c.gameObject;
            bool live = !c.destroyed && !g.destroyed && g.inScene && !building && g.activeInHierarchy;
            if (live && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            bool on = live && (!(c is Behaviour b) || b.enabled);
            if (on != c.on)
            {
                c.on = on;
                Send(c, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Sync(GameObject g)
        {
            foreach (GameObject d in Tree(g).ToList()) foreach (Component c in d.components.ToArray()) Refresh(c);
        }

        internal static void Kill(Object o)
        {
            if (o is null || o.destroyed || o is Transform) return;
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (GameObject d in Tree(g).ToList())
                {
                    d.destroyed = true;
                    foreach (Component c in d.components.ToArray()) { Refresh(c); c.destroyed = true; }
                    objects.Remove(d);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                Refresh(c);
                c.gameObject.components.Remove(c);
            }
        }

        internal static void MakePrefab(GameObject g)
        {
            foreach (GameObject d in Tree(g).ToList()) { d.inScene = false; objects.Remove(d); }
        }

        // Instantiate: copies the hierarchy; fields are copied as Unity serializes them, and references that point
        // inside the copied hierarchy point at the copies.
        internal static GameObject Clone(GameObject original, Transform parent, bool awake)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, parent, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (awake) Sync(copy);
            return copy;
        }

        static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { tag = g.tag, active = g.active };
            if (parent != null) copy.transform.parent = parent;
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.localRotation = g.transform.localRotation;
            map[g] = copy;
            map[g.transform] = copy.transform;
            foreach (Component c in g.components.Skip(1)) map[c] = Attach(copy, (Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform t in g.transform.children.ToArray()) Copy(t.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case UnityEngine.Events.UnityEvent _: return new UnityEngine.Events.UnityEvent();
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copies = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copies.Add(Remap(item, map));
                    return copies;
                default: return value;
            }
        }

        // ---- messages: methods found by name, public or private

        internal static MethodInfo Method(Type type, string name, int arguments)
        {
            if (methods.TryGetValue((type, name, arguments), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && (arguments < 0 || m.GetParameters().Length == arguments));
            return methods[(type, name, arguments)] = found;
        }

        /// <summary>Calls the message on the component if it has it; an exception is written to standard error.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = c is MonoBehaviour ? Method(c.GetType(), message, args.Length) : null;
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static void SendToObject(GameObject g, string message, object arg)
        {
            foreach (Component c in g.components.ToArray()) if (!c.destroyed && !g.destroyed) Send(c, message, arg);
        }

        /// <summary>Runs the host's or a listener's code as the engine does: an exception is written and the loop goes on.</summary>
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Console.Error.WriteLine(e is TargetInvocationException t ? t.InnerException : e); }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Unity measures deltaTime from the real frame time, but here each frame is exactly 0.02
        /// s. So Time.time is the frame count times 0.02, for example 1.0 after 50 frames.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => (float)(Engine.frame * 0.02);
        public static float timeSinceLevelLoad => time - Engine.loadTime;
    }

    public enum KeyCode { None, Space, A, D, E, F, G, L, N, O, P, Q, S, U, V, W, LeftShift, Escape, LeftBracket, RightBracket, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1 }

    public static class Input
    {
        static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static float mouseX, mouseY;

        internal static void Next(IEnumerable<KeyCode> held, float x, float y)
        {
            before = now;
            now = new HashSet<KeyCode>(held);
            mouseX = x;
            mouseY = y;
        }

        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
        /// <summary>
        /// Only KeyCode member names parse here, ignoring case. "space" works, but a Unity key name
        /// such as "left shift", which Unity accepts, throws an ArgumentException here.
        /// </summary>
        public static bool GetKey(string name) => GetKey(Enum.Parse<KeyCode>(name, true));
        public static bool GetKeyDown(string name) => GetKeyDown(Enum.Parse<KeyCode>(name, true));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName)
        {
            // Axes jump straight to -1, 0 or 1, whereas Unity's keyboard axes ramp with
            // sensitivity and gravity. Holding both keys of a pair cancels to 0.
            float Axis(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2) =>
                (GetKey(plus) || GetKey(plus2) ? 1 : 0) - (GetKey(minus) || GetKey(minus2) ? 1 : 0);
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
                case "Mouse X": return mouseX;
                case "Mouse Y": return mouseY;
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path) => prefabs.TryGetValue(path, out GameObject p) ? p : null;

        /// <summary>The host registers a prefab under its Resources path; a prefab is never started.</summary>
        public static void Add(string path, GameObject prefab)
        {
            Engine.MakePrefab(prefab);
            prefabs[path] = prefab;
        }
    }

    /// <summary>
    /// Values are ints only, stored as key=value lines in a text file beside the program and read
    /// again on every call. Unity keeps them in platform storage instead.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>The small file that keeps the settings between runs.</summary>
        public static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> Read() => File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key) => Read().TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> all = Read();
            all[key] = value;
            File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { } // nothing is drawn: there is no renderer
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }
}
