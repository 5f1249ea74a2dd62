// Stand-in for the Unity engine (UnityEngine): Debug, Application, log types, attributes and small enums.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, OSXPlayer, LinuxPlayer, Android, IPhonePlayer }

    /// <summary>Logs print to the console (Log to stdout, the rest to stderr) and reach Application.logMessageReceived.</summary>
    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message, "");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write(LogType.Warning, message, "");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write(LogType.Error, message, "");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) =>
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        public static void LogException(Exception exception, Object context) => LogException(exception);

        /// <summary>Scene-view gizmo in Unity; nothing to draw here.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log) Console.Out.WriteLine(text);
            else Console.Error.WriteLine(type + ": " + text + (type == LogType.Exception ? "\n" + stackTrace : ""));
            Application.Raise(text, stackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>URLs passed to OpenURL, in order (nothing is opened); cleared by Engine.Reset.</summary>
        public static readonly List<string> openedURLs = new List<string>();

        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always true in this stub. In Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// This value is fixed in this stub, and so is the system language on the next line. Unity
        /// reports the platform and language the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;

        public static void OpenURL(string url) => openedURLs.Add(url);
        public static void Quit() => Engine.Quit();

        internal static void Raise(string condition, string stackTrace, LogType type) =>
            logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}
