// Stand-in for Unity's SceneManager and Scene (engine; not rebuilt): loading by name. The async operation rises to 0.9
// and waits for allowSceneActivation; activation destroys every object not kept by DontDestroyOnLoad, lets the host's
// EngineLoop.SceneBuilder build the scene, then raises sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_handle;
        internal string m_name;
        internal Scene(int handle, string name) { m_handle = handle; m_name = name; }
        public int handle => m_handle;
        public string name => m_name ?? "";
        public string path => m_handle > 0 ? "Assets/Scenes/" + m_name + ".unity" : "";
        public static bool operator ==(Scene a, Scene b) => a.m_handle == b.m_handle;
        public static bool operator !=(Scene a, Scene b) => a.m_handle != b.m_handle;
        public bool Equals(Scene o) => m_handle == o.m_handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => m_handle;
    }

    public static class SceneManager
    {
        sealed class Load { public string name; public LoadSceneMode mode; public AsyncOperation op; }
        static readonly List<Load> s_loads = new List<Load>();
        static int s_nextHandle = 2;
        internal static Scene s_active = new Scene(2, "");
        internal static readonly Scene s_dontDestroyScene = new Scene(1, "DontDestroyOnLoad");

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => s_active;

        // Loads at the start of the next frame, as in Unity.
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            var op = Queue(sceneName, mode);
            op.m_progress = 0.9f;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode);
        static AsyncOperation Queue(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_loads.Add(new Load { name = name, mode = mode, op = op });
            return op;
        }

        // Called at the start of each frame.
        internal static void Tick()
        {
            if (s_loads.Count == 0) return;
            var load = s_loads[0];
            // Progress rises by 0.3 a frame up to 0.9 whatever the scene, and any name is
            // accepted, while Unity's progress follows the real load and rejects scenes missing
            // from the build.
            if (load.op.m_progress < 0.9f) { load.op.m_progress = Math.Min(0.9f, load.op.m_progress + 0.3f); return; }
            if (!load.op.allowSceneActivation) return;
            s_loads.RemoveAt(0);
            Activate(load);
        }
        static void Activate(Load load)
        {
            var scene = new Scene(++s_nextHandle, load.name);
            if (load.mode == LoadSceneMode.Single)
            {
                var old = s_active;
                Engine.DestroyEverything(go => go.m_dontDestroy);
                Raise(sceneUnloaded, old);
                s_active = scene;
                Time.LevelLoaded();
                var changed = activeSceneChanged;
                if (changed != null)
                    foreach (Action<Scene, Scene> d in changed.GetInvocationList())
                        try { d(old, scene); } catch (Exception e) { Engine.LogException(e); }
            }
            try { EngineLoop.SceneBuilder?.Invoke(load.name); }
            catch (Exception e) { Engine.LogException(e); }
            load.op.m_progress = 1f;
            // An additive load passes the still active scene to sceneLoaded in this stub, unlike
            // Unity, which passes the newly loaded scene.
            var loaded = sceneLoaded;
            if (loaded != null)
                foreach (Action<Scene, LoadSceneMode> d in loaded.GetInvocationList())
                    try { d(load.mode == LoadSceneMode.Single ? scene : s_active, load.mode); } catch (Exception e) { Engine.LogException(e); }
            load.op.Finish();
        }
        static void Raise(Action<Scene> ev, Scene s)
        {
            if (ev == null) return;
            foreach (Action<Scene> d in ev.GetInvocationList())
                try { d(s); } catch (Exception e) { Engine.LogException(e); }
        }
        internal static void Reset()
        {
            s_loads.Clear();
            s_active = new Scene(++s_nextHandle, "");
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }
    }
}
