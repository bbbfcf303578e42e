// Stand-in for the Unity engine's player loop and its static services (Time, Input, Debug, Random,
// Application). EngineHost is not Unity's: it is what the console host and the tests use to load a
// scene, run frames, press keys and quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 32f;
        static readonly List<(IEnumerator routine, double resumeAt)> waiting = new List<(IEnumerator, double)>();
        static double time;

        public static List<GameObject> Objects { get; } = new List<GameObject>();

        /// <summary>Application.persistentDataPath: the save and PlayerPrefs live here.</summary>
        public static string DataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Forge");

        /// <summary>Drops the old scene and every static state, before a new scene is built.</summary>
        public static void NewScene()
        {
            Objects.Clear();
            Object.ResetInstanceIDs();
            waiting.Clear();
            time = 0;
            Input.keysDown.Clear();
            Random.InitState(Environment.TickCount);
            PlayerPrefs.Reload();
        }

        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);

        /// <summary>One frame: every pending Start, then every Update, then the coroutines that are due.</summary>
        public static void Frame()
        {
            time += FrameTime;
            List<MonoBehaviour> pending;
            while ((pending = ActiveBehaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (var behaviour in pending)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (var behaviour in ActiveBehaviours().Where(b => b.started))
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            var due = waiting.Where(w => w.resumeAt <= time).ToList();
            waiting.RemoveAll(due.Contains);
            foreach (var (routine, _) in due)
            {
                Resume(routine);
            }
            Input.keysDown.Clear();
        }

        /// <summary>The application quits: every active script hears OnApplicationQuit.</summary>
        public static void Quit()
        {
            foreach (var behaviour in ActiveBehaviours())
            {
                Send(behaviour, "OnApplicationQuit");
            }
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                waiting.Add((routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
            }
        }

        static List<MonoBehaviour> ActiveBehaviours() =>
            Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Behaviours).ToList();

        /// <summary>Calls a script's message method (Start, Update, OnMouseUp...) by its name, as Unity does.</summary>
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public static class Time
    {
        public static float deltaTime => EngineHost.FrameTime;
    }

    public enum KeyCode
    {
        R,
        U,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Debug
    {
        /// <summary>The console host runs a development build; a test may set it false to play a release build.</summary>
        public static bool isDebugBuild { get; set; } = true;

        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>A float from 0 to 1, both included.</summary>
        public static float value => generator.Next(16777217) / 16777216f;

        /// <summary>An int from min, included, to max, excluded.</summary>
        public static int Range(int min, int max) => min < max ? generator.Next(min, max) : min;
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.DataPath);
                return EngineHost.DataPath;
            }
        }
    }
}
