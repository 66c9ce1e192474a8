// Stand-in for Unity's built-in components (engine; not rebuilt): colliders, renderers, Camera, Light, AudioSource,
// ParticleSystem, Canvas, CanvasGroup. No physics, rendering or audio: they hold their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // ---- physics (no simulation; trigger contacts come from the host) ----------------------------------------------
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// The base collider reports a zero-size box at the object's position, whereas Unity
        /// derives collider bounds from the actual shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);
        public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, Abs(transform.lossyScale)));
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds
        {
            get { var s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); return new Bounds(transform.TransformPoint(center), Vector3.one * 2f * r); }
        }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        public override Bounds bounds
        {
            get { var s = new Vector3(radius * 2f, radius * 2f, radius * 2f); s[direction] = Math.Max(height, radius * 2f); return new Bounds(transform.TransformPoint(center), Vector3.Scale(s, transform.lossyScale)); }
        }
    }
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }
    /// <summary>
    /// Rigidbody has no members here, so Unity's mass, velocity and force methods are absent and
    /// nothing moves.
    /// </summary>
    public class Rigidbody : Component
    {
    }

    // ---- rendering (no renderer: values held) -------------------------------------------------------------------------
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    // Starts with a blank material of its own (the art is missing here, not the material slot).
    public class Renderer : Component
    {
        Material[] m_materials = { new Material { name = "Default-Material" } };
        [NonSerialized] bool m_instanced;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Visibility here only reflects the enabled and active state. Unity's isVisible is true
        /// only when some camera actually renders the object.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        /// <summary>
        /// Bounds here are the transform's position with its lossy scale as size, unlike Unity,
        /// where they come from the rendered geometry.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public Material sharedMaterial
        {
            get => m_materials.Length > 0 ? m_materials[0] : null;
            set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; m_instanced = false; }
        }
        public Material[] sharedMaterials { get => (Material[])m_materials.Clone(); set { m_materials = (Material[])(value ?? Array.Empty<Material>()).Clone(); m_instanced = false; } }
        // First access copies the shared material(s) for this renderer only, as in Unity.
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; m_instanced = true; }
        }
        public Material[] materials
        {
            get { Instance(); return (Material[])m_materials.Clone(); }
            set { sharedMaterials = value; m_instanced = true; }
        }
        void Instance()
        {
            if (m_instanced) return;
            m_instanced = true;
            for (int i = 0; i < m_materials.Length; i++)
                if (m_materials[i] != null) m_materials[i] = new Material(m_materials[i]) { name = m_materials[i].name + " (Instance)" };
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[2];
        public int positionCount { get => m_positions.Length; set => Array.Resize(ref m_positions, Math.Max(0, value)); }
        [Obsolete("Use positionCount instead.")] public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position) => m_positions[index] = position;
        public Gradient colorGradient { get; set; } = new Gradient();
        public AnimationCurve widthCurve { get; set; } = AnimationCurve.Constant(0f, 1f, 1f);
        public Color startColor { get; set; } = Color.white;
        public bool loop { get; set; }
    }
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public Gradient colorGradient { get; set; } = new Gradient();
        public AnimationCurve widthCurve { get; set; } = AnimationCurve.Constant(0f, 1f, 1f);
        public Color startColor { get; set; } = Color.white;
        public void Clear() { }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour
    {
        float m_aspect = -1f;
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float aspect { get => m_aspect > 0f ? m_aspect : (float)pixelWidth / pixelHeight; set => m_aspect = value; }
        /// <summary>
        /// The viewport rect is ignored, so a camera with rect width 0.5 still reports the full
        /// screen or target width. Unity scales this by the viewport.
        /// </summary>
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public static Camera main
        {
            get
            {
                foreach (var c in Object.FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    // ---- audio (no output: values held) -------------------------------------------------------------------------------
    public class AudioSource : Behaviour
    {
        float m_volume = 1f;
        public AudioClip clip { get; set; }
        public float volume { get => m_volume; set => m_volume = Mathf.Clamp01(value); }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool ignoreListenerPause { get; set; }
        public float time { get; set; }
        [NonSerialized] bool m_playing;
        public bool isPlaying => m_playing;
        public double scheduledStartTime { get; private set; }
        /// <summary>
        /// Playback never ends on its own here: isPlaying stays true until Stop or Pause, whereas
        /// Unity clears it when a non-looping clip finishes.
        /// </summary>
        public void Play() { m_playing = true; }
        /// <summary>
        /// The delay is ignored and playback starts at once, unlike Unity, which waits that many
        /// samples.
        /// </summary>
        public void Play(ulong delay) { m_playing = true; }
        public void PlayScheduled(double time) { scheduledStartTime = time; m_playing = true; }
        public void Stop() { m_playing = false; }
        public void Pause() { m_playing = false; }
    }

    // ---- particles (no simulation: values held; modules write through) ------------------------------------------------
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public class ParticleSystem : Component
    {
        internal float m_simulationSpeed = 1f, m_duration = 5f, m_startSpeed = 5f, m_startSize = 1f, m_startLifetime = 5f, m_startDelay, m_rateOverTime = 10f, m_gravity;
        internal Color m_startColor = Color.white;
        internal bool m_loop = true, m_playOnAwake = true, m_emission = true, m_unscaled;
        [NonSerialized] bool m_playing, m_paused;

        public bool isPlaying => m_playing;
        public float time { get; set; }
        public uint randomSeed { get; set; }
        [Obsolete("Use the main module instead.")] public float startSpeed { get => m_startSpeed; set => m_startSpeed = value; }
        [Obsolete("Use the main module instead.")] public float startSize { get => m_startSize; set => m_startSize = value; }
        [Obsolete("Use the main module instead.")] public float startLifetime { get => m_startLifetime; set => m_startLifetime = value; }
        [Obsolete("Use the main module instead.")] public Color startColor { get => m_startColor; set => m_startColor = value; }
        [Obsolete("Use the main module instead.")] public float playbackSpeed { get => m_simulationSpeed; set => m_simulationSpeed = value; }
        [Obsolete("Use the main module instead.")] public bool loop { get => m_loop; set => m_loop = value; }
        [Obsolete("Use the main module instead.")] public float emissionRate { get => m_rateOverTime; set => m_rateOverTime = value; }
        public MainModule main => new MainModule(this);

        public void Play() => Play(true);
        public void Play(bool withChildren) { m_playing = true; m_paused = false; if (withChildren) ForChildren(p => p.Play(false)); }
        public void Stop() => Stop(true);
        /// <summary>
        /// stopBehavior is ignored, so StopEmittingAndClear acts the same as StopEmitting here.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) { m_playing = false; m_paused = false; if (withChildren) ForChildren(p => p.Stop(false)); }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { if (m_playing) { m_playing = false; m_paused = true; } if (withChildren) ForChildren(p => p.Pause(false)); }
        public void Clear() => Clear(true);
        /// <summary>
        /// Only the recursion into children happens, since this stub holds no particles to remove
        /// as Unity's Clear does.
        /// </summary>
        public void Clear(bool withChildren) { if (withChildren) ForChildren(p => p.Clear(false)); }
        public void Simulate(float t) => Simulate(t, true, true, true);
        public void Simulate(float t, bool withChildren, bool restart = true, bool fixedTimeStep = true)
        {
            time = restart ? t : time + t; m_playing = false; m_paused = true;
            if (withChildren) ForChildren(p => p.Simulate(t, false, restart, fixedTimeStep));
        }
        /// <summary>
        /// Emit does nothing here, whereas Unity spawns count particles at once.
        /// </summary>
        public void Emit(int count) { }
        void ForChildren(Action<ParticleSystem> a)
        {
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (!ReferenceEquals(p, this)) a(p);
        }

        public struct MainModule
        {
            readonly ParticleSystem m_ps;
            internal MainModule(ParticleSystem ps) { m_ps = ps; }
            public float simulationSpeed { get => m_ps.m_simulationSpeed; set => m_ps.m_simulationSpeed = value; }
            public float duration { get => m_ps.m_duration; set => m_ps.m_duration = value; }
            public bool loop { get => m_ps.m_loop; set => m_ps.m_loop = value; }
            /// <summary>
            /// Setting keeps only the constant, unlike Unity's curve modes. A MinMaxCurve set with
            /// constant 0, constantMin 1 and constantMax 3 reads back with all three equal to 0.
            /// </summary>
            public MinMaxCurve startSpeed { get => m_ps.m_startSpeed; set => m_ps.m_startSpeed = value.constant; }
            public MinMaxCurve startSize { get => m_ps.m_startSize; set => m_ps.m_startSize = value.constant; }
            public MinMaxCurve startLifetime { get => m_ps.m_startLifetime; set => m_ps.m_startLifetime = value.constant; }
            public MinMaxGradient startColor { get => m_ps.m_startColor; set => m_ps.m_startColor = value.color; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem m_ps;
            internal EmissionModule(ParticleSystem ps) { m_ps = ps; }
            public bool enabled { get => m_ps.m_emission; set => m_ps.m_emission = value; }
        }
        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; constantMin = constantMax = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
    public class ParticleSystemRenderer : Renderer { }

    // ---- UI canvas (no layout or drawing) -----------------------------------------------------------------------------
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public static void ForceUpdateCanvases() { }
    }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
    public class CanvasRenderer : Component
    {
        public Color color { get; set; } = Color.white;
        public Color GetColor() => color;
        public void SetColor(Color c) => color = c;
    }
}
