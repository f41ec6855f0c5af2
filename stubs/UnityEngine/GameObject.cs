// Stand-in for UnityEngine's GameObject: components, tag, layer, activity, Find, messages.
using System;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool selfActive = true, dontDestroy, isPrefab;
        string tg = "Untagged";
        /// <summary>
        /// layer is a plain field here, so any int is kept; Unity's layer setter only accepts
        /// values from 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { Init(name); }
        public GameObject(string name, params Type[] components) { Init(name); foreach (Type t in components) AddComponent(t); }
        internal GameObject(string name, Transform like) { Init(name); }
        void Init(string n)
        {
            name = n;
            isPrefab = EngineHost.buildingPrefab > 0;
            tr = new Transform(); tr.go = this; comps.Add(tr);
            EngineHost.Register(this);
        }

        internal bool inScene { get { return !destroyed && !isPrefab; } }
        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tr; } }
        /// <summary>
        /// Any string is accepted as a tag here, and null becomes Untagged; Unity throws when the
        /// tag is not defined in the tag manager.
        /// </summary>
        public string tag { get { return tg; } set { tg = value ?? "Untagged"; } }
        /// <summary>
        /// A plain string comparison here; Unity also reports an error for a tag that is not
        /// defined.
        /// </summary>
        public bool CompareTag(string t) { return tg == t; }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { if (destroyed) return false; for (Transform t = tr; (object)t != null; t = t.parentRaw) if (!t.go.selfActive) return false; return true; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool v) { if (selfActive == v) return; EngineHost.ChangeActivity(this, () => selfActive = v); }
        public void SetActiveRecursively(bool v) { EngineHost.ChangeActivity(this, () => { foreach (GameObject g in Tree()) g.selfActive = v; }); }

        internal List<GameObject> Tree() { List<GameObject> l = new List<GameObject>(); Collect(l, false); return l; }
        internal void Collect(List<GameObject> l, bool activeOnly)
        {
            if (destroyed || (activeOnly && !selfActive)) return;
            l.Add(this);
            foreach (Transform c in tr.children) c.go.Collect(l, activeOnly);
        }

        public Component GetComponent(Type t) { foreach (Component c in comps) if (t.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { foreach (Component c in comps) if (!c.destroyed && c.GetType().Name == type) return c; return null; }
        public Component[] GetComponents(Type t) { return comps.FindAll(c => t.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
        public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }
        public Component GetComponentInChildren(Type t)
        {
            List<GameObject> l = new List<GameObject>(); Collect(l, true);
            foreach (GameObject g in l) if (g.activeInHierarchy) { Component c = g.GetComponent(t); if ((object)c != null) return c; }
            return null;
        }
        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false)
        {
            List<GameObject> l = new List<GameObject>(); Collect(l, !includeInactive);
            List<Component> r = new List<Component>();
            foreach (GameObject g in l) if (includeInactive || g.activeInHierarchy) r.AddRange(g.GetComponents(t));
            return r.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c); }
        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string type)
        {
            Type t = FindType(type);
            if (t == null) { EngineHost.Print("error: AddComponent asking for invalid class name '" + type + "'"); return null; }
            return AddComponent(t);
        }
        public Component AddComponent(Type t)
        {
            if (t == typeof(Transform)) return tr;
            foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (r != null && (object)GetComponent(r) == null) AddComponent(r);
            Component c = AddRaw(t);
            EngineHost.Wake(new List<GameObject> { this }, c);
            return c;
        }
        internal Component AddRaw(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            comps.Add(c);
            EngineHost.Register(c);
            return c;
        }
        static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            Type t;
            if (typeCache.TryGetValue(name, out t)) return t;
            t = typeof(Object).Assembly.GetType("UnityEngine." + name);
            if (t == null)
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    try { foreach (Type x in a.GetTypes()) if ((x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x)) { t = x; break; } }
                    catch (ReflectionTypeLoadException) { }
                    if (t != null) break;
                }
            if (t != null) typeCache[name] = t;
            return t;
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public void SendMessage(string method) { Messages.Send(this, method, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value) { Messages.Send(this, method, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions o) { Messages.Send(this, method, null, false, o); }
        public void SendMessage(string method, object value, SendMessageOptions o) { Messages.Send(this, method, value, true, o); }
        public void SendMessageUpwards(string method) { Messages.Upwards(this, method, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string method, object value) { Messages.Upwards(this, method, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string method, SendMessageOptions o) { Messages.Upwards(this, method, null, false, o); }
        public void SendMessageUpwards(string method, object value, SendMessageOptions o) { Messages.Upwards(this, method, value, true, o); }
        public void BroadcastMessage(string method) { Messages.Broadcast(this, method, null, false, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string method, object value) { Messages.Broadcast(this, method, value, true, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string method, SendMessageOptions o) { Messages.Broadcast(this, method, null, false, o); }
        public void BroadcastMessage(string method, object value, SendMessageOptions o) { Messages.Broadcast(this, method, value, true, o); }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in EngineHost.objects)
            {
                if (g.destroyed || !g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                Transform t = g.tr; int i = parts.Length - 1;
                while (i > 0 && (object)t.parentRaw != null && t.parentRaw.go.name == parts[i - 1]) { t = t.parentRaw; i--; }
                if (i == 0 && (!rooted || (object)t.parentRaw == null)) return g;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            if (tag == null) throw new ArgumentNullException("tag");
            // A tag that is not defined just gives an empty array in this stub, unlike Unity,
            // which throws.
            return EngineHost.objects.FindAll(g => !g.destroyed && g.tg == tag && g.activeInHierarchy).ToArray();
        }
    }
}
