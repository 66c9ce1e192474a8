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
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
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
        public bool convex { get; set; }
    }
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public bool detectCollisions { get; set; } = true;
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
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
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
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[2];
        public int positionCount { get => m_positions.Length; set => Array.Resize(ref m_positions, Math.Max(0, value)); }
        [Obsolete("Use positionCount instead.")] public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position) => m_positions[index] = position;
        public Vector3 GetPosition(int index) => m_positions[index];
        public void SetPositions(Vector3[] positions) { positionCount = positions.Length; Array.Copy(positions, m_positions, positions.Length); }
        public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, m_positions.Length); Array.Copy(m_positions, positions, n); return n; }
        public Gradient colorGradient { get; set; } = new Gradient();
        public AnimationCurve widthCurve { get; set; } = AnimationCurve.Constant(0f, 1f, 1f);
        public float widthMultiplier { get; set; } = 1f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
    }
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public Gradient colorGradient { get; set; } = new Gradient();
        public AnimationCurve widthCurve { get; set; } = AnimationCurve.Constant(0f, 1f, 1f);
        public float widthMultiplier { get; set; } = 1f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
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
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        public float aspect { get => m_aspect > 0f ? m_aspect : (float)pixelWidth / pixelHeight; set => m_aspect = value; }
        public void ResetAspect() => m_aspect = -1f;
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public void Render() { }
        public static Camera main
        {
            get
            {
                foreach (var c in Object.FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public static Camera[] allCameras => Array.FindAll(Object.FindObjectsOfType<Camera>(), c => c.enabled);
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
    }

    // ---- audio (no output: values held) -------------------------------------------------------------------------------
    public class AudioSource : Behaviour
    {
        float m_volume = 1f;
        public AudioClip clip { get; set; }
        public float volume { get => m_volume; set => m_volume = Mathf.Clamp01(value); }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool ignoreListenerPause { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float time { get; set; }
        public int timeSamples { get; set; }
        [NonSerialized] bool m_playing;
        public bool isPlaying => m_playing;
        public double scheduledStartTime { get; private set; }
        public double scheduledEndTime { get; private set; }
        public void Play() { m_playing = true; }
        public void Play(ulong delay) { m_playing = true; }
        public void PlayDelayed(float delay) { m_playing = true; }
        public void PlayScheduled(double time) { scheduledStartTime = time; m_playing = true; }
        public void SetScheduledStartTime(double time) => scheduledStartTime = time;
        public void SetScheduledEndTime(double time) => scheduledEndTime = time;
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_playing = false; }
        public void Pause() { m_playing = false; }
        public void UnPause() { m_playing = true; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }

    // ---- particles (no simulation: values held; modules write through) ------------------------------------------------
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public class ParticleSystem : Component
    {
        internal float m_simulationSpeed = 1f, m_duration = 5f, m_startSpeed = 5f, m_startSize = 1f, m_startLifetime = 5f, m_startDelay, m_rateOverTime = 10f, m_gravity;
        internal Color m_startColor = Color.white;
        internal bool m_loop = true, m_playOnAwake = true, m_emission = true, m_unscaled;
        internal int m_maxParticles = 1000;
        internal ParticleSystemSimulationSpace m_space;
        [NonSerialized] bool m_playing, m_paused;

        public bool isPlaying => m_playing;
        public bool isPaused => m_paused;
        public bool isStopped => !m_playing && !m_paused;
        public bool isEmitting => m_playing;
        public int particleCount => 0;
        public float time { get; set; }
        public uint randomSeed { get; set; }
        public bool useAutoRandomSeed { get; set; } = true;
        [Obsolete("Use the main module instead.")] public float startSpeed { get => m_startSpeed; set => m_startSpeed = value; }
        [Obsolete("Use the main module instead.")] public float startSize { get => m_startSize; set => m_startSize = value; }
        [Obsolete("Use the main module instead.")] public float startLifetime { get => m_startLifetime; set => m_startLifetime = value; }
        [Obsolete("Use the main module instead.")] public Color startColor { get => m_startColor; set => m_startColor = value; }
        [Obsolete("Use the main module instead.")] public float playbackSpeed { get => m_simulationSpeed; set => m_simulationSpeed = value; }
        [Obsolete("Use the main module instead.")] public bool loop { get => m_loop; set => m_loop = value; }
        [Obsolete("Use the main module instead.")] public float emissionRate { get => m_rateOverTime; set => m_rateOverTime = value; }
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public void Play() => Play(true);
        public void Play(bool withChildren) { m_playing = true; m_paused = false; if (withChildren) ForChildren(p => p.Play(false)); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) { m_playing = false; m_paused = false; if (withChildren) ForChildren(p => p.Stop(false)); }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { if (m_playing) { m_playing = false; m_paused = true; } if (withChildren) ForChildren(p => p.Pause(false)); }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { if (withChildren) ForChildren(p => p.Clear(false)); }
        public void Simulate(float t) => Simulate(t, true, true, true);
        public void Simulate(float t, bool withChildren, bool restart = true, bool fixedTimeStep = true)
        {
            time = restart ? t : time + t; m_playing = false; m_paused = true;
            if (withChildren) ForChildren(p => p.Simulate(t, false, restart, fixedTimeStep));
        }
        public void Emit(int count) { }
        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren) => m_playing;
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
            public bool playOnAwake { get => m_ps.m_playOnAwake; set => m_ps.m_playOnAwake = value; }
            public bool useUnscaledTime { get => m_ps.m_unscaled; set => m_ps.m_unscaled = value; }
            public int maxParticles { get => m_ps.m_maxParticles; set => m_ps.m_maxParticles = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => m_ps.m_space; set => m_ps.m_space = value; }
            public MinMaxCurve startSpeed { get => m_ps.m_startSpeed; set => m_ps.m_startSpeed = value.constant; }
            public float startSpeedMultiplier { get => m_ps.m_startSpeed; set => m_ps.m_startSpeed = value; }
            public MinMaxCurve startSize { get => m_ps.m_startSize; set => m_ps.m_startSize = value.constant; }
            public MinMaxCurve startLifetime { get => m_ps.m_startLifetime; set => m_ps.m_startLifetime = value.constant; }
            public MinMaxCurve startDelay { get => m_ps.m_startDelay; set => m_ps.m_startDelay = value.constant; }
            public MinMaxCurve gravityModifier { get => m_ps.m_gravity; set => m_ps.m_gravity = value.constant; }
            public MinMaxGradient startColor { get => m_ps.m_startColor; set => m_ps.m_startColor = value.color; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem m_ps;
            internal EmissionModule(ParticleSystem ps) { m_ps = ps; }
            public bool enabled { get => m_ps.m_emission; set => m_ps.m_emission = value; }
            public MinMaxCurve rateOverTime { get => m_ps.m_rateOverTime; set => m_ps.m_rateOverTime = value.constant; }
            public float rateOverTimeMultiplier { get => m_ps.m_rateOverTime; set => m_ps.m_rateOverTime = value; }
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
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public bool pixelPerfect { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float planeDistance { get; set; } = 100f;
        public string sortingLayerName { get; set; } = "Default";
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas { get { Canvas r = this; for (var t = transform.parent; t != null; t = t.parent) { var c = t.GetComponent<Canvas>(); if (c != null) r = c; } return r; } }
        public static void ForceUpdateCanvases() { }
    }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
    public class CanvasRenderer : Component
    {
        public Color color { get; set; } = Color.white;
        public float GetAlpha() => color.a;
        public void SetAlpha(float a) { var c = color; c.a = a; color = c; }
        public Color GetColor() => color;
        public void SetColor(Color c) => color = c;
        public bool cull { get; set; }
    }
}
