using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on an emptied data folder, and plays commands through it.
/// </summary>
public abstract class Session
{
    static readonly string data = Path.Combine(Path.GetTempPath(), "runner-tests-" + Environment.ProcessId);
    protected readonly StringWriter output = new StringWriter();
    protected string screen;

    protected Session()
    {
        Environment.SetEnvironmentVariable("RUNNER_DATA", data);
        Environment.SetEnvironmentVariable("PLAY_GAMES_PLAYER", null);
        if (Directory.Exists(data)) Directory.Delete(data, true);
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Console.SetOut(output);
        screen = Example.Start();
    }

    /// <summary>
    /// A later launch on the same data folder.
    /// </summary>
    protected string Launch() => screen = Example.Start();

    protected string Play(params string[] lines)
    {
        foreach (string line in lines) screen = Example.Do(line);
        return screen;
    }

    /// <summary>
    /// Unlocks and selects a character with the default candy bongs, then starts a run.
    /// </summary>
    protected string StartRun(int character = 0) =>
        Play($"GameManager.ChangePlayer {character}", "GameManager.BuyPlayer", $"GameManager.ChangePlayer {character}", "GameManager.StartGame");
}
