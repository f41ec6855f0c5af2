// Stand-in for UnityEngine's Object: identity, destroyed-is-null, Instantiate (deep clone), Destroy, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = --nextId * 2;
        internal bool destroyed;
        string nm = "";
        public virtual string name { get { return nm; } set { nm = value; } }
        public int GetInstanceID() { return id; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object o) { return Same(this, o as Object) && (o == null || o is Object); }
        public override string ToString() { return Alive(this) ? name + " (" + GetType().FullName + ")" : "null"; }
        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
        static bool Same(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b) { return Same(a, b); }
        public static bool operator !=(Object a, Object b) { return !Same(a, b); }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (Alive(obj)) EngineHost.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (Alive(obj)) EngineHost.DestroyNow(obj); }
        /// <summary>
        /// The allowAssets argument is ignored here, so any live object is destroyed at once; in
        /// Unity, destroying an asset is refused unless allowAssets is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowAssets) { DestroyImmediate(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
            if (go) go.transform.root.gameObject.dontDestroy = true;
        }
        internal virtual Object CloneAsset() { Object o = (Object)MemberwiseClone(); o.id = --nextId * 2; o.name = name + "(Clone)"; return o; }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum Space { World = 0, Self = 1 }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
        public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
    }

    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if ((object)src == null) return original.CloneAsset();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> made = new List<GameObject>();
            GameObject root = Make(src, null, map, made);
            root.name = src.name + "(Clone)";
            Transform t = root.transform, st = src.transform;
            t.SetLocal(pos ?? st.position, rot ?? st.rotation, st.localScale);
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
            EngineHost.Wake(made);
            return map[original];
        }

        static GameObject Make(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject go = new GameObject(src.name, src.transform);
            made.Add(go);
            map[src] = go; map[src.transform] = go.transform;
            go.tag = src.tag; go.layer = src.layer; go.selfActive = src.selfActive;
            Transform st = src.transform;
            if ((object)parent != null) { go.transform.parentRaw = parent; parent.children.Add(go.transform); }
            go.transform.SetLocal(st.localPosition, st.localRotation, st.localScale);
            foreach (Component c in src.comps)
                if (!(c is Transform) && !c.destroyed) map[c] = go.AddRaw(c.GetType());
            foreach (Transform ch in st.children.ToArray()) if (!ch.gameObject.destroyed) Make(ch.gameObject, go.transform, map, made);
            return go;
        }

        static readonly Type ObjType = typeof(Object);
        static bool Engine(Type t) { return t.Assembly == ObjType.Assembly; }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour) ((Behaviour)to).en = ((Behaviour)from).en;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                bool eng = Engine(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f, eng)) continue;
                    object v; if (Convert(f.GetValue(from), f.FieldType, map, out v)) f.SetValue(to, v);
                }
            }
        }

        static bool Serialized(FieldInfo f, bool eng)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return eng || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static bool Plain(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) ||
                (t.IsValueType && (Engine(t) || t.IsSerializable));
        }

        static bool Convert(object v, Type ft, Dictionary<Object, Object> map, out object r)
        {
            r = v;
            if (Plain(ft)) return true;
            if (ObjType.IsAssignableFrom(ft))
            {
                Object o; if (v != null && map.TryGetValue((Object)v, out o)) r = o;
                return true;
            }
            if (ft.IsArray && ft.GetArrayRank() == 1)
            {
                Type et = ft.GetElementType();
                if (!Elem(et)) return false;
                if (v == null) return true;
                Array a = (Array)v, b = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) { object e; Convert(a.GetValue(i), et, map, out e); b.SetValue(e, i); }
                r = b; return true;
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = ft.GetGenericArguments()[0];
                if (!Elem(et)) return false;
                if (v == null) return true;
                IList b = (IList)Activator.CreateInstance(ft);
                foreach (object x in (IList)v) { object e; Convert(x, et, map, out e); b.Add(e); }
                r = b; return true;
            }
            if (ft.IsClass && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && !typeof(IEnumerable).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
            {
                if (v == null) return true;
                // The copy is built from the value's runtime type, and a null field stays null
                // (see the check above). Unity's serializer, outside [SerializeReference], does
                // otherwise: it builds the declared field type and fills a null field with a new
                // instance.
                object n = Activator.CreateInstance(v.GetType());
                for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Serialized(f, false)) continue;
                        object e; if (Convert(f.GetValue(v), f.FieldType, map, out e)) f.SetValue(n, e);
                    }
                r = n; return true;
            }
            return false;
        }

        static bool Elem(Type et)
        {
            return Plain(et) || ObjType.IsAssignableFrom(et) || (et.IsClass && et != typeof(object) && et.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(et) && !typeof(Delegate).IsAssignableFrom(et));
        }
    }
}
