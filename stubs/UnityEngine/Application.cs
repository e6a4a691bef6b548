// Stand-in for UnityEngine.Application, Debug and UnityEngine.SceneManagement.SceneManager: what the game
// calls. Quit and LoadScene are recorded on EngineHost; Debug writes to the console and raises
// Application.logMessageReceived.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        WindowsPlayer,
        WebGLPlayer
    }

    public enum LogType
    {
        Error,
        Log
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get { return EngineHost.Platform; } }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>
        /// Only sets a flag on EngineHost, while Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }

        internal static void RaiseLog(string message, LogType type)
        {
            logMessageReceived?.Invoke(message, Environment.StackTrace, type);
        }
    }

    public static class Debug
    {
        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message)
        {
            Console.WriteLine(message);
            Application.RaiseLog(message?.ToString(), LogType.Log);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
            Application.RaiseLog(message?.ToString(), LogType.Error);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only records the scene name on EngineHost, while Unity loads the named scene.
        /// </summary>
        public static void LoadScene(string sceneName) { EngineHost.LoadedScene = sceneName; }
    }
}
