// Stand-in for UnityEngine's WWW and WWWForm: real HTTP requests with .NET's HttpClient (honours http_proxy).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            files.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        internal HttpContent ToContent()
        {
            if (files.Count == 0) return new FormUrlEncodedContent(fields);
            string b = "UnityFormBoundary" + Guid.NewGuid().ToString("N");
            var o = new MemoryStream();
            Action<string> w = s => { var x = Encoding.UTF8.GetBytes(s); o.Write(x, 0, x.Length); };
            foreach (var f in fields) w("--" + b + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" + f.Value + "\r\n");
            foreach (var f in files)
            {
                w("--" + b + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
                o.Write(f.Item2, 0, f.Item2.Length); w("\r\n");
            }
            w("--" + b + "--\r\n");
            var c = new ByteArrayContent(o.ToArray());
            c.Headers.TryAddWithoutValidation("Content-Type", "multipart/form-data; boundary=" + b);
            return c;
        }
    }

    public class WWW : IDisposable, IYieldWait
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly string _url;
        volatile bool done;
        byte[] _bytes;
        string _error;

        public WWW(string url) : this(url, (HttpContent)null) { }
        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.ToContent()) { }
        public WWW(string url, byte[] postData) : this(url, postData == null ? null : new ByteArrayContent(postData)) { }

        WWW(string url, HttpContent content)
        {
            _url = url;
            Task.Run(async () =>
            {
                try
                {
                    using (var r = content == null ? await client.GetAsync(url) : await client.PostAsync(url, content))
                    {
                        _bytes = await r.Content.ReadAsByteArrayAsync();
                        if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    var x = e; while (x.InnerException != null) x = x.InnerException;
                    _error = x.Message;
                }
                finally { done = true; }
            });
        }

        public string url { get { return _url; } }
        public bool isDone { get { return done; } }
        bool IYieldWait.Done { get { return done; } }
        /// <summary>
        /// Jumps from 0 to 1 when the request ends; Unity reports the download's progress in
        /// between.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public string error { get { return done ? _error : null; } }
        public byte[] bytes { get { return done && _bytes != null ? _bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// Does nothing here, so the request keeps running; Unity's Dispose aborts the download.
        /// </summary>
        public void Dispose() { }
    }
}
