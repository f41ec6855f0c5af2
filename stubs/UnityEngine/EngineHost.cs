// Stand-in for Unity's player loop: scenes, prefabs, object lifecycle, frames, Invoke, destroys (hooks for the player).
using System;
using System.Collections.Generic;
using System.IO;
namespace UnityEngine
{
    public static class EngineHost
    {
        public static Action<string> Output = Console.WriteLine;
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PersistentDataPath = "data";
        public static bool QuitRequested;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Behaviour> behaviours = new List<Behaviour>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static int building, buildingPrefab, frame;
        internal static bool inFrame;
        internal static string loadedLevel = "";
        internal static int loadedIndex = -1;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<string> sceneOrder = new List<string>();
        static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static List<Behaviour> pendingStart = new List<Behaviour>();
        static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static string pendingLevel;

        internal class Invocation { public MonoBehaviour b; public string name; public double at; public float rate; }

        public static void Print(string line) { AudioSource.Flush(); if (Output != null) Output(line); }
        internal static void Report(Exception e)
        {
            Print("error: " + e.GetType().Name + ": " + e.Message);
            if (Environment.GetEnvironmentVariable("ENGINE_STACK") != null) Print(e.StackTrace);
        }
        public static void RegisterScene(string name, Action build) { if (!scenes.ContainsKey(name)) sceneOrder.Add(name); scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; assets.Remove(path); }
        public static IEnumerable<GameObject> SceneObjects { get { return objects.FindAll(g => !g.destroyed); } }

        internal static GameObject Prefab(string path)
        {
            Func<GameObject> b;
            if (!prefabBuilders.TryGetValue(path, out b)) return null;
            buildingPrefab++; building++;
            try { return b(); }
            finally { buildingPrefab--; building--; }
        }

        internal static void Register(GameObject g) { if (!g.isPrefab) objects.Add(g); }
        internal static void Register(Component c) { if (c is Behaviour && !c.go.isPrefab) behaviours.Add((Behaviour)c); }

        internal static void Wake(List<GameObject> gos, Component only = null, bool visible = true)
        {
            if (building > 0) return;
            List<Component> todo = new List<Component>();
            foreach (GameObject g in gos)
                if (g.inScene && g.activeInHierarchy)
                    foreach (Component c in g.comps) if (!c.awoken && ((object)only == null || (object)c == only)) todo.Add(c);
            foreach (Component c in todo)
            {
                if (c.destroyed || c.awoken || !c.go.activeInHierarchy) continue;
                c.awoken = true;
                c.EngineAwake();
                object r;
                if (c is MonoBehaviour) Messages.Call((MonoBehaviour)c, "Awake", null, false, out r);
            }
            foreach (Component c in todo) if (c is Behaviour) Refresh((Behaviour)c);
            if ((object)only == null ? visible : only is Renderer)
                foreach (GameObject g in gos) if (g.activeInHierarchy) Visible(g, true);
        }

        static void Visible(GameObject g, bool on)
        {
            if (!g.inScene) return;
            Renderer r = g.GetComponent<Renderer>();
            if (Object.Alive(r) && r.enabled && r.awoken) Messages.CallAll(g, on ? "OnBecameVisible" : "OnBecameInvisible", null, false);
        }

        internal static void Refresh(Behaviour b)
        {
            bool want = !b.destroyed && b.awoken && b.en && b.go.inScene && b.go.activeInHierarchy;
            if (want == b.live) return;
            b.live = want;
            object r;
            if (want)
            {
                b.EngineEnable();
                if (b is MonoBehaviour)
                {
                    Messages.Call((MonoBehaviour)b, "OnEnable", null, false, out r);
                    if (!((MonoBehaviour)b).started && b.live) pendingStart.Add(b);
                }
            }
            else
            {
                b.EngineDisable();
                if (b is MonoBehaviour) Messages.Call((MonoBehaviour)b, "OnDisable", null, false, out r);
            }
        }

        internal static void ChangeActivity(GameObject root, Action change)
        {
            List<GameObject> tree = root.Tree();
            bool[] was = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
            change();
            List<GameObject> on = new List<GameObject>();
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject g = tree[i];
                bool now = g.activeInHierarchy;
                if (now == was[i] || !g.inScene) continue;
                if (now) { on.Add(g); continue; }
                foreach (Component c in g.comps.ToArray()) if (c is Behaviour) Refresh((Behaviour)c);
                Coroutines.StopFor(g);
                Visible(g, false);
            }
            if (on.Count == 0) return;
            if (building > 0) return;
            Wake(on, null, false);
            foreach (GameObject g in on) foreach (Component c in g.comps.ToArray()) if (c is Behaviour) Refresh((Behaviour)c);
            foreach (GameObject g in on) if (g.activeInHierarchy) Visible(g, true);
        }

