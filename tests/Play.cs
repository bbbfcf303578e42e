// Drives the scene of Game/ the way the console host does, in a fresh data folder for each new game.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static PlayerProfileManager Profile => UnityEngine.Object.FindObjectOfType<PlayerProfileManager>();

    public static void NewGame()
    {
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "forge-tests", Guid.NewGuid().ToString());
        Restart();
    }

    /// <summary>Starts the game again on the same data folder, as the host does at launch.</summary>
    public static void Restart()
    {
        Scene.Load();
        EngineHost.Frame();
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Host.Do(command);
        }
    }

    public static bool Active(string name) => GameObject.Find(name) != null;

    public static string[] ActiveWeapons() =>
        GameObject.FindWithTag("Weapons").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();

    /// <summary>Seeds Random with the first seed whose draws pass the check, as a test controls a roll in Unity.</summary>
    public static void Seed(Func<bool> draws)
    {
        var seed = 0;
        do
        {
            UnityEngine.Random.InitState(++seed);
        }
        while (!draws());
        UnityEngine.Random.InitState(seed);
    }

    /// <summary>Runs the commands and returns what Debug.Log printed meanwhile.</summary>
    public static string Logged(params string[] commands)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        Do(commands);
        Console.SetOut(console);
        return log.ToString();
    }
}
