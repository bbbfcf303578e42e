// Drives the scene of Game/ the way the console host does, in a fresh data folder for each new game.
using System;
using System.IO;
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
}
