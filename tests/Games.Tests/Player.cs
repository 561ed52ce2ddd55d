// Test helpers: run the player in a child process on a command script, or a play session in process.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerRun
{
    public string Output;
    public string DataDir;

    /// <summary>The PlayerPrefs file the run left in its data folder.</summary>
    public string Prefs => File.Exists(Path.Combine(DataDir, "PlayerPrefs.json")) ? File.ReadAllText(Path.Combine(DataDir, "PlayerPrefs.json")) : "";
}

public static class Player
{
    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "games-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Runs the player (fresh process, so fresh statics) with these commands, one a line.</summary>
    public static PlayerRun Run(string commands, string scene = null, string dataDir = null, params (string Name, string Value)[] environment)
    {
        dataDir ??= NewDataDir();
        string host = typeof(Program).Assembly.Location;
        var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false, WorkingDirectory = dataDir };
        info.ArgumentList.Add(host);
        info.ArgumentList.Add("--data");
        info.ArgumentList.Add(dataDir);
        if (scene != null) info.ArgumentList.Add(scene);
        foreach (var (name, value) in environment) info.Environment[name] = value;
        using var process = Process.Start(info);
        var error = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(commands.Replace("\r", "").Trim() + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(120000), "the player did not exit");
        Assert.True(process.ExitCode == 0, "the player failed: " + error.Result + output);
        return new PlayerRun { Output = output, DataDir = dataDir };
    }
}

/// <summary>A play session in this process: the game's statics reset as a domain reload leaves them.</summary>
public static class PlaySession
{
    public static StringWriter Output { get; private set; }

    public static void Start(string scene = "SelectGame", string dataDir = null)
    {
        ResetStatics(typeof(GenerateGameButtons).Assembly);
        ResetStatics(typeof(SimpleJSON.JSON).Assembly);
        Output = new StringWriter();
        Console.SetOut(Output);
        UnityEngine.Debug.Output = Output;
        Program.Start(dataDir ?? Player.NewDataDir(), scene);
    }

    /// <summary>Runs player commands, one a line, as the player would.</summary>
    public static void Run(string commands)
    {
        foreach (var line in commands.Replace("\r", "").Split('\n')) Program.Run(line);
    }

    static void ResetStatics(Assembly assembly)
    {
        foreach (var type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && t.Namespace?.StartsWith("UnityEngine") != true))
        {
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            // Reflection's Invoke on a type initializer runs nothing, so it is called through IL.
            if (type.TypeInitializer is ConstructorInfo init)
            {
                var rerun = new DynamicMethod("rerun", null, null, type.Module, true);
                var il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, init);
                il.Emit(OpCodes.Ret);
                rerun.Invoke(null, null);
            }
        }
    }
}
