// Stand-in for Unity's asset types (engine; not rebuilt): ScriptableObject, TextAsset, textures, Sprite, Material,
// Shader, AudioClip, Mesh, Font, AssetBundle. No rendering or audio: they hold values; the host creates blank ones.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = CreateUninitialized(type);
            if (so != null) Wake(so);
            return so;
        }
        public static ScriptableObject CreateInstance(string className)
        {
            var t = Resources.FindType(className, typeof(ScriptableObject));
            return t != null ? CreateInstance(t) : null;
        }
        // Construction without messages (assets are filled before their Awake/OnEnable, as in Unity).
        internal static ScriptableObject CreateUninitialized(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.scriptables.Add(so);
            return so;
        }
        internal static void Wake(ScriptableObject so)
        {
            var m = Engine.MessagesOf(so.GetType());
            Engine.Call(so, m.Awake);
            Engine.Call(so, m.OnEnable);
        }
    }

    public class TextAsset : Object
    {
        string m_text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_text = text ?? ""; }
        public string text => m_text;
        public override string ToString() => m_text;
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, DefaultHDR = 9 }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 4;
        public virtual int height { get; set; } = 4;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { format = textureFormat; }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
        public bool Resize(int w, int h) { width = w; height = h; return true; }
    }

    public class Cubemap : Texture
    {
        public Cubemap() { }
        public Cubemap(int width, TextureFormat format, bool mipChain) { this.width = height = width; }
    }

    public class RenderTexture : Texture
    {
        [NonSerialized] bool m_created;
        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public static RenderTexture active { get; set; }
        public bool Create() { m_created = true; return true; }
        public void Release() { m_created = false; }
    }

    public class Sprite : Object
    {
        public Sprite() { }
        public Texture2D texture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 4, 4);
        public Vector2 pivot { get; set; } = new Vector2(2, 2);
        public float pixelsPerUnit { get; set; } = 100f;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    public class Shader : Object
    {
        public Shader() { }
        /// <summary>
        /// Any name gives a new shader carrying that name, so a lookup never fails here. Unity's
        /// Shader.Find returns null when no shader of that name is available.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        /// <summary>
        /// Global keywords are dropped in this stub, unlike Unity, which turns them on or off for
        /// every shader.
        /// </summary>
        public static void EnableKeyword(string keyword) { }
        public static void DisableKeyword(string keyword) { }
        public bool isSupported => true;
        public int renderQueue => 2000;
    }

    public class ShaderVariantCollection : Object
    {
        public ShaderVariantCollection() { }
        public bool isWarmedUp { get; private set; }
        public void WarmUp() { isWarmedUp = true; }
        /// <summary>
        /// Clear does nothing in this stub and leaves isWarmedUp unchanged, unlike Unity, where it
        /// empties the collection.
        /// </summary>
        public void Clear() { }
    }

    // Properties are kept by name; an unset colour reads white, an unset number 0.
    public class Material : Object
    {
        Dictionary<string, object> m_props = new Dictionary<string, object>();
        HashSet<string> m_keywords = new HashSet<string>();
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader; renderQueue = source.renderQueue; m_name = source.m_name;
            CopyPropertiesFromMaterial(source);
        }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        T Get<T>(string n, T def) => m_props.TryGetValue(n, out var v) && v is T t ? t : def;
        public void SetColor(string name, Color value) => m_props[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetFloat(string name, float value) => m_props[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetInt(string name, int value) => SetFloat(name, value);
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetTexture(string name, Texture value) => m_props[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void EnableKeyword(string keyword) => m_keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_keywords.Remove(keyword);
        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_props = new Dictionary<string, object>(mat.m_props);
            m_keywords = new HashSet<string>(mat.m_keywords);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public int samples { get; private set; } = 44100;
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 2;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class Mesh : Object
    {
        public Mesh() { }
        public Vector3[] vertices { get; set; } = Array.Empty<Vector3>();
        public int[] triangles { get; set; } = Array.Empty<int>();
        public Vector2[] uv { get; set; } = Array.Empty<Vector2>();
        public Color[] colors { get; set; } = Array.Empty<Color>();
        public Bounds bounds { get; set; }
        public void Clear() { vertices = Array.Empty<Vector3>(); triangles = Array.Empty<int>(); uv = Array.Empty<Vector2>(); colors = Array.Empty<Color>(); }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get; set; } = 14;
    }

    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();
        AssetBundle() { }
        // No bundle format is read here: a missing file gives null (as in Unity), an existing one an empty bundle.
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            var b = new AssetBundle { name = Path.GetFileName(path) };
            s_loaded.Add(b);
            return b;
        }
        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => s_loaded.ToArray();
        /// <summary>
        /// Every load returns null and LoadAllAssets returns an empty array, even for a name stored
        /// in the bundle file. Unity returns the stored asset instead.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object => null;
        public Object LoadAsset(string name) => null;
        public Object LoadAsset(string name, Type type) => null;
        public T[] LoadAllAssets<T>() where T : Object => Array.Empty<T>();
        public bool Contains(string name) => false;
        /// <summary>
        /// The flag is ignored here: the bundle is only removed from the loaded list. In Unity,
        /// passing true also destroys the assets loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => s_loaded.Remove(this);
        internal static void Reset() => s_loaded.Clear();
    }
}

namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
}
