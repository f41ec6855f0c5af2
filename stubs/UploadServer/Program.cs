// Stand-in for the screenshot upload server (http://uploads.example/upSaveLoadManager.php) that
// ScreenShotUpload posts to: takes a multipart/form-data POST on any path, also as an HTTP proxy
// request (absolute URI), saves its file field "fileUpload" and answers what it saved.
// Usage: UploadServer [PORT] [--dir DIR]   (port 8080, folder "uploads" by default)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

static class Program
{
    static string dir = "uploads";

    static void Main(string[] args)
    {
        int port = 8080;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--dir" && i + 1 < args.Length) dir = args[++i];
            else if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
            else port = int.Parse(args[i]);
        }
        Directory.CreateDirectory(dir);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("listening on " + port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client));
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream s = client.GetStream())
        {
            try
            {
                // Request line and headers, up to the empty line.
                var head = new MemoryStream();
                while (!EndsWith(head, "\r\n\r\n"))
                {
                    int b = s.ReadByte();
                    if (b < 0) return;
                    head.WriteByte((byte)b);
                }
                string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
                string method = lines[0].Split(' ')[0];
                string type = Header(lines, "Content-Type"), length = Header(lines, "Content-Length");
                if (string.Equals(Header(lines, "Expect"), "100-continue", StringComparison.OrdinalIgnoreCase))
                    Write(s, "HTTP/1.1 100 Continue\r\n\r\n");
                byte[] body = length != null ? ReadExactly(s, int.Parse(length))
                    : string.Equals(Header(lines, "Transfer-Encoding"), "chunked", StringComparison.OrdinalIgnoreCase) ? ReadChunked(s)
                    : new byte[0];
                if (method != "POST") { Answer(s, 405, "POST a multipart form with a fileUpload field"); return; }
                string boundary = Param(type, "boundary");
                if (boundary == null) { Answer(s, 400, "not multipart/form-data"); return; }
                string answer = Save(body, Encoding.ASCII.GetBytes("--" + boundary));
                if (answer == null) { Answer(s, 400, "no fileUpload field"); return; }
                Console.WriteLine(answer);
                Answer(s, 200, answer);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
                try { Answer(s, 400, "bad request"); } catch { }
            }
        }
    }

    // Finds the part named fileUpload, saves it under its file name and says what it saved.
    static string Save(byte[] body, byte[] delim)
    {
        int pos = IndexOf(body, delim, 0);
        while (pos >= 0)
        {
            int start = pos + delim.Length + 2; // past the delimiter and its CRLF
            int next = IndexOf(body, delim, start);
            if (next < 0 || start > body.Length) return null;
            int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
            if (headEnd >= 0 && headEnd < next)
            {
                string[] partHead = Encoding.UTF8.GetString(body, start, headEnd - start).Split("\r\n");
                string disp = Header(partHead, "Content-Disposition");
                if (Param(disp, "name") == "fileUpload")
                {
                    string name = Path.GetFileName(Param(disp, "filename") ?? "");
                    if (name == "") name = "upload.bin";
                    int dataStart = headEnd + 4, dataLen = next - 2 - dataStart; // data ends before CRLF--boundary
                    using (var f = File.Create(Path.Combine(dir, name))) f.Write(body, dataStart, dataLen);
                    return "saved " + name + " (" + dataLen + " bytes)";
                }
            }
            pos = next;
        }
        return null;
    }

    static string Header(string[] lines, string name)
    {
        foreach (string l in lines)
        {
            int c = l.IndexOf(':');
            if (c > 0 && string.Equals(l.Substring(0, c).Trim(), name, StringComparison.OrdinalIgnoreCase))
                return l.Substring(c + 1).Trim();
        }
        return null;
    }

    // A parameter of a header value, quoted or not: boundary=..., name="...", filename=...
    static string Param(string value, string name)
    {
        if (value == null) return null;
        foreach (string p in value.Split(';'))
        {
            int e = p.IndexOf('=');
            if (e > 0 && p.Substring(0, e).Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
                return p.Substring(e + 1).Trim().Trim('"');
        }
        return null;
    }

    static byte[] ReadExactly(Stream s, int n)
    {
        var buf = new byte[n];
        s.ReadExactly(buf, 0, n);
        return buf;
    }

    static byte[] ReadChunked(Stream s)
    {
        var body = new MemoryStream();
        while (true)
        {
            int n = Convert.ToInt32(ReadLine(s).Split(';')[0].Trim(), 16);
            if (n == 0) { while (ReadLine(s) != "") { } return body.ToArray(); }
            body.Write(ReadExactly(s, n));
            ReadLine(s);
        }
    }

    static string ReadLine(Stream s)
    {
        var sb = new StringBuilder();
        int b;
        while ((b = s.ReadByte()) >= 0 && b != '\n') if (b != '\r') sb.Append((char)b);
        return sb.ToString();
    }

    static bool EndsWith(MemoryStream m, string end)
    {
        if (m.Length < end.Length) return false;
        byte[] b = m.GetBuffer();
        for (int i = 0; i < end.Length; i++)
            if (b[m.Length - end.Length + i] != end[i]) return false;
        return true;
    }

    static int IndexOf(byte[] hay, byte[] needle, int from)
    {
        if (from > hay.Length) return -1;
        int i = hay.AsSpan(from).IndexOf(needle);
        return i < 0 ? -1 : from + i;
    }

    static void Answer(Stream s, int code, string text)
    {
        byte[] b = Encoding.UTF8.GetBytes(text);
        string reason = code == 200 ? "OK" : code == 405 ? "Method Not Allowed" : "Bad Request";
        Write(s, "HTTP/1.1 " + code + " " + reason + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
            + b.Length + "\r\nConnection: close\r\n\r\n");
        s.Write(b);
    }

    static void Write(Stream s, string text)
    {
        byte[] b = Encoding.ASCII.GetBytes(text);
        s.Write(b);
    }
}
