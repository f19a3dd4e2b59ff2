// Runs the game in a process of its own, in a fresh world with its own persistent data folder,
// feeds it the player's commands and returns what it printed.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each instance owns one temporary data folder and deletes it on Dispose.
/// </summary>
public sealed class GameRun : IDisposable
{
    // Kept across Play calls of one GameRun, so that a second Play is a restart of the same player's game.
    public string DataPath { get; } = Directory.CreateTempSubdirectory("game-run-").FullName;

    public string Play(params string[] commands) => PlayWith(new string[0], commands);

    /// <summary>
    /// Example.dll is the game itself, run with the given command-line flags.
    /// </summary>
    public string PlayWith(string[] flags, params string[] commands) => Run("Example.dll", flags, commands);

    // Runs a probe scenario (ProbeHost) in the game's world: until it ends, or, given commands, followed by them.
    public string Probe(string scenario, params string[] commands) => commands.Length == 0
        ? Run("Game.Tests.dll", new[] { scenario, ProbeHost.QuitWhenDone }, new[] { "wait 60" })
        : Run("Game.Tests.dll", new[] { scenario }, commands);

    private string Run(string program, string[] arguments, string[] commands)
    {
        var start = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, program));
        foreach (string argument in arguments)
        {
            start.ArgumentList.Add(argument);
        }
        // Points the game's persistent data at this run's folder, so runs never share saves.
        start.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        using var process = Process.Start(start);
        // Reading stderr at the same time as stdout keeps either pipe from filling up and stalling
        // the game.
        var error = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        // Closing stdin tells the game that no command follows.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        // Two minutes at most; a game still running fails the test.
        Assert.True(process.WaitForExit(120000), "the game did not end");
        // Anything written to stderr fails the test.
        Assert.Equal("", error.Result);
        return output;
    }

    public void Dispose() => Directory.Delete(DataPath, true);
}
