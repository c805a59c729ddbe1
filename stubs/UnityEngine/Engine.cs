// Stand-in for the Unity engine's player loop: it keeps the loaded objects, calls the scripts'
// Awake, OnEnable, Start, Update, OnDisable and OnDestroy, runs coroutines, destroys objects at the
// end of a frame and loads the scenes that the host registers. A frame is 1/60 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 1f / 60f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> order = new List<string>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pending;
        internal static Scene active;
        internal static double time;
        internal static bool building;
        static int frame;

        /// <summary>Set by Application.Quit: the host ends the run.</summary>
        public static bool quit;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public double until;
            public int frame;
        }

        /// <summary>Forgets every object, scene, coroutine, key and saved value.</summary>
        public static void Reset()
        {
            roots.Clear(); destroys.Clear(); loading.Clear(); routines.Clear(); scenes.Clear(); order.Clear();
            pending = null; active = default(Scene); time = 0; frame = 0; quit = false;
            Time.timeScale = 1f; Time.deltaTime = 0f;
            Input.held.Clear(); Input.down.Clear(); Input.up.Clear();
            PlayerPrefs.DeleteAll();
            AudioListener.pause = false;
            Shader.shaders.Clear();
            SceneManager.sceneLoaded = null; SceneManager.sceneUnloaded = null; SceneManager.activeSceneChanged = null;
        }

        /// <summary>Registers a scene: build makes its objects, as the scene file would.</summary>
        public static void AddScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) order.Add(name);
            scenes[name] = build;
        }

        /// <summary>Keeps the object out of every scene: it runs nothing until copied.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            roots.Remove(go);
            return go;
        }

        public static GameObject[] Roots { get { return roots.ToArray(); } }

        public static void Press(string key) { Input.held.Add(key); Input.down.Add(key); }
        public static void Release(string key) { Input.held.Remove(key); Input.up.Add(key); }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0 && !quit; i--) Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = Step * Time.timeScale;
            time += Time.deltaTime;
            Component[] live = Active().SelectMany(g => g.components).ToArray();
            foreach (var c in live)
                if (!c.started && Live(c)) { c.started = true; Call(c, "Start"); }
            // Only Start and Update are sent each frame; Unity also calls FixedUpdate and
            // LateUpdate.
            foreach (var c in live)
                if (c.started && Live(c)) Call(c, "Update");
            // Only WaitForSeconds and WaitUntil hold a coroutine back: any other yielded value, a
            // nested IEnumerator included, resumes it on the next frame, whereas Unity waits for a
            // nested coroutine to finish.
            foreach (var r in routines.ToArray())
                if (routines.Contains(r) && r.frame != frame && (!(r.wait is WaitForSeconds) || time >= r.until) && (!(r.wait is WaitUntil w) || w.predicate()))
                    Advance(r);
            foreach (var d in destroys.Where(d => d.at <= time + 1e-9).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pending != null) Load();
            Input.down.Clear();
            Input.up.Clear();
        }

        /// <summary>Sends OnApplicationQuit to every script, as the engine does when the run ends.</summary>
        public static void ApplicationQuit()
        {
            foreach (var c in Active().SelectMany(g => g.components).ToArray()) Call(c, "OnApplicationQuit");
        }

        static void Load()
        {
            string name = pending;
            pending = null;
            if (!scenes.ContainsKey(name)) { Console.WriteLine("exception: no scene " + name); return; }
            Scene old = active;
            foreach (var go in roots.ToArray())
                if (!go.keep) DestroyNow(go);
            if (old.IsValid()) SceneManager.sceneUnloaded?.Invoke(old);
            active = new Scene(name, order.IndexOf(name));
            var kept = roots.ToArray();
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (var go in roots.Except(kept).ToArray())
                if (go.activeInHierarchy) Activate(go);
            foreach (var op in loading) op.isDone = true;
            loading.Clear();
            SceneManager.activeSceneChanged?.Invoke(old, active);
            SceneManager.sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go.prefab && !roots.Contains(go)) roots.Add(go);
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToArray().SelectMany(t => Tree(t.gameObject)));
        }

        internal static IEnumerable<GameObject> Active()
        {
            return roots.ToArray().SelectMany(ActiveTree);
        }

        static IEnumerable<GameObject> ActiveTree(GameObject go)
        {
            return go.activeInHierarchy ? new[] { go }.Concat(go.transform.children.ToArray().SelectMany(t => ActiveTree(t.gameObject))) : new GameObject[0];
        }

        static bool Live(Component c)
        {
            return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.destroyed) Enable(c);
            }
            foreach (Transform t in go.transform)
                if (t.gameObject.activeSelf && go.activeInHierarchy) Activate(t.gameObject);
        }

        internal static void Enable(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (!c.enabledCalled && Live(c)) { c.enabledCalled = true; Call(c, "OnEnable"); }
        }

        // Deactivation stops the object's coroutines, as the engine does.
        internal static void Deactivate(GameObject go)
        {
            routines.RemoveAll(r => r.owner.gameObject == (object)go);
            foreach (var c in go.components.ToArray()) Disable(c);
            foreach (Transform t in go.transform)
                if (t.gameObject.activeSelf) Deactivate(t.gameObject);
        }

        internal static void Disable(Component c)
        {
            if (c.enabledCalled) { c.enabledCalled = false; Call(c, "OnDisable"); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                var tree = Tree(go).ToArray();
                foreach (var g in tree)
                {
                    routines.RemoveAll(r => r.owner.gameObject == (object)g);
                    foreach (var c in g.components.ToArray())
                        if (c.awoken) Call(c, "OnDestroy");
                }
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                }
                if (go.transform.parent is null) roots.Remove(go);
                else go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                // Coroutines started by this component go on running here, whereas Unity stops
                // them when a MonoBehaviour is destroyed.
                Disable(c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            r.frame = frame;
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { routines.Remove(r); return; }
            r.wait = r.body.Current;
            if (r.wait is WaitForSeconds s) r.until = time + s.seconds - 1e-6;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(Component); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static void Call(Component c, string name) { Call(c, Method(c.GetType(), name), new object[0]); }

        // An exception thrown by a script is printed and the frame goes on, as the engine logs it.
        internal static void Call(Component c, MethodInfo m, object[] args)
        {
            if (m == null) return;
            try
            {
                if (m.Invoke(c, args) is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message);
        }

        // Copies what the engine serializes: the public fields, but for [NonSerialized] and readonly
        // ones, and whether a behaviour is enabled. The rest keeps the values a new object has.
        internal static void CopyFields(Component source, object copy, Dictionary<object, object> map)
        {
            if (source is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
            Copy(source, copy, map);
        }

        static void Copy(object source, object copy, Dictionary<object, object> map)
        {
            // Private fields marked [SerializeField] are left out, whereas Unity's Instantiate
            // copies them too.
            foreach (var f in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(copy, Remap(f.GetValue(source), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out object found) ? found : o;
            if (value is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            Type type = value?.GetType();
            // Any other value whose type comes from the core library, such as a Dictionary, is
            // passed on as the same reference, so original and copy share it; Unity does not
            // serialize a dictionary, so its copy keeps the one its field initializer makes.
            if (type == null || !type.IsClass || value is Delegate || type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false))
                return value;
            object clone = Activator.CreateInstance(type, true);
            Copy(value, clone, map);
            return clone;
        }
    }
}
