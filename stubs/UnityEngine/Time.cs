// Stand-in for Unity's Time (engine; not rebuilt): frame times advanced by EngineLoop.RunFrame; scaled and unscaled clocks.
using System;

namespace UnityEngine
{
    public static class Time
    {
        static double s_time, s_unscaledTime, s_realtime, s_levelLoadTime;
        static float s_deltaTime = 0.02f, s_unscaledDeltaTime = 0.02f, s_smoothDeltaTime = 0.02f, s_timeScale = 1f;

        public static float deltaTime => s_deltaTime;
        public static float unscaledDeltaTime => s_unscaledDeltaTime;
        public static float smoothDeltaTime => s_smoothDeltaTime;
        public static float time => (float)s_time;
        public static double timeAsDouble => s_time;
        public static float realtimeSinceStartup => (float)s_realtime;
        public static double realtimeSinceStartupAsDouble => s_realtime;
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get => s_timeScale;
            set { if (value < 0f) Debug.LogError("Time.timeScale cannot be negative"); else s_timeScale = value; }
        }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float captureDeltaTime { get; set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            // dt is used as given, not capped by maximumDeltaTime or replaced by captureDeltaTime
            // as in Unity, and it also advances realtimeSinceStartup in place of the wall clock.
            s_unscaledDeltaTime = dt;
            s_deltaTime = dt * s_timeScale;
            s_smoothDeltaTime += (s_deltaTime - s_smoothDeltaTime) * 0.2f;
            s_time += s_deltaTime;
            s_unscaledTime += dt;
            s_realtime += dt;
        }
        internal static void LevelLoaded() => s_levelLoadTime = s_time;
        internal static void Reset()
        {
            s_time = s_unscaledTime = s_realtime = s_levelLoadTime = 0;
            s_deltaTime = s_unscaledDeltaTime = s_smoothDeltaTime = 0.02f;
            s_timeScale = 1f; fixedDeltaTime = 0.02f; maximumDeltaTime = 1f / 3f; captureDeltaTime = 0f;
            frameCount = 0;
        }
    }
}
