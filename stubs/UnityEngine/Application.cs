// Stand-in for Unity's Debug, Application and Screen (Unity cannot be had here).
// Host API: Application.SetPersistentDataPath(path), Application.SetStreamingAssetsPath(path) (dataPath is its parent folder);
// Application.Quit() sets Application.QuitRequested, sends OnApplicationQuit and raises Application.quitting;
// Application.logMessageReceived sees every Debug message (they are also written to standard output).
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        private static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.Out.WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
            Application.RaiseLog(text, message is Exception e ? e.StackTrace ?? "" : "", type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        /// <summary>
        /// The platform is always LinuxPlayer here and isEditor is always false, whereas Unity
        /// reports the platform the game actually runs on and gives true for isEditor inside the
        /// editor.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static string persistentDataPath { get; private set; } = "";
        public static string streamingAssetsPath { get; private set; } = "";
        public static string dataPath => Path.GetDirectoryName(streamingAssetsPath) ?? "";
        public static string productName => "Farm Frenzy";
        /// <summary>
        /// Always English in this stub, while Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static bool QuitRequested { get; private set; }

        public static void SetPersistentDataPath(string path) => persistentDataPath = path;
        public static void SetStreamingAssetsPath(string path) => streamingAssetsPath = path;

        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            Lifecycle.Broadcast(Lifecycle.Msg.OnApplicationQuit);
            quitting?.Invoke();
        }

        internal static void RaiseLog(string text, string stack, LogType type) => logMessageReceived?.Invoke(text, stack, type);
    }

    public enum SystemLanguage
    {
        English = 10
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen,
        FullScreenWindow,
        Windowed
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        /// <summary>
        /// A fixed 1920 x 1080 at 60 Hz here, whereas Unity reports the display's current mode.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        public static void SetResolution(int w, int h, FullScreenMode mode)
        {
            width = w;
            height = h;
            fullScreenMode = mode;
            fullScreen = mode != FullScreenMode.Windowed;
        }
    }
}