        internal static void QueueDestroy(Object o, float t) { destroys.Add(new KeyValuePair<Object, double>(o, Time.timeD + t)); }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is Transform) { Print("error: Destroying the transform component is not allowed."); return; }
            if (o is Component)
            {
                Component c = (Component)o;
                Kill(new List<Component> { c });
                c.go.comps.RemoveAll(x => (object)x == c);
                return;
            }
            if (!(o is GameObject)) { o.destroyed = true; return; }
            GameObject g = (GameObject)o;
            List<GameObject> tree = g.Tree();
            List<Component> cs = new List<Component>();
            foreach (GameObject x in tree) cs.AddRange(x.comps);
            Kill(cs);
            Transform p = g.transform.parentRaw;
            if ((object)p != null) p.children.RemoveAll(x => (object)x == g.transform);
            foreach (GameObject x in tree) { x.destroyed = true; objects.RemoveAll(y => (object)y == x); }
        }

        static void Kill(List<Component> cs)
        {
            object r;
            foreach (Component c in cs)
                if (c is Behaviour && ((Behaviour)c).live)
                {
                    Behaviour b = (Behaviour)c; b.live = false; b.EngineDisable();
                    if (b is MonoBehaviour) Messages.Call((MonoBehaviour)b, "OnDisable", null, false, out r);
                }
            foreach (Component c in cs)
            {
                if (c.awoken && c is MonoBehaviour && !c.destroyed) Messages.Call((MonoBehaviour)c, "OnDestroy", null, false, out r);
                if (!c.destroyed) c.EngineDestroy();
                c.destroyed = true;
                if (c is MonoBehaviour) { Coroutines.Stop((MonoBehaviour)c, x => true); invokes.RemoveAll(i => (object)i.b == c); }
                if (c is Behaviour) behaviours.RemoveAll(x => (object)x == c);
            }
        }

        internal static void LoadLevel(string name)
        {
            if (inFrame || building > 0) { pendingLevel = name; return; }
            DoLoad(name);
        }

        static void DoLoad(string name)
        {
            for (int guard = 0; name != null && guard < 100; guard++)
            {
                pendingLevel = null;
                Action b;
                if (!scenes.TryGetValue(name, out b)) { Print("error: Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
                foreach (GameObject g in objects.ToArray())
                    if (!g.destroyed && (object)g.transform.parentRaw == null && !g.dontDestroy) DestroyNow(g);
                destroys.RemoveAll(d => !Object.Alive(d.Key));
                bool first = loadedIndex < 0;
                loadedLevel = name; loadedIndex = sceneOrder.IndexOf(name);
                building++;
                try { b(); } catch (Exception e) { Report(e); }
                finally { building--; }
                inFrame = true;
                try
                {
                    Wake(objects.FindAll(g => g.activeInHierarchy && g.comps.Exists(c => !c.awoken)));
                    if (!first) foreach (Behaviour x in behaviours.ToArray())
                        if (x.live && x is MonoBehaviour) { object r; Messages.Call((MonoBehaviour)x, "OnLevelWasLoaded", loadedIndex, true, out r); }
                }
                finally { inFrame = false; }
                AudioSource.Flush();
                name = pendingLevel;
            }
        }

        internal static void AddInvoke(MonoBehaviour b, string name, float t, float rate)
        {
            invokes.Add(new Invocation { b = b, name = name, at = Time.timeD + t, rate = rate });
        }

        public static void Step()
        {
            inFrame = true;
            try { Frame(); }
            finally { inFrame = false; }
            if (pendingLevel != null) DoLoad(pendingLevel);
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds * 60);
            for (int i = 0; i < n && !QuitRequested; i++) Step();
        }

        static void Frame()
        {
            frame++;
            Time.dt = 1.0 / 60 * Time.timeScale;
            Time.timeD += Time.dt;
            Input.NewFrame();
            while (pendingStart.Count > 0)
            {
                List<Behaviour> l = new List<Behaviour>(pendingStart); pendingStart.Clear();
                foreach (Behaviour b in l)
                {
                    MonoBehaviour m = b as MonoBehaviour;
                    if ((object)m == null || m.started || !m.live) continue;
                    m.started = true;
                    object r; Messages.Call(m, "Start", null, false, out r);
                }
            }
            // Exactly one FixedUpdate pass and one physics step run per frame here, because every
            // frame is a fixed 1/60 s of scaled time; Unity may run none or several fixed steps
            // within one rendered frame.
            if (Time.timeScale > 0)
            {
                Time.inFixed = true;
                Each("FixedUpdate");
                Time.inFixed = false;
                try { Physics.Simulate(Time.fixedDeltaTime); } catch (Exception e) { Report(e); }
                Coroutines.Run(Coroutines.Phase.Fixed);
            }
            Each("Update");
            Coroutines.Run(Coroutines.Phase.Update);
            RunInvokes();
            Each("LateUpdate");
            foreach (KeyValuePair<Object, double> d in destroys.ToArray())
                if (d.Value <= Time.timeD + 1e-6) { destroys.Remove(d); DestroyNow(d.Key); }
            AudioSource.Flush();
        }

        static void Each(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                MonoBehaviour m = b as MonoBehaviour;
                if ((object)m == null || !m.live || !m.started) continue;
                object r; Messages.Call(m, message, null, false, out r, true);
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.at > Time.timeD + 1e-6) continue;
                if (!Object.Alive(i.b)) { invokes.Remove(i); continue; }
                if (i.rate > 0) i.at += Math.Max(i.rate, 1e-4); else invokes.Remove(i);
                object r;
                if (!Messages.Call(i.b, i.name, null, false, out r, true))
                    Print("error: Trying to Invoke method: " + i.b.GetType().Name + "." + i.name + " couldn't be called.");
            }
        }

        public static void SetPointer(Vector3 screenPos) { Input.pointer = screenPos; }
        public static void SetButton(bool down) { Input.button = down; }
        public static void SetKey(KeyCode key, bool down) { if (down) Input.keys.Add(key); else Input.keys.Remove(key); }

        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); invokes.Clear(); pendingStart.Clear(); destroys.Clear();
            Coroutines.all.Clear(); scenes.Clear(); sceneOrder.Clear(); prefabBuilders.Clear(); assets.Clear();
            pendingLevel = null; loadedLevel = ""; loadedIndex = -1; frame = 0; building = buildingPrefab = 0; inFrame = false;
            Time.timeD = 0; Time.timeScale = 1; QuitRequested = false;
            Input.Reset(); AudioSource.Reset(); Random.Reset();
        }
    }

    public static class Time
    {
        internal static double timeD, dt = 1.0 / 60;
        internal static bool inFixed;
        public static float time { get { return (float)timeD; } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : (float)dt; } }
        /// <summary>
        /// The setter ignores its value in this stub, unlike Unity, which stores the fixed
        /// timestep. The getter also scales 1/60 s by timeScale, while Unity's fixedDeltaTime does
        /// not change with timeScale: with timeScale 0.5 this gives 1/120 s.
        /// </summary>
        public static float fixedDeltaTime { get { return 1f / 60 * timeScale; } set { } }
        public static float timeScale = 1;
    }

    public static class Debug
    {
        static string S(object m) { return m == null ? "Null" : m.ToString(); }
        public static void Log(object m) { EngineHost.Print("log: " + S(m)); }
        /// <summary>
        /// The context argument is ignored here; Unity uses it to link the logged message to that
        /// object in the editor.
        /// </summary>
        public static void Log(object m, Object context) { Log(m); }
        public static void LogWarning(object m) { EngineHost.Print("warning: " + S(m)); }
        public static void LogWarning(object m, Object context) { LogWarning(m); }
        public static void LogError(object m) { EngineHost.Print("error: " + S(m)); }
        public static void LogError(object m, Object context) { LogError(m); }
    }


    public static class Application
    {
        /// <summary>
        /// Returns the configured PersistentDataPath, by default the relative folder data, where
        /// Unity gives an absolute path that depends on the platform.
        /// </summary>
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        /// <summary>
        /// Starts at 60 here, where Unity's default is -1.
        /// </summary>
        public static int targetFrameRate = 60;
        /// <summary>
        /// Always false here, so editor-only branches never run, unlike Unity when playing inside
        /// the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
        /// <summary>
        /// Only prints quit and sets QuitRequested, which makes EngineHost.Run stop before its next
        /// step; Unity instead closes the player, and ignores the call in the editor.
        /// </summary>
        public static void Quit() { EngineHost.Print("quit"); EngineHost.QuitRequested = true; }
    }
}
