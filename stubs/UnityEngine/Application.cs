// Stand-in for Unity's Application, Screen, SystemInfo and small device services (engine; not rebuilt): values held,
// host-settable persistentDataPath, OpenURL/Quit logged.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
        Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
        Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class Application
    {
        static string s_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");

        /// Host-facing setter: where save files and PlayerPrefs live (created on first read).
        public static string persistentDataPath
        {
            get { try { Directory.CreateDirectory(s_persistentDataPath); } catch (IOException) { } return s_persistentDataPath; }
            set { s_persistentDataPath = value; }
        }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string productName => "Game";
        public static string identifier => "com.defaultcompany.game";
        public static string version => "1.0";
        public static bool isPlaying => true;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static event Action quitting;
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit() => Quit(0);
        /// <summary>
        /// Unity closes the player on Quit. Here it only logs and raises quitting, and the program
        /// keeps running, so code after a Quit call still executes.
        /// </summary>
        public static void Quit(int exitCode)
        {
            Debug.Log("Application.Quit");
            quitting?.Invoke();
        }
        internal static void Reset()
        {
            systemLanguage = SystemLanguage.English; targetFrameRate = -1; runInBackground = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; quitting = null;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static float dpi { get; set; } = 420f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = -2;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Rect safeArea => new Rect(0f, 0f, width, height);
        internal static void Reset()
        {
            width = 1080; height = 1920; dpi = 420f; orientation = ScreenOrientation.Portrait; fullScreen = true; sleepTimeout = -2;
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class SystemInfo
    {
        public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.OpenGLES3;
    }

    public static class Handheld
    {
        /// <summary>
        /// This does nothing in this stub, unlike Unity, which vibrates the device on a handheld.
        /// </summary>
        public static void Vibrate() { }
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// No image file is written in this stub, unlike Unity, which saves a PNG screenshot under
        /// the given name.
        /// </summary>
        public static void CaptureScreenshot(string filename) => Debug.Log("ScreenCapture.CaptureScreenshot: " + filename);
        /// <summary>
        /// superSize is ignored in this stub, unlike Unity, which multiplies the capture resolution
        /// by it.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize) => CaptureScreenshot(filename);
    }

    public static class ScalableBufferManager
    {
        public static float widthScaleFactor { get; private set; } = 1f;
        public static float heightScaleFactor { get; private set; } = 1f;
        public static void ResizeBuffers(float widthScale, float heightScale) { widthScaleFactor = widthScale; heightScaleFactor = heightScale; }
        internal static void Reset() { widthScaleFactor = heightScaleFactor = 1f; }
    }

    public struct FrameTiming
    {
        public double cpuFrameTime;
        public double gpuFrameTime;
        public float heightScale;
        public float widthScale;
        public uint syncInterval;
    }

    // Reports the last frame's real duration (ms) for both CPU and GPU.
    public static class FrameTimingManager
    {
        public static void CaptureFrameTimings() { }
        public static uint GetLatestTimings(uint numFrames, FrameTiming[] timings)
        {
            if (timings == null) return 0;
            uint n = Math.Min(numFrames, (uint)timings.Length);
            for (int i = 0; i < n; i++)
                timings[i] = new FrameTiming { cpuFrameTime = Time.unscaledDeltaTime * 1000.0, gpuFrameTime = Time.unscaledDeltaTime * 1000.0, heightScale = ScalableBufferManager.heightScaleFactor, widthScale = ScalableBufferManager.widthScaleFactor, syncInterval = 1 };
            return n;
        }
    }

    public static class AudioSettings
    {
        internal static double s_dspTime;
        public static double dspTime => s_dspTime;
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
        internal static void Reset() { pause = false; volume = 1f; }
    }
}
