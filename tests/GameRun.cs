using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Starts the example (the game's start) in its own process, with its own PlayerPrefs file, and
/// feeds it typed commands. The game starts once a process, so each Play is one start; plays of
/// one GameRun share the saved game.
/// </summary>
public sealed class GameRun : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-run-" + Guid.NewGuid().ToString("N"));
    readonly Dictionary<string, string> settings = new Dictionary<string, string>();
    public string Errors = "";

    public GameRun(params string[] env)
    {
        Directory.CreateDirectory(folder);
        settings["UNITY_PLAYERPREFS_FILE"] = Path.Combine(folder, "PlayerPrefs.json");
        settings["UNITY_RANDOM_SEED"] = "7";
        settings["UNITY_WEB_HOST"] = "http://127.0.0.1:9";
        foreach (string pair in env)
        {
            settings[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);
        }
    }

    public string PrefsFile => settings["UNITY_PLAYERPREFS_FILE"];

    /// <summary>Runs the commands (one a line) and returns what the game printed.</summary>
    public string Play(string commands)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            WorkingDirectory = folder,
        };
        foreach (KeyValuePair<string, string> pair in settings)
        {
            info.Environment[pair.Key] = pair.Value;
        }
        using Process process = Process.Start(info);
        var error = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(240000), "the game did not end");
        Errors = error.Result;
        return output;
    }

    /// <summary>The line that `show PATH` printed (the last one when shown several times).</summary>
    public static string Shown(string output, string path, int nth = -1)
    {
        List<string> lines = output.Split('\n').Where(l => l.StartsWith(path + ": ")).ToList();
        Assert.True(lines.Count > 0, "not shown: " + path);
        return lines[nth < 0 ? lines.Count + nth : nth].TrimEnd();
    }

    public void Dispose()
    {
        try { Directory.Delete(folder, true); } catch (IOException) { }
    }
}
