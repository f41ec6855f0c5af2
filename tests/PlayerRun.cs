using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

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

    public static string PlayWith(string data, string extraArgs, params string[] commands)
    {
        string dll = Path.Combine(AppContext.BaseDirectory, "Player.dll");
        var info = new ProcessStartInfo("dotnet", $"\"{dll}\" --data \"{data}\" {extraArgs}")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            UseShellExecute = false, WorkingDirectory = data,
        };
        using var p = Process.Start(info);
        var err = p.StandardError.ReadToEndAsync();
        var output = p.StandardOutput.ReadToEndAsync();
        foreach (string c in commands.Append("quit")) p.StandardInput.WriteLine(c);
        p.StandardInput.Close();
        if (!p.WaitForExit(120000)) { p.Kill(true); throw new TimeoutException(output.Result); }
        return output.Result + err.Result;
    }

    // The lines printed after the last line that holds `marker`.
    public static string After(string output, string marker) => output.Substring(output.LastIndexOf(marker, StringComparison.Ordinal) + marker.Length);
}
