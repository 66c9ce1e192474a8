// Stand-in for Unity's player loop (engine; not rebuilt): the host-facing entry points that drive the engine.
using System;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// Builds the named scene's objects when a scene load activates (after the old scene's objects are destroyed).
        public static Action<string> SceneBuilder;

        /// One frame: pending scene activation, Start, Update, coroutines, Invoke timers, LateUpdate,
        /// end-of-frame waits, destroys. deltaTime is real (unscaled) seconds.
        public static void RunFrame(float deltaTime) => Engine.RunFrame(deltaTime);

        /// Destroys every object at once and clears all engine state, for a fresh boot in the same process.
        /// Keeps SceneBuilder, Application.persistentDataPath and Resources.RootPath.
        public static void Reset()
        {
            Engine.Reset();
            SceneManagement.SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            AudioListener.Reset();
            AudioSettings.s_dspTime = 0;
            ScalableBufferManager.Reset();
            AssetBundle.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            RemoteSettings.Clear();
            Debug.Reset();
            EventSystems.EventSystem.current = null;
        }
    }
}
