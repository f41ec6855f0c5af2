/*
 * Starts an upload server process and has the player send a generated PNG given by --screenshot,
 * routed to the server by the http_proxy variable set for the player alone. The first test checks
 * that the saved file matches the PNG byte for byte; the second points the proxy at a port with no
 * server and checks that the error is logged and play goes on.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class UploadTests
{
    static int FreePort()
    {
        // Port 0 lets the system pick a free loopback port, which is read back and released for
        // the server or a deliberately empty proxy.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // A 3 x 2 picture with alpha, encoded by the engine, as the scene's texture.
    static byte[] Picture(string file)
    {
        var t = new Texture2D(3, 2);
        // Pixel i sits at column i % 3 and row i / 3, and only pixel 4 has alpha 0.2, so the PNG
        // carries transparency.
        for (int i = 0; i < 6; i++) t.SetPixel(i % 3, i / 3, new Color(i / 5f, 1 - i / 5f, 0.5f, i == 4 ? 0.2f : 1));
        File.WriteAllBytes(file, t.EncodeToPNG());
        return File.ReadAllBytes(file);
    }

    static readonly string[] Commands = { "wait 4", "tap PlayButton", "wait 0.5" };

    [Fact]
    public void ScreenshotGoesToTheUploadServerThroughTheProxy()
    {
        string data = PlayerRun.NewData(), saved = Path.Combine(data, "saved");
        byte[] png = Picture(Path.Combine(data, "shot.png"));
        int port = FreePort();
        var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "UploadServer.dll")}\" {port} --dir \"{saved}\"")
        { RedirectStandardOutput = true, UseShellExecute = false };
        using var server = Process.Start(info);
        try
        {
            // Reading the first line waits until the server reports "listening" before the player
            // starts.
            Assert.StartsWith("listening", server.StandardOutput.ReadLine());
            string output = PlayerRun.PlayEnv(data, "--screenshot shot.png", $"http_proxy=http://127.0.0.1:{port}", Commands);
            Assert.Contains($"log: saved screenShotName.png ({png.Length} bytes)", output);
            Assert.Equal(png, File.ReadAllBytes(Path.Combine(saved, "screenShotName.png")));
            Assert.Contains("panel shown: WorldSelectPanel", output);
        }
        finally { server.Kill(); }
    }

    [Fact]
    public void WithoutAServerTheErrorIsLoggedAndTheGameGoesOn()
    {
        string data = PlayerRun.NewData();
        Picture(Path.Combine(data, "shot.png"));
        // Nothing listens on this fresh port, so the upload fails.
        string output = PlayerRun.PlayEnv(data, "--screenshot shot.png", $"http_proxy=http://127.0.0.1:{FreePort()}", Commands);
        Assert.Contains("log: Ошибка: ", output);
        // World select must still appear after the logged error, so the failure does not stop the
        // game.
        Assert.Contains("panel shown: WorldSelectPanel", PlayerRun.After(output, "Ошибка"));
    }
}
