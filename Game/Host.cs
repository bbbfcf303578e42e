// The console host: does the engine's part for the scene of Scene.cs. It turns typed commands into
// clicks, taps, keys and game time, runs a frame after each, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Carries out one command and runs a frame; false once the application has quit.</summary>
    public static bool Do(string command)
    {
        var words = command.Trim().Split(' ', 2);
        var argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                var button = GameObject.Find(argument)?.GetComponent<Button>();
                if (button == null)
                {
                    Console.WriteLine("No active button: " + argument);
                }
                else if (button.interactable)
                {
                    button.onClick.Invoke();
                }
                break;
            case "tap":
                var target = GameObject.Find(argument);
                if (target == null)
                {
                    Console.WriteLine("No active object: " + argument);
                }
                target?.SendMessage("OnMouseUp");
                break;
            case "key":
                if (Enum.TryParse<KeyCode>(argument, true, out var key))
                {
                    EngineHost.PressKey(key);
                }
                else
                {
                    Console.WriteLine("No such key: " + argument);
                }
                break;
            case "wait":
                float.TryParse(argument, out var seconds);
                for (var frame = 0; frame < Math.Round(seconds / EngineHost.FrameTime); frame++)
                {
                    EngineHost.Frame();
                }
                break;
            case "quit":
                EngineHost.Quit();
                return false;
            case "":
                break;
            default:
                Console.WriteLine("Commands: click NAME, tap NAME, key K, wait SECONDS, quit");
                break;
        }
        EngineHost.Frame();
        return true;
    }

    /// <summary>Every active text as "Name: text", the forge slider, then the active buttons.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        var buttons = new List<string>();
        foreach (var shown in EngineHost.Objects.Where(o => o.activeInHierarchy))
        {
            if (shown.GetComponent<Text>() is Text text)
            {
                screen.AppendLine(shown.name + ": " + Regex.Replace(text.text, "<[^>]*>", "").Replace("\n", " ").Trim());
            }
            if (shown.GetComponent<Slider>() is Slider slider)
            {
                screen.AppendLine($"{shown.name}: {slider.value:0.0} / {slider.maxValue}");
            }
            if (shown.GetComponent<Button>() is Button button)
            {
                buttons.Add("[" + shown.name + (button.interactable ? "]" : " (off)]"));
            }
        }
        return screen.Append("Buttons: ").AppendJoin(" ", buttons).ToString();
    }
}
