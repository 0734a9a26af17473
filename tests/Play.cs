/*
 * Launches the game host in its own temporary save folder and runs text commands, returning
 * everything written to console output and error meanwhile. Launch points the game at the folder
 * through an environment variable, resets the engine and seeds Unity's random generator with 7.
 * Run can then send more commands to the same game. Tests run one at a time because Folder and the
 * console redirection are shared static state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, in a save folder of its own, and runs the example's
/// commands; what the game prints is returned.
/// </summary>
public static class Play
{
    public static string Folder;

    public static string Launch(bool p_freshSave = true, params string[] p_commands)
    {
        // Passing false keeps the previous Folder, so the relaunched game reads the save the last
        // run left.
        if (p_freshSave)
        {
            Folder = Path.Combine(Path.GetTempPath(), "fishtests", Guid.NewGuid().ToString("N"));
        }
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Folder);
        Engine.Reset();
        GoogleSaveGame.loadSave = false;
        UnityEngine.Random.InitState(7);
        return Capture(() => Host.Start()) + Run(p_commands);
    }

    public static string Run(params string[] p_commands)
    {
        return Capture(() =>
        {
            foreach (string command in p_commands)
            {
                Host.Execute(command);
            }
        });
    }

    public static T Find<T>(string p_name = "") where T : Component
    {
        return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name.StartsWith(p_name));
    }

    /// <summary>
    /// Puts the player's school on a shark until the round ends.
    /// </summary>
    public static string Eaten()
    {
        string output = "";
        // Gives up after 100 steps, about 10 seconds of game time, if the round has not ended.
        for (int i = 0; i < 100 && !GameController.IsGameOver; i++)
        {
            Vector3 shark = Find<BoidController>("Sharks").m_boids[0].transform.position;
            BoidController.m_playerBoidController.m_boids.ForEach(b => b.transform.position = shark);
            output += Run("wait 0.1");
        }
        return output + Run("wait 1");
    }

    static string Capture(Action p_action)
    {
        TextWriter console = Console.Out;
        TextWriter error = Console.Error;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Console.SetError(output);
        try
        {
            p_action();
        }
        finally
        {
            Console.SetOut(console);
            Console.SetError(error);
        }
        return output.ToString();
    }
}
