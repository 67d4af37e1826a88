// Stand-in for the Unity engine: Application, Debug, Time, Random, Input/KeyCode, Screen, QualitySettings, Cursor,
// SplashScreen. Time and input are driven by Host; the rest keeps what callers set.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage { English = 10, Japanese = 22 }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        /// <summary>The folder for saves: Host.PersistentDataPath if set, else $GAME_PERSISTENT_DATA_PATH,
        /// else a "Game" folder under the user's local application data. Created when asked for.</summary>
        public static string persistentDataPath
        {
            get
            {
                var p = Host.PersistentDataPath;
                if (string.IsNullOrEmpty(p)) p = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>The shipped data folder (Host.DataPath).</summary>
        public static string streamingAssetsPath => Host.DataPath;

        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;

        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        /// <summary>Marks Host.QuitRequested; the frame runs to its end, then OnApplicationQuit goes to the active
        /// behaviours (Host.RunFrame) and the host loop stops.</summary>
        public static void Quit()
        {
            if (Host.QuitRequested) return;
            Host.QuitRequested = true;
            Host.s_QuitPending = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception)
        {
            Host.Exceptions.Add(exception);
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    /// <summary>Frame time: each Host.RunFrame advances by a fixed step (Host.FrameStep) times timeScale.</summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>Unscaled time since the host started, advanced by the frames (the host's clock).</summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale
        {
            get => s_TimeScale;
            set { if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative"); s_TimeScale = value; }
        }
        static float s_TimeScale = 1f;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * s_TimeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        /// <summary>An int in [min, max): the top is excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive) return minInclusive + s_Rng.Next(maxExclusive - minInclusive);
            if (maxExclusive < minInclusive) return maxExclusive + 1 + s_Rng.Next(minInclusive - maxExclusive);
            return minInclusive;
        }

        /// <summary>A float in [min, max]: both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = s_Rng.Next(0x1000001) / (float)0x1000000;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, L = 108, M = 109, P = 112, Q = 113, R = 114, S = 115, T = 116, W = 119, X = 120, Z = 122,
        Keypad2 = 258, Keypad4 = 260, Keypad6 = 262, Keypad8 = 264,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, PageUp = 280, PageDown = 281,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, LeftCommand = 310, LeftWindows = 311, RightWindows = 312, Print = 316, SysReq = 317,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }

    /// <summary>Answers from the key state that Host sets; nothing is held by default, and the mouse stays at the origin.</summary>
    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.s_Down.Contains(key);
        public static Vector3 mousePosition => Vector3.zero;
    }

    public struct Resolution
    {
        public int width, height;
        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        static int s_Width = 1920, s_Height = 1080;
        public static int width => s_Width;
        public static int height => s_Height;
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        public static Resolution[] resolutions => new[] { currentResolution };
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int s_Level = 5;
        public static int vSyncCount { get; set; } = 1;
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = Mathf.Clamp(index, 0, names.Length - 1);
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    /// <summary>No splash screen is shown, so it is always finished.</summary>
    public static class SplashScreen
    {
        public static bool isFinished => true;
    }
}
