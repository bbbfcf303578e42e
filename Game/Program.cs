// Starts the game: builds the scene, runs the first frame, then one typed command a line until quit
// or the end of input.
using System;
using UnityEngine;

Scene.Load();
EngineHost.Frame();
Console.WriteLine(Host.Screen());
while (Host.Do(Console.ReadLine() ?? "quit"))
{
    Console.WriteLine();
    Console.WriteLine(Host.Screen());
}
