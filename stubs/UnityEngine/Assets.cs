// Stand-in for UnityEngine's assets and Resources: TextAsset, Texture, Material, Shader, Mesh, MeshFilter, Renderer, ParticleSystem.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace UnityEngine
{
    /// <summary>
    /// Resources.Load checks the EngineHost.assets cache, then EngineHost.Prefab, then a file under
    /// EngineHost.ResourcesFolder. The file is found by matching each folder of the path and the
    /// file stem without regard to case, and its extension picks the asset type. MeshFilter.mesh
    /// and the Renderer.material and Renderer.materials getters hand out copies, so changes made
    /// through them leave the shared originals alone.
    /// </summary>
    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// This returns a new shader with the given name for any name at all, whereas Unity's
        /// Shader.Find returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
        internal Material() { }
    }

    public sealed class Mesh : Object
    {
        Vector3[] v = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Vector3[] normals = new Vector3[0];
        public int[] triangles = new int[0];
        Color[] cf = new Color[0];
        Color32[] c32;
        public Bounds bounds;
        public Vector3[] vertices { get { return (Vector3[])v.Clone(); } set { v = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); } }
        public int vertexCount { get { return v.Length; } }
        public Color[] colors { get { return cf != null ? (Color[])cf.Clone() : Array.ConvertAll(c32, c => (Color)c); } set { cf = value == null ? new Color[0] : (Color[])value.Clone(); c32 = null; } }
        public Color32[] colors32 { get { return c32 != null ? (Color32[])c32.Clone() : Array.ConvertAll(cf, c => (Color32)c); } set { c32 = value == null ? new Color32[0] : (Color32[])value.Clone(); cf = null; } }
        public void RecalculateBounds()
        {
            if (v.Length == 0) { bounds = new Bounds(); return; }
            Vector3 a = v[0], b = v[0];
            foreach (Vector3 p in v) { a = Vector3.Min(a, p); b = Vector3.Max(b, p); }
            bounds = new Bounds((a + b) * 0.5f, b - a);
        }
        public void Clear() { v = new Vector3[0]; uv = new Vector2[0]; normals = new Vector3[0]; triangles = new int[0]; cf = new Color[0]; c32 = null; bounds = new Bounds(); }
        internal override Object CloneAsset()
        {
            Mesh m = new Mesh { v = v, uv = (Vector2[])uv.Clone(), normals = (Vector3[])normals.Clone(), triangles = (int[])triangles.Clone(), cf = cf, c32 = c32, bounds = bounds };
            m.name = name + " Instance";
            return m;
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh shared;
        [NonSerialized] Mesh own;
        public Mesh sharedMesh { get { return shared; } set { shared = value; own = null; } }
        public Mesh mesh
        {
            get { if (!Alive(own)) { own = Alive(shared) ? (Mesh)shared.CloneAsset() : new Mesh(); shared = own; } return own; }
            set { shared = value; own = value; }
        }
    }

    public class Renderer : Component
    {
        bool en = true;
        Material[] mats = new Material[0];
        [NonSerialized] bool instanced;
        public bool enabled
        {
            get { return en; }
            set
            {
                if (en == value) return;
                en = value;
                if (awoken && go.inScene && go.activeInHierarchy) Messages.CallAll(go, value ? "OnBecameVisible" : "OnBecameInvisible", null, false);
            }
        }
        public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; instanced = false; } }
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { mats = new[] { value }; instanced = true; }
        }
        public Material[] materials { get { Instance(); return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); instanced = true; } }
        void Instance()
        {
            if (instanced) return;
            instanced = true;
            if (mats.Length == 0) mats = new[] { new Material() { name = "Default-Diffuse" } };
            for (int i = 0; i < mats.Length; i++) if (Alive(mats[i])) { mats[i] = new Material(mats[i]); mats[i].name += " (Instance)"; }
        }
    }
    public class MeshRenderer : Renderer { }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool playOnAwake = true;
        public bool enableEmission = true;
        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Each(withChildren)) p.isPlaying = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Each(withChildren)) p.isPlaying = false; }
        public float startSize = 1;
        /// <summary>
        /// Both Clear overloads do nothing here, whereas Unity's Clear removes the particles
        /// already emitted.
        /// </summary>
        public void Clear() { }
        public void Clear(bool withChildren) { }
        IEnumerable<ParticleSystem> Each(bool withChildren) { return withChildren ? go.GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
        internal override void EngineAwake() { if (playOnAwake) isPlaying = true; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            Object o;
            if (!EngineHost.assets.TryGetValue(path, out o) || !Object.Alive(o))
            {
                o = EngineHost.Prefab(path) ?? FromFile(path);
                if ((object)o == null) return null;
                EngineHost.assets[path] = o;
            }
            return type.IsInstanceOfType(o) ? o : null;
        }

        static Object FromFile(string path)
        {
            string[] parts = path.Split('/');
            string dir = EngineHost.ResourcesFolder, stem = parts[parts.Length - 1];
            for (int i = 0; i < parts.Length - 1 && dir != null; i++)
                dir = Directory.Exists(dir) ? Array.Find(Directory.GetDirectories(dir), d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) : null;
            if (dir == null || !Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, (a, b) => (Path.GetFileNameWithoutExtension(a) == stem ? 0 : 1) - (Path.GetFileNameWithoutExtension(b) == stem ? 0 : 1));
            foreach (string f in files)
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase)) continue;
                string ext = Path.GetExtension(f).ToLowerInvariant();
                byte[] d = File.ReadAllBytes(f);
                Object o;
                if (ext == ".txt" || ext == ".bytes" || ext == ".json" || ext == ".xml" || ext == ".csv") o = new TextAsset { data = d };
                else if (ext == ".png") o = new Texture2D(d.Length >= 24 ? BE(d, 16) : 0, d.Length >= 24 ? BE(d, 20) : 0);
                else if (ext == ".mat") o = new Material();
                else if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") o = new AudioClip { length = WavLength(d) };
                else continue;
                o.name = Path.GetFileNameWithoutExtension(f);
                return o;
            }
            return null;
        }
        static int BE(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
        static float WavLength(byte[] d)
        {
            if (d.Length < 44 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF") return 0;
            int rate = BitConverter.ToInt32(d, 28), i = 12;
            while (i + 8 <= d.Length)
            {
                int len = BitConverter.ToInt32(d, i + 4);
                if (Encoding.ASCII.GetString(d, i, 4) == "data") return rate > 0 ? (float)len / rate : 0;
                i += 8 + len + (len & 1);
            }
            return 0;
        }

        /// <summary>
        /// Both unload calls do nothing here, and the EngineHost.assets cache keeps its entries,
        /// whereas Unity frees the memory of the unloaded assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
        public static void UnloadAsset(Object asset) { }
    }
}
