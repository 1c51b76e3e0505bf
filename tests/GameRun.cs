using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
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

    /// <summary>"first,rest,rest,..." with n items.</summary>
    public static string List(string first, string rest, int n) => first + string.Concat(Enumerable.Repeat("," + rest, n - 1));

    /// <summary>Writes a saved game (DBManager's keys): guide done, then the given key=value pairs.</summary>
    public void Save(params string[] pairs)
    {
        var s = new Dictionary<string, string>
        {
            ["CurrentMoney"] = "0", ["CurrentExperence"] = "0", ["LevelNum"] = "0", ["MaxUnlockMapId"] = "0",
            ["IsFinishNewPlayerGuide"] = "5", ["isGuidedScoreClose"] = "0", ["WatchVideoUnlockMapNum"] = "0",
            ["timeD_value"] = "0", ["SettingIsMute"] = "False", ["isHasGuidedScore"] = "False", ["SpeedUpDuration"] = "60",
            ["mapIsUnLock"] = List("True", "False", 6), ["tableIsUnLock"] = List("True", "False", 24),
            ["BarberLevel"] = List("0", "0", 24), ["hairStyleLevel"] = List("0", "0", 24), ["seatLevel"] = List("0", "0", 24),
            ["currenGuestLevelList"] = List("0", "0", 6), ["currenCustomCutHairSpeedLevelList"] = List("0", "0", 6),
            ["currenMoneyLevelList"] = List("0", "0", 6),
        };
        foreach (string p in pairs)
        {
            s[p.Substring(0, p.IndexOf('='))] = p.Substring(p.IndexOf('=') + 1);
        }
        File.WriteAllText(PrefsFile, JsonSerializer.Serialize(new { floats = new Dictionary<string, float>(), strings = s }));
    }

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
