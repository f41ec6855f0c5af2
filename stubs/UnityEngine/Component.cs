// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour: shortcuts, messages, Invoke, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    /// <summary>
    /// Messages turns SendMessage, SendMessageUpwards, BroadcastMessage, StartCoroutine by name and
    /// callbacks such as OnBecameVisible into reflection calls. Find collects a type's methods of
    /// that name below MonoBehaviour and caches them, and Pick takes the first method whose first
    /// parameter fits the argument and whose other parameters are optional. Call invokes that
    /// method, reports any exception through EngineHost.Report, and passes an IEnumerator result to
    /// Coroutines. Invoke timers are kept in EngineHost.invokes, and Component's shortcuts forward
    /// to its GameObject.
    /// </summary>
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.tr; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.CompareTag(t); }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Collider collider { get { return go.collider; } }
        public Renderer renderer { get { return go.renderer; } }
        public Camera camera { get { return go.camera; } }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public Component GetComponent(string t) { return go.GetComponent(t); }
        public Component GetComponentInChildren(Type t) { return go.GetComponentInChildren(t); }
        public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return go.GetComponentsInChildren(t, includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(false); }
        public void SendMessage(string m) { go.SendMessage(m); }
        public void SendMessage(string m, object v) { go.SendMessage(m, v); }
        public void SendMessage(string m, SendMessageOptions o) { go.SendMessage(m, o); }
        public void SendMessage(string m, object v, SendMessageOptions o) { go.SendMessage(m, v, o); }
        public void SendMessageUpwards(string m) { go.SendMessageUpwards(m); }
        public void SendMessageUpwards(string m, object v) { go.SendMessageUpwards(m, v); }
        public void SendMessageUpwards(string m, SendMessageOptions o) { go.SendMessageUpwards(m, o); }
        public void SendMessageUpwards(string m, object v, SendMessageOptions o) { go.SendMessageUpwards(m, v, o); }
        public void BroadcastMessage(string m) { go.BroadcastMessage(m); }
        public void BroadcastMessage(string m, object v) { go.BroadcastMessage(m, v); }
        public void BroadcastMessage(string m, SendMessageOptions o) { go.BroadcastMessage(m, o); }
        public void BroadcastMessage(string m, object v, SendMessageOptions o) { go.BroadcastMessage(m, v, o); }
        internal virtual void EngineAwake() { }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineDestroy() { }
    }

    public class Behaviour : Component
    {
        internal bool en = true, live;
        public bool enabled { get { return en; } set { if (en == value) return; en = value; EngineHost.Refresh(this); } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public static void print(object m) { Debug.Log(m); }

        public void Invoke(string method, float time) { EngineHost.AddInvoke(this, method, time, -1); }
        public void InvokeRepeating(string method, float time, float rate) { EngineHost.AddInvoke(this, method, time, rate); }
        public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => (object)i.b == this); }
        public void CancelInvoke(string method) { EngineHost.invokes.RemoveAll(i => (object)i.b == this && i.name == method); }
        public bool IsInvoking() { return EngineHost.invokes.Exists(i => (object)i.b == this); }
        public bool IsInvoking(string method) { return EngineHost.invokes.Exists(i => (object)i.b == this && i.name == method); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
        public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
        public Coroutine StartCoroutine(string method, object value)
        {
            object r;
            if (!Messages.Call(this, method, value, value != null, out r, true)) { EngineHost.Print("error: Coroutine '" + method + "' couldn't be started!"); return null; }
            return r is IEnumerator ? Coroutines.Start(this, (IEnumerator)r, method) : null;
        }
        public void StopCoroutine(string method) { Coroutines.Stop(this, c => c.method == method); }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.routine == routine); }
        public void StopCoroutine(Coroutine co) { Coroutines.Stop(this, c => (object)c == co); }
        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }
    }

    static class Messages
    {
        static Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        static Dictionary<(Type, string), KeyValuePair<MethodInfo, object[]>> zero = new Dictionary<(Type, string), KeyValuePair<MethodInfo, object[]>>();
        internal static MethodInfo[] Find(Type type, string name)
        {
            MethodInfo[] r;
            if (cache.TryGetValue((type, name), out r)) return r;
            List<MethodInfo> l = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && !l.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        l.Add(m);
            return cache[(type, name)] = l.ToArray();
        }

        static MethodInfo Pick(MethodInfo[] ms, object value, bool hasArg, out object[] args)
        {
            args = null;
            if (hasArg)
                foreach (MethodInfo m in ms)
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length < 1 || !Fits(p[0].ParameterType, value)) continue;
                    bool ok = true; for (int i = 1; i < p.Length; i++) ok &= p[i].IsOptional;
                    if (!ok) continue;
                    args = new object[p.Length]; args[0] = value;
                    for (int i = 1; i < p.Length; i++) args[i] = p[i].DefaultValue;
                    return m;
                }
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] p = m.GetParameters();
                bool ok = true; foreach (ParameterInfo x in p) ok &= x.IsOptional;
                if (!ok) continue;
                args = new object[p.Length]; for (int i = 0; i < p.Length; i++) args[i] = p[i].DefaultValue;
                return m;
            }
            return null;
        }
        static bool Fits(Type t, object v) { return v == null ? !t.IsValueType || Nullable.GetUnderlyingType(t) != null : t.IsInstanceOfType(v); }

        internal static bool Call(MonoBehaviour b, string name, object value, bool hasArg, out object result, bool noCoroutine = false)
        {
            result = null;
            object[] args;
            MethodInfo m;
            if (hasArg) m = Pick(Find(b.GetType(), name), value, true, out args);
            else
            {
                KeyValuePair<MethodInfo, object[]> z;
                if (!zero.TryGetValue((b.GetType(), name), out z)) { m = Pick(Find(b.GetType(), name), null, false, out args); zero[(b.GetType(), name)] = z = new KeyValuePair<MethodInfo, object[]>(m, args); }
                m = z.Key; args = z.Value == null || z.Value.Length == 0 ? z.Value : (object[])z.Value.Clone();
            }
            if (m == null) return false;
            try { result = m.Invoke(b, args); }
            catch (Exception e) { EngineHost.Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); return true; }
            if (!noCoroutine && result is IEnumerator) Coroutines.Start(b, (IEnumerator)result, name);
            return true;
        }
        internal static bool CallAll(GameObject g, string name, object value, bool hasArg)
        {
            bool any = false; object r;
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour && !c.destroyed) any |= Call((MonoBehaviour)c, name, value, hasArg, out r);
            return any;
        }
        static void NoReceiver(string name, GameObject g, SendMessageOptions o, bool any)
        {
            if (!any && o == SendMessageOptions.RequireReceiver) EngineHost.Print("error: SendMessage " + name + " has no receiver!");
        }
        internal static void Send(GameObject g, string name, object value, bool hasArg, SendMessageOptions o)
        {
            if (!g.activeInHierarchy) return;
            NoReceiver(name, g, o, CallAll(g, name, value, hasArg));
        }
        internal static void Upwards(GameObject g, string name, object value, bool hasArg, SendMessageOptions o)
        {
            if (!g.activeInHierarchy) return;
            bool any = false;
            for (Transform t = g.transform; (object)t != null; t = t.parentRaw) any |= CallAll(t.go, name, value, hasArg);
            NoReceiver(name, g, o, any);
        }
        internal static void Broadcast(GameObject g, string name, object value, bool hasArg, SendMessageOptions o)
        {
            if (!g.activeInHierarchy) return;
            List<GameObject> l = new List<GameObject>(); g.Collect(l, true);
            bool any = false;
            foreach (GameObject x in l) if (x.activeInHierarchy) any |= CallAll(x, name, value, hasArg);
            NoReceiver(name, g, o, any);
        }
    }
}
