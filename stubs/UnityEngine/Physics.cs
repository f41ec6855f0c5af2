// Stand-in for UnityEngine's Physics and RaycastHit: moves bodies by their velocities, reports contacts, answers queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider c;
        public Collider collider { get { return c; } }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Rigidbody rigidbody { get { return c ? c.attachedRigidbody : null; } }
        public Transform transform { get { Rigidbody r = rigidbody; return r ? r.transform : c ? c.transform : null; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
        const float Skin = 0.01f;
        static Vector3 g = new Vector3(0, -9.81f, 0);
        public static Vector3 gravity { get { return g; } set { g = value; } }

        class Contact { public Collider a, b; public bool trigger; }
        static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

        static List<Collider> Live()
        {
            List<Collider> l = new List<Collider>();
            foreach (GameObject o in EngineHost.objects)
                if (o.activeInHierarchy) foreach (Component c in o.comps) if (c is Collider && ((Collider)c).Live) l.Add((Collider)c);
            return l;
        }

        static bool Dynamic(Rigidbody r) { return (object)r != null && !r.isKinematic; }

        internal static void Simulate(float dt)
        {
            foreach (GameObject o in EngineHost.objects.ToArray())
                if (o.activeInHierarchy) foreach (Component c in o.comps.ToArray()) if (c is Rigidbody && !c.destroyed && !((Rigidbody)c).isKinematic) ((Rigidbody)c).Step(dt);

            List<Collider> cols = Live();
            int n = cols.Count;
            Shape[] sh = new Shape[n];
            Rigidbody[] rb = new Rigidbody[n];
            for (int i = 0; i < n; i++) { sh[i] = cols[i].GetShape(); rb[i] = cols[i].attachedRigidbody; }
            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    if (ReferenceEquals(rb[i], rb[j])) continue;
                    bool trig = cols[i].isTrigger || cols[j].isTrigger;
                    // A trigger pair is kept even when neither collider has a Rigidbody. Unity
                    // sends trigger messages only when at least one of the two colliders has a
                    // Rigidbody attached.
                    if (!trig && !Dynamic(rb[i]) && !Dynamic(rb[j])) continue;
                    if (!Shape.Overlap(sh[i], sh[j], Skin)) continue;
                    now[Key(cols[i], cols[j])] = new Contact { a = cols[i], b = cols[j], trigger = trig };
                }
            List<KeyValuePair<Contact, bool>> events = new List<KeyValuePair<Contact, bool>>();
            Contact x;
            foreach (KeyValuePair<long, Contact> kv in contacts)
                if ((!now.TryGetValue(kv.Key, out x) || x.trigger != kv.Value.trigger) && kv.Value.a.Live && kv.Value.b.Live)
                    events.Add(new KeyValuePair<Contact, bool>(kv.Value, false));
            foreach (KeyValuePair<long, Contact> kv in now)
                if (!contacts.TryGetValue(kv.Key, out x) || x.trigger != kv.Value.trigger)
                    events.Add(new KeyValuePair<Contact, bool>(kv.Value, true));
            contacts = now;
            foreach (KeyValuePair<Contact, bool> e in events) { Send(e.Key.a, e.Key.b, e.Key.trigger, e.Value); Send(e.Key.b, e.Key.a, e.Key.trigger, e.Value); }
        }

        static long Key(Collider a, Collider b) { return ((long)Math.Max(a.id, b.id) << 32) | (uint)Math.Min(a.id, b.id); }

        static void Send(Collider self, Collider other, bool trigger, bool enter)
        {
            if (!self || !other) return;
            // Only Enter and Exit messages are built here, so OnTriggerStay and OnCollisionStay
            // never arrive. Unity also sends these Stay messages on every physics step while the
            // contact lasts.
            string m = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Exit");
            Rigidbody r = self.attachedRigidbody, ro = other.attachedRigidbody;
            object arg = other;
            if (!trigger) arg = new Collision { c = other, rv = ((object)ro != null ? ro.velocity : Vector3.zero) - ((object)r != null ? r.velocity : Vector3.zero) };
            self.gameObject.SendMessage(m, arg, SendMessageOptions.DontRequireReceiver);
            if (r && r.gameObject != self.gameObject) r.gameObject.SendMessage(m, arg, SendMessageOptions.DontRequireReceiver);
        }

        static List<RaycastHit> Cast(Vector3 o, Vector3 d, float max, int mask)
        {
            List<RaycastHit> l = new List<RaycastHit>();
            d = d.normalized;
            if (d.sqrMagnitude == 0) return l;
            foreach (Collider c in Live())
            {
                if ((mask & (1 << c.go.layer)) == 0) continue;
                float t; Vector3 nrm;
                if (c.GetShape().Ray(o, d, max, out t, out nrm)) l.Add(new RaycastHit { c = c, point = o + d * t, normal = nrm, distance = t });
            }
            l.Sort((p, q) => p.distance.CompareTo(q.distance));
            return l;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        { RaycastHit h; return Raycast(origin, direction, out h, distance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> l = Cast(origin, direction, distance, layerMask);
            hitInfo = l.Count > 0 ? l[0] : new RaycastHit();
            return l.Count > 0;
        }
        public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray.origin, ray.direction, distance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }
        public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(ray.origin, ray.direction, distance, layerMask); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        { return Cast(origin, direction, distance, layerMask).ToArray(); }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Linecast(start, end, out h, layerMask); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        { return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            Shape s = Shape.Sphere(position, radius);
            return Live().FindAll(c => (layerMask & (1 << c.go.layer)) != 0 && Shape.Overlap(s, c.GetShape(), 0)).ToArray();
        }
    }
}
