using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

// Starts the player as its own process, as `dotnet run --project stubs/Player` does, types the
// commands and gives back what it printed.
static class PlayerRun
{
    public static string NewData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Play(string data, params string[] commands) => PlayWith(data, null, commands);

    public static string PlayWith(string data, string extraArgs, params string[] commands) => PlayEnv(data, extraArgs, null, commands);

    // As PlayWith, with one environment variable `NAME=VALUE` set for the player process only.
    public static string PlayEnv(string data, string extraArgs, string env, params string[] commands)
    {
        string dll = Path.Combine(AppContext.BaseDirectory, "Player.dll");
        var info = new ProcessStartInfo("dotnet", $"\"{dll}\" --data \"{data}\" {extraArgs}")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            UseShellExecute = false, WorkingDirectory = data,
        };
        if (env != null) info.Environment[env.Substring(0, env.IndexOf('='))] = env.Substring(env.IndexOf('=') + 1);
        using var p = Process.Start(info);
        var err = p.StandardError.ReadToEndAsync();
        var output = p.StandardOutput.ReadToEndAsync();
        foreach (string c in commands.Append("quit")) p.StandardInput.WriteLine(c);
        p.StandardInput.Close();
        if (!p.WaitForExit(120000)) { p.Kill(true); throw new TimeoutException(output.Result); }
        return output.Result + err.Result;
    }

    // Writes the world's level file into the data folder: the given levels by number, `{}` elsewhere.
    public static void WriteLevels(string data, string world, params (int level, string json)[] levels)
    {
        string[] lines = Enumerable.Repeat("{}", 31).ToArray();
        foreach (var l in levels) lines[l.level] = l.json;
        File.WriteAllLines(Path.Combine(data, world + "LevelEditor.txt"), lines);
    }

    // One level object: its key, position, scale, z angle and extra saved fields.
    public static string Obj(string key, float x, float y, float scale = 1, float angle = 0, string extra = "") =>
        FormattableString.Invariant($"\"{key}\":{{\"position\":[{x},{y},0],\"eulerAngles\":[0,0,{angle}],\"localScale\":[{scale},{scale},{scale}]{extra}}}");

    // Writes the level as Egypt level `level`, taps its button from the level screen, then runs the commands.
    public static string PlayLevel(int level, string objects, params string[] commands)
    {
        string data = NewData();
        WriteLevels(data, "Egypt", (level, "{" + objects + "}"));
        return Play(data, ToWorld("Egypt").Concat(new[] { "tap " + level, "wait 1" }).Concat(commands).ToArray());
    }

    // A progress file as the game makes it (200 lines) with the given lines.
    public static void WriteProgress(string data, string world, params (int line, string json)[] lines)
    {
        string[] all = Enumerable.Repeat("{\"Time\":10000,\"Stars\":0}", 200).ToArray();
        foreach (var l in lines) all[l.line] = l.json;
        File.WriteAllLines(Path.Combine(data, world + "LevelData.txt"), all);
    }

    // Commands that go from the start to the world's level screen, its first pack opened.
    public static string[] ToWorld(string world) => new[] { "wait 0.5", "tap PlayButton", "wait 0.5", $"tap {world}WorldButton", "wait 6" };

    // The lines printed from the first line that holds `from` up to the last line that holds `to`.
    public static string Between(string output, string from, string to)
    {
        int start = output.IndexOf(from, StringComparison.Ordinal);
        return output.Substring(start, output.LastIndexOf(to, StringComparison.Ordinal) - start);
    }

    // Runs the body with the player in this process, from the first scene, its lines kept in
    // `output`; then destroys the scene, so that its objects drop their Messenger listeners.
    public static void InProcess(string data, StringBuilder output, Action body)
    {
        Action<string> keep = EngineHost.Output;
        EngineHost.Reset();
        EngineHost.Output = l => output.AppendLine(l);
        try
        {
            EngineHost.PersistentDataPath = data;
            MainScene.Register();
            Application.LoadLevel("loadMain");
            EngineHost.Step();
            body();
        }
        finally
        {
            foreach (GameObject g in EngineHost.SceneObjects.ToArray()) if (g && g.transform.parent == null) UnityEngine.Object.Destroy(g);
            EngineHost.Step();
            EngineHost.Reset();
            EngineHost.Output = keep;
        }
    }

    // The lines printed after the last line that holds `marker`.
    public static string After(string output, string marker) => output.Substring(output.LastIndexOf(marker, StringComparison.Ordinal) + marker.Length);
}
