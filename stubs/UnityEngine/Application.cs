// Stand-in for the Unity engine's Debug log and Application. Not the engine: the log goes to
// standard error, and a line repeated frame after frame is shown once; this stand-in plays the
// editor's part on the desktop it runs on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsEditor, IPhonePlayer, LinuxEditor }

    public static class Debug
    {
        static HashSet<string> lastFrame = new HashSet<string>(), thisFrame = new HashSet<string>();

        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception exception) => Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception);

        static void Write(object message, LogType type)
        {
            string line = message?.ToString() ?? "Null";
            thisFrame.Add(line);
            if (lastFrame.Contains(line)) return;
            Console.Error.WriteLine(type == LogType.Log ? line : type + ": " + line);
            Application.Report(line, type);
        }

        internal static void NextFrame()
        {
            (lastFrame, thisFrame) = (thisFrame, lastFrame);
            thisFrame.Clear();
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        public static bool isEditor => true;

        public static RuntimePlatform platform =>
            OperatingSystem.IsMacOS() ? RuntimePlatform.OSXEditor : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsEditor : RuntimePlatform.LinuxEditor;

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);

        // Ends the start's loop.
        public static void Quit() => quitting?.Invoke();

        internal static void Report(string line, LogType type) => logMessageReceived?.Invoke(line, "", type);
    }
}
