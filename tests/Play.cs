using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the start in a process of its own (the game keeps static singletons) with a command script
/// on its standard input, in a fresh working folder, and returns what it printed.
/// </summary>
static class Play
{
    public static string Run(string script, params string[] args)
    {
        return Run(script, out _, args);
    }

    public static string Run(string script, out string folder, params string[] args)
    {
        folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
        foreach (string arg in args)
            start.ArgumentList.Add(arg);
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(script);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            if (!process.WaitForExit(120000))
                process.Kill();
            return output;
        }
    }

    /// <summary>
    /// What the last `show` of a run printed.
    /// </summary>
    public static string LastShow(string output)
    {
        return output.Substring(output.LastIndexOf("> show", StringComparison.Ordinal));
    }
}
