// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application, Input and KeyCode; plain, only what the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.DeltaTime;
    }

    /// <summary>Log lines go to the console (standard error, unless Quiet) and to Logs; warnings and errors carry a prefix.</summary>
    public static class Debug
    {
        public static readonly List<string> Logs = new List<string>();

        public static bool Quiet;

        public static void Log(object message)
        {
            Logs.Add("" + message);
            if (!Quiet)
            {
                Console.Error.WriteLine(message);
            }
        }

        public static void LogWarning(object message)
        {
            Log("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Log("Error: " + message);
        }
    }

    /// <summary>Quit and OpenURL are recorded for the host to show.</summary>
    public static class Application
    {
        public static readonly List<string> OpenedURLs = new List<string>();

        public static bool QuitRequested { get; private set; }

        public static void Quit()
        {
            QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
        }

        internal static void Clear()
        {
            QuitRequested = false;
            OpenedURLs.Clear();
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    /// <summary>A key the host presses is down for the one frame (Engine.Step) that follows.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
        }

        internal static void Clear()
        {
            pressed.Clear();
            down.Clear();
        }
    }
}
