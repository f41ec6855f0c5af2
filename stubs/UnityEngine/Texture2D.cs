// Stand-in for UnityEngine's Texture2D: RGBA pixels in memory, real PNG encoding and decoding.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, RGBA4444 = 13, BGRA32 = 14 }

    public class Texture2D : Texture
    {
        int w, h;
        byte[] px;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        /// <summary>
        /// The mipmap argument is ignored here, so only one level exists; Unity builds a mipmap
        /// chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format; Resize(width, height);
        }

        public override int width { get { return w; } set { } }
        public override int height { get { return h; } set { } }

        void Resize(int width, int height)
        {
            w = Math.Max(width, 0); h = Math.Max(height, 0); px = new byte[w * h * 4];
            for (int i = 3; i < px.Length; i += 4) px[i] = 255;
        }

        static byte B(float v) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255f); }

        public Color GetPixel(int x, int y)
        {
            // Coordinates are always clamped here; Unity clamps or repeats them according to the
            // texture's wrap mode.
            x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1);
            int i = (y * w + x) * 4;
            return new Color(px[i] / 255f, px[i + 1] / 255f, px[i + 2] / 255f, px[i + 3] / 255f);
        }
        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= w || y >= h) return;
            int i = (y * w + x) * 4;
            px[i] = B(c.r); px[i + 1] = B(c.g); px[i + 2] = B(c.b); px[i + 3] = B(c.a);
        }
        public Color[] GetPixels() { return GetPixels(0); }
        /// <summary>
        /// miplevel is ignored and the full-size pixels come back; Unity returns the pixels of that
        /// mip level.
        /// </summary>
        public Color[] GetPixels(int miplevel)
        {
            var r = new Color[w * h];
            for (int i = 0; i < r.Length; i++) r[i] = GetPixel(i % w, i / w);
            return r;
        }
        public void SetPixels(Color[] colors) { SetPixels(colors, 0); }
        public void SetPixels(Color[] colors, int miplevel)
        {
            if (colors == null || colors.Length < w * h) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < w * h; i++) SetPixel(i % w, i / w, colors[i]);
        }
        /// <summary>
        /// Both do nothing because the pixels live only in memory; Unity uploads the changed pixels
        /// to the GPU here.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24 && format != TextureFormat.RGB565;
            int n = alpha ? 4 : 3;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + w * n];
                for (int y = h - 1; y >= 0; y--)
                {
                    for (int x = 0; x < w; x++)
                        for (int c = 0; c < n; c++) row[1 + x * n + c] = px[(y * w + x) * 4 + c];
                    z.Write(row, 0, row.Length);
                }
            }
            var o = new MemoryStream();
            o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var hdr = new byte[13];
            Put(hdr, 0, w); Put(hdr, 4, h); hdr[8] = 8; hdr[9] = (byte)(alpha ? 6 : 2);
            Chunk(o, "IHDR", hdr); Chunk(o, "IDAT", raw.ToArray()); Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }

        /// <summary>
        /// Only non-interlaced PNG decodes here; JPG data, which Unity's LoadImage also accepts,
        /// returns false and leaves an opaque black 8x8 texture.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                int width, height; bool alpha;
                var p = DecodePNG(data, out width, out height, out alpha);
                w = width; h = height; px = p; format = alpha ? TextureFormat.ARGB32 : TextureFormat.RGB24;
                return true;
            }
            catch (Exception) { Resize(8, 8); return false; }
        }

        /// <summary>
        /// Unity's Texture2D has no FromFile; this one gives null when the file's bytes do not
        /// decode as PNG.
        /// </summary>
        public static Texture2D FromFile(string path)
        {
            var t = new Texture2D(2, 2);
            t.name = Path.GetFileNameWithoutExtension(path);
            return t.LoadImage(File.ReadAllBytes(path)) ? t : null;
        }

        static void Put(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static int Get(byte[] b, int o) { return (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3]; }

        static uint[] crcTable;
        static uint Crc(byte[] b, int o, int n)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint i = 0; i < 256; i++) { uint c = i; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[i] = c; }
                crcTable = t;
            }
            uint r = 0xFFFFFFFFu;
            for (int i = o; i < o + n; i++) r = crcTable[(r ^ b[i]) & 0xFF] ^ (r >> 8);
            return r ^ 0xFFFFFFFFu;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[data.Length + 12];
            Put(b, 0, data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            Buffer.BlockCopy(data, 0, b, 8, data.Length);
            Put(b, 8 + data.Length, (int)Crc(b, 4, data.Length + 4));
            s.Write(b, 0, b.Length);
        }

        static byte[] DecodePNG(byte[] d, out int w, out int h, out bool alpha)
        {
            if (d == null || d.Length < 33 || d[0] != 137 || d[1] != 80 || d[2] != 78 || d[3] != 71) throw new FormatException("not a PNG");
            w = h = 0; int depth = 8, ct = 6, inter = 0;
            byte[] pal = null, trns = null;
            var idat = new MemoryStream();
            for (int o = 8; o + 8 <= d.Length;)
            {
                int len = Get(d, o); string type = System.Text.Encoding.ASCII.GetString(d, o + 4, 4); int p = o + 8;
                if (type == "IHDR") { w = Get(d, p); h = Get(d, p + 4); depth = d[p + 8]; ct = d[p + 9]; inter = d[p + 12]; }
                else if (type == "PLTE") { pal = new byte[len]; Buffer.BlockCopy(d, p, pal, 0, len); }
                else if (type == "tRNS") { trns = new byte[len]; Buffer.BlockCopy(d, p, trns, 0, len); }
                else if (type == "IDAT") idat.Write(d, p, len);
                else if (type == "IEND") break;
                o = p + len + 4;
            }
            if (inter != 0) throw new NotSupportedException("interlaced PNG");
            int ch = ct == 0 || ct == 3 ? 1 : ct == 2 ? 3 : ct == 4 ? 2 : 4;
            int bpp = ch * depth, stride = (w * bpp + 7) / 8, fb = Math.Max(1, bpp / 8);
            var raw = new MemoryStream();
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            var f = raw.ToArray();
            var cur = new byte[stride]; var prev = new byte[stride];
            var px = new byte[w * h * 4];
            alpha = ct == 4 || ct == 6 || ct == 3 && trns != null;
            int max = (1 << Math.Min(depth, 8)) - 1;
            var s = new int[4];
            for (int y = 0; y < h; y++)
            {
                int rp = y * (stride + 1), ft = f[rp];
                for (int i = 0; i < stride; i++)
                {
                    int x = f[rp + 1 + i], a = i >= fb ? cur[i - fb] : 0, b = prev[i], c = i >= fb ? prev[i - fb] : 0;
                    if (ft == 1) x += a; else if (ft == 2) x += b; else if (ft == 3) x += (a + b) / 2;
                    else if (ft == 4) { int pp = a + b - c, pa = Math.Abs(pp - a), pb = Math.Abs(pp - b), pc = Math.Abs(pp - c); x += pa <= pb && pa <= pc ? a : pb <= pc ? b : c; }
                    cur[i] = (byte)x;
                }
                int ty = h - 1 - y;
                for (int x = 0; x < w; x++)
                {
                    for (int c = 0; c < ch; c++)
                    {
                        int bit = (x * ch + c) * depth;
                        int v = depth >= 8 ? cur[bit / 8] : (cur[bit / 8] >> (8 - depth - bit % 8)) & max;
                        s[c] = ct == 3 || depth >= 8 ? v : v * 255 / max;
                    }
                    int q = (ty * w + x) * 4;
                    if (ct == 3) { int k = s[0]; px[q] = pal[k * 3]; px[q + 1] = pal[k * 3 + 1]; px[q + 2] = pal[k * 3 + 2]; px[q + 3] = trns != null && k < trns.Length ? trns[k] : (byte)255; }
                    else
                    {
                        bool gray = ct == 0 || ct == 4;
                        px[q] = (byte)s[0]; px[q + 1] = (byte)(gray ? s[0] : s[1]); px[q + 2] = (byte)(gray ? s[0] : s[2]);
                        px[q + 3] = (byte)(ct == 4 ? s[1] : ct == 6 ? s[3] : 255);
                    }
                }
                var t = prev; prev = cur; cur = t;
            }
            return px;
        }
    }
}
