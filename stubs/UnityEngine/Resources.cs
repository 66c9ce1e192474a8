// Stand-in for Unity's Resources (engine; not rebuilt): objects the host registers in memory, <root>/<path>.txt as
// TextAssets, <root>/<path>.json as ScriptableObject assets filled by JsonUtility (scheme: /tmp/lead/ASSETS.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset => m_asset;
    }

    public static class Resources
    {
        static string s_root;
        static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly Dictionary<Object, string> s_paths = new Dictionary<Object, string>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<(string, Type), Type> s_types = new Dictionary<(string, Type), Type>();

        /// Host-facing: the folder holding the data (default: Resources beside the program).
        public static string RootPath
        {
            get => s_root ?? Path.Combine(AppContext.BaseDirectory, "Resources");
            set { s_root = value; s_cache.Clear(); }
        }
        /// Host-facing: an in-memory object (e.g. a placeholder prefab) served for that path before any file.
        /// A GameObject registered here becomes a prefab asset: it leaves the scene (not found, not updated, not
        /// destroyed by scene loads) and its components never wake; Instantiate gives ordinary live clones.
        /// Build it inactive (so nothing wakes), Register it, then SetActive(true) so its clones start active.
        public static void Register(string path, Object obj)
        {
            path = Normalize(path);
            if (obj is GameObject go && !go.m_asset)
            {
                go = go.transform.root.gameObject;
                if (go.activeInHierarchy) Engine.Deactivate(go);
                go.m_asset = true;
                Engine.objects.RemoveAll(o => o.transform.root.gameObject == go);
            }
            s_registered[path] = obj;
            if (obj is object) s_paths[obj] = path;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            path = Normalize(path);
            if (s_registered.TryGetValue(path, out var reg)) return Fit(reg, type);
            // Files are read from RootPath on disk at the first load of each path in this stub,
            // unlike Unity, which loads from Resources folders packed into the build.
            string file = Path.Combine(RootPath, path);
            if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
                return Cached(path + "#txt", () => new TextAsset(File.ReadAllText(file + ".txt")) { name = Path.GetFileName(path) });
            if (!File.Exists(file + ".json")) return null;
            if (type == typeof(TextAsset))
                return Cached(path + "#json", () => new TextAsset(File.ReadAllText(file + ".json")) { name = Path.GetFileName(path) });
            // A .json file asked for as Object or as a ScriptableObject type becomes a
            // ScriptableObject filled by JsonUtility here, while in Unity a .json file under
            // Resources imports as a TextAsset.
            Type soType = typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(ScriptableObject)
                ? type : FindType(path.Split('/')[0], typeof(ScriptableObject));
            if (soType == null) { Debug.LogWarning("Resources.Load: no ScriptableObject class for '" + path + "'"); return null; }
            var asset = Cached(path, () =>
            {
                var so = ScriptableObject.CreateUninitialized(soType);
                so.name = Path.GetFileName(path);
                s_cache[path] = so; s_paths[so] = path; // before filling: assets may refer to themselves
                try { JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), so); }
                catch (Exception e) { Debug.LogError("Resources.Load: bad JSON in " + file + ".json: " + e.Message); }
                ScriptableObject.Wake(so);
                return so;
            });
            return Fit(asset, type);
        }
        static Object Cached(string key, Func<Object> make)
        {
            if (s_cache.TryGetValue(key, out var o) && o != null) return o;
            o = make();
            s_cache[key] = o;
            if (!s_paths.ContainsKey(o)) s_paths[o] = key.Split('#')[0];
            return o;
        }
        static Object Fit(Object o, Type type)
        {
            if (o == null) return null;
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var all = LoadAll(path, typeof(T));
            var r = new T[all.Length];
            for (int i = 0; i < r.Length; i++) r[i] = (T)all[i];
            return r;
        }
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            var names = new SortedDictionary<string, string>(StringComparer.Ordinal); // file name -> resource path
            string prefix = path.Length == 0 ? "" : path + "/";
            foreach (var key in s_registered.Keys)
                if (key.StartsWith(prefix, StringComparison.Ordinal) && key.IndexOf('/', prefix.Length) < 0) names[key.Substring(prefix.Length)] = key;
            string dir = Path.Combine(RootPath, path);
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir))
                {
                    string ext = Path.GetExtension(f);
                    if (ext != ".json" && ext != ".txt") continue;
                    string n = Path.GetFileNameWithoutExtension(f);
                    if (!names.ContainsKey(n)) names[n] = prefix + n;
                }
            var result = new List<Object>();
            foreach (var p in names.Values)
            {
                var o = Load(p, systemTypeInstance);
                if (o != null) result.Add(o);
            }
            return result.ToArray();
        }
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The load runs at once and the request is finished before it is returned, unlike
            // Unity, where a ResourceRequest completes over later frames.
            var r = new ResourceRequest { m_asset = Load(path, type) };
            r.Finish();
            return r;
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindObjectsOfType<T>(true);
        public static Object[] FindObjectsOfTypeAll(Type type) => Object.FindObjectsOfType(type, true);

        static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim().Trim('/');
        internal static string PathOf(Object o) => o is object && s_paths.TryGetValue(o, out var p) ? p : null;
        internal static Type FindType(string simpleName, Type baseType)
        {
            if (s_types.TryGetValue((simpleName, baseType), out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var c in types)
                    if (c != null && c.Name == simpleName && baseType.IsAssignableFrom(c) && !c.IsAbstract) { t = c; break; }
                if (t != null) break;
            }
            if (t != null) s_types[(simpleName, baseType)] = t;
            return t;
        }
        internal static void Reset()
        {
            foreach (var o in s_registered.Values) if (o is GameObject go) Engine.DestroyNow(go);
            s_registered.Clear(); s_cache.Clear(); s_paths.Clear();
        }
    }
}
