// Stand-in for Unity's GameObject (engine; not rebuilt): components, active state with Awake/OnEnable/OnDisable, tags, layers.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal RectTransform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_dontDestroy;
        internal bool m_asset;      // a registered prefab: outside the scene, never awake; its clones are ordinary objects
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool register)
        {
            m_name = name ?? "";
            // Every object here gets a RectTransform, so GetComponent<RectTransform>() finds one
            // on any object; in Unity a plain GameObject has only a Transform and that lookup
            // gives null.
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.objects.Add(this);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is stored here, while Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value ?? "Untagged"; }
        /// <summary>
        /// Any int is stored here, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Every object not under a DontDestroyOnLoad root reports the active scene here, while in
        /// Unity an object belongs to the scene it was loaded or created in, even when other scenes
        /// are loaded.
        /// </summary>
        public Scene scene => m_destroyed ? default : (transform.root.gameObject.m_dontDestroy ? SceneManager.s_dontDestroyScene : SceneManager.GetActiveScene());
        public bool activeSelf => m_activeSelf && !m_destroyed;
        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed) return false;
                Transform t = m_transform;
                for (; ; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf) return false;
                    if (t.m_parent == null) return !t.m_gameObject.m_asset;
                }
            }
        }
        public bool CompareTag(string tag) => m_tag == tag;

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (was && !now) Engine.Deactivate(this);
            else if (!was && now) Engine.Activate(this);
        }

        // ---- components --------------------------------------------------------------------------------------
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (m_destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(componentType)) return m_transform;
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add '" + componentType.Name + "'");
                return null;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Engine.Attach(this, c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.WakeAndEnable(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { var l = new List<T>(); CollectOwn(typeof(T), l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); CollectOwn(typeof(T), results); }
        public Component[] GetComponents(Type type) { var l = new List<Component>(); CollectOwn(type, l); return l.ToArray(); }
        void CollectOwn<T>(Type type, List<T> into)
        {
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) into.Add((T)(object)c);
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            var c = GetComponent(type);
            if (c != null) return c;
            foreach (var child in m_transform.m_children)
            {
                if (!includeInactive && !child.m_gameObject.m_activeSelf) continue;
                var r = child.m_gameObject.GetComponentInChildren(type, includeInactive);
                if (r != null) return r;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            CollectChildren(typeof(T), includeInactive, l);
            return l.ToArray();
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); CollectChildren(typeof(T), includeInactive, results); }
        void CollectChildren<T>(Type type, bool includeInactive, List<T> into)
        {
            if (!includeInactive && !activeInHierarchy) return;
            CollectOwn(type, into);
            foreach (var child in m_transform.m_children)
                if (includeInactive || child.m_gameObject.m_activeSelf) child.m_gameObject.CollectChildren(type, includeInactive, into);
        }
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!includeInactive && !t.m_gameObject.activeInHierarchy) continue;
                var c = t.m_gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (Transform t = m_transform; t != null; t = t.m_parent)
                if (includeInactive || t.m_gameObject.activeInHierarchy) t.m_gameObject.CollectOwn(typeof(T), l);
            return l.ToArray();
        }

        // ---- messages ----------------------------------------------------------------------------------------
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        // Like Unity: inactive objects get no messages; disabled components do.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool found = false;
            foreach (var c in m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) found |= Engine.CallByName(mb, methodName, value, true);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        /// <summary>
        /// The options argument is ignored here, and every level is sent with DontRequireReceiver,
        /// so a missing receiver never logs; Unity logs an error for RequireReceiver when nothing
        /// in the hierarchy handles the message.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (var child in m_transform.m_children.ToArray())
                if (child.m_gameObject.activeInHierarchy) child.m_gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }

        // ---- statics -----------------------------------------------------------------------------------------
        public static GameObject Find(string name)
        {
            foreach (var go in Engine.objects)
                if (!go.m_destroyed && go.activeInHierarchy && (go.m_name == name || PathMatches(go, name))) return go;
            return null;
        }
        static bool PathMatches(GameObject go, string path)
        {
            if (path.IndexOf('/') < 0) return false;
            var parts = path.Trim('/').Split('/');
            Transform t = go.m_transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.m_parent)
                if (t == null || t.m_gameObject.m_name != parts[i]) return false;
            return !path.StartsWith("/") || t == null;
        }
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject FindWithTag(string tag)
        {
            // An undefined tag simply finds nothing and gives null here, while Unity throws when
            // the tag is not defined.
            foreach (var go in Engine.objects)
                if (!go.m_destroyed && go.m_tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
