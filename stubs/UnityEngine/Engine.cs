// Stand-in for Unity's native player core (engine; not rebuilt): object registry, messages by reflection, activation,
// destruction, Instantiate cloning, coroutine and Invoke scheduling. Internal; the host drives it through EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050 // [Serializable]/[NonSerialized] flags: Unity's serialization rules rest on them

namespace UnityEngine
{
    internal sealed class InvokeEntry
    {
        public MonoBehaviour target; public string name; public double due; public float repeat; public bool cancelled;
    }

    internal sealed class Messages
    {
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> lateUpdaters = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> startPending = new List<MonoBehaviour>();
        internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(Object obj, double time)> delayedDestroys = new List<(Object, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly Assembly StubAssembly = typeof(Object).Assembly;

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Messages> s_messages = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

        static bool IsCoreType(Type t) => t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)
                                          || t == typeof(ScriptableObject) || t == typeof(object);

        // ---- reflection --------------------------------------------------------------------------------------
        // paramCount -1 = any; walks base classes so inherited private methods are found too.
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (s_methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && !IsCoreType(t); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && (paramCount < 0 || m.GetParameters().Length == paramCount)) { found = m; break; }
                if (found != null) break;
            }
            s_methods[key] = found;
            return found;
        }
        internal static Messages MessagesOf(Type type)
        {
            if (s_messages.TryGetValue(type, out var m)) return m;
            m = new Messages
            {
                Awake = FindMethod(type, "Awake", 0), OnEnable = FindMethod(type, "OnEnable", 0), Start = FindMethod(type, "Start", 0),
                Update = FindMethod(type, "Update", 0), LateUpdate = FindMethod(type, "LateUpdate", 0),
                OnDisable = FindMethod(type, "OnDisable", 0), OnDestroy = FindMethod(type, "OnDestroy", 0),
            };
            s_messages[type] = m;
            return m;
        }
        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var stack = new System.Text.StringBuilder();
            foreach (var line in (e.StackTrace ?? "").Split('\n'))   // drop the reflection frames of the call itself
                if (!line.Contains("System.Reflection.") && !line.Contains("InvokeStub_")) stack.Append('\n').Append(line.TrimEnd('\r'));
            // Exceptions thrown by messages, coroutines and invokes are logged here at Error
            // level, so they print with the "Error: " prefix, whereas Unity reports them as
            // LogType.Exception.
            Debug.LogError(e.GetType().FullName + ": " + e.Message + stack);
        }
        internal static object Call(object target, MethodInfo m, object[] args = null)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (Exception e) { LogException(e); return null; }
        }
        // SendMessage / Invoke by name: true when a receiver exists.
        internal static bool CallByName(MonoBehaviour mb, string name, object arg, bool allowArg)
        {
            MethodInfo m = allowArg && arg != null ? FindMethod(mb.GetType(), name, 1) : null;
            if (m != null) { Call(mb, m, new[] { arg }); return true; }
            m = FindMethod(mb.GetType(), name, 0);
            if (m == null && allowArg) { m = FindMethod(mb.GetType(), name, 1); if (m != null) { Call(mb, m, new object[] { null }); return true; } }
            if (m == null) return false;
            var r = Call(mb, m);
            if (r is IEnumerator e && allowArg) StartCoroutine(mb, e, name);
            return true;
        }

        // ---- components and activation -----------------------------------------------------------------------
        internal static void Attach(GameObject go, Component c)
        {
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (c is MonoBehaviour mb)
            {
                var msg = MessagesOf(mb.GetType());
                if (msg.Update != null) updaters.Add(mb);
                if (msg.LateUpdate != null) lateUpdaters.Add(mb);
            }
        }
        internal static void WakeAndEnable(MonoBehaviour mb)
        {
            var msg = MessagesOf(mb.GetType());
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                startPending.Add(mb);
                Call(mb, msg.Awake);
            }
            if (mb.m_enabled && !mb.m_enableCalled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
            {
                mb.m_enableCalled = true;
                Call(mb, msg.OnEnable);
            }
        }
        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.m_awoken || mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) return;
            if (mb.m_enabled && !mb.m_enableCalled) { mb.m_enableCalled = true; Call(mb, MessagesOf(mb.GetType()).OnEnable); }
            else if (!mb.m_enabled && mb.m_enableCalled) { mb.m_enableCalled = false; Call(mb, MessagesOf(mb.GetType()).OnDisable); }
        }
        // go has just become active in hierarchy: Awake (once) then OnEnable, component by component, then the children.
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.m_destroyed) WakeAndEnable(mb);
            }
            foreach (var child in go.m_transform.m_children.ToArray())
                if (child.m_gameObject.m_activeSelf && go.activeInHierarchy) Activate(child.m_gameObject);
        }
        // go has just become inactive in hierarchy: OnDisable and coroutines stopped for it and its active children.
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && mb.m_enableCalled)
                {
                    mb.m_enableCalled = false;
                    Call(mb, MessagesOf(mb.GetType()).OnDisable);
                }
            foreach (var co in coroutines) if (!co.done && ReferenceEquals(co.owner.m_gameObject, go)) co.Stop();
            foreach (var child in go.m_transform.m_children.ToArray())
                if (child.m_gameObject.m_activeSelf) Deactivate(child.m_gameObject);
        }

        // ---- destruction -------------------------------------------------------------------------------------
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    DestroyTree(go);
                    go.m_transform.m_parent?.m_children.Remove(go.m_transform);
                    go.m_transform.m_parent = null;
                    break;
                // Destroying a Transform does nothing and reports nothing here, whereas Unity
                // refuses it and logs an error.
                case Transform _:
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) DestroyBehaviour(mb, true);
                    c.m_gameObject?.m_components.Remove(c);
                    c.m_destroyed = true;
                    break;
                case ScriptableObject so:
                    Call(so, MessagesOf(so.GetType()).OnDisable);
                    Call(so, MessagesOf(so.GetType()).OnDestroy);
                    so.m_destroyed = true;
                    scriptables.Remove(so);
                    break;
                default:
                    obj.m_destroyed = true;
                    break;
            }
        }
        static void DestroyTree(GameObject go)
        {
            if (go.m_destroyed) return;
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) DestroyBehaviour(mb, false);
            foreach (var child in go.m_transform.m_children.ToArray()) DestroyTree(child.m_gameObject);
            foreach (var c in go.m_components) c.m_destroyed = true;
            go.m_destroyed = true;
        }
        static void DestroyBehaviour(MonoBehaviour mb, bool disable)
        {
            var msg = MessagesOf(mb.GetType());
            if (disable && mb.m_enableCalled) { mb.m_enableCalled = false; Call(mb, msg.OnDisable); }
            foreach (var co in coroutines) if (ReferenceEquals(co.owner, mb)) co.Stop();
            foreach (var i in invokes) if (ReferenceEquals(i.target, mb)) i.cancelled = true;
            if (mb.m_awoken) Call(mb, msg.OnDestroy);
            mb.m_destroyed = true;
        }
        internal static void Compact()
        {
            objects.RemoveAll(o => o.m_destroyed);
            updaters.RemoveAll(o => o.m_destroyed);
            lateUpdaters.RemoveAll(o => o.m_destroyed);
            startPending.RemoveAll(o => o.m_destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---- find --------------------------------------------------------------------------------------------
        internal static List<Object> FindObjects(Type type, bool includeInactive)
        {
            var r = new List<Object>();
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object))
                foreach (var so in scriptables) if (!so.m_destroyed && type.IsInstanceOfType(so)) r.Add(so);
            foreach (var go in objects)
            {
                if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (var c in go.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
            }
            return r;
        }

        // ---- Instantiate -------------------------------------------------------------------------------------
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.m_gameObject;
            if (srcGo == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(srcGo, map);
            clone.m_name = srcGo.m_name + "(Clone)";
            var t = clone.m_transform; var st = srcGo.m_transform;
            if (parent != null)
            {
                t.m_parent = parent; parent.m_children.Add(t);
                if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
                else if (worldSpace) { t.position = st.position; t.rotation = st.rotation; }
            }
            else if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            else if (st.m_parent != null) { t.position = st.position; t.rotation = st.rotation; }
            foreach (var pair in map)
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
            if (clone.activeInHierarchy) Activate(clone);
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_name, true) { m_activeSelf = src.m_activeSelf, tag = src.tag, layer = src.layer };
            map[src] = go;
            var st = src.m_transform; var t = go.m_transform;
            map[st] = t;
            t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
            t.anchorMin = st.anchorMin; t.anchorMax = st.anchorMax; t.pivot = st.pivot; t.sizeDelta = st.sizeDelta;
            foreach (var c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
                Attach(go, nc);
                map[c] = nc;
            }
            foreach (var child in st.m_children)
            {
                var cg = CloneTree(child.m_gameObject, map);
                cg.m_transform.m_parent = t; t.m_children.Add(cg.m_transform);
            }
            return go;
        }
        static Object CloneAsset(Object original)
        {
            Object copy;
            if (original is ScriptableObject so)
            {
                copy = ScriptableObject.CreateUninitialized(so.GetType());
                CopyFields(original, copy, null);
                copy.m_name = original.m_name + "(Clone)";
                ScriptableObject.Wake((ScriptableObject)copy);
                return copy;
            }
            if (original is Material mat) copy = new Material(mat);
            else { copy = (Object)Activator.CreateInstance(original.GetType(), true); CopyFields(original, copy, null); }
            copy.m_name = original.m_name + "(Clone)";
            return copy;
        }

        // Unity copies serialized data: for the game's types the public / [SerializeField] fields; for the engine's own
        // types (this assembly) every field except [NonSerialized] ones.
        static readonly Dictionary<Type, FieldInfo[]> s_copyFields = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] CopyableFields(Type type)
        {
            if (s_copyFields.TryGetValue(type, out var fs)) return fs;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && !IsCoreType(t); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                {
                    if (f.IsStatic || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (t.Assembly == StubAssembly ? !f.IsInitOnly : IsSerializedField(f)) l.Add(f);
                }
            return s_copyFields[type] = l.ToArray();
        }
        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }
        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || typeof(IDictionary).IsAssignableFrom(t) || t.IsPointer) return false;
            if (t.IsGenericType && !t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return IsSerializableFlag(t) || t.Assembly == StubAssembly && t.IsValueType;
        }
        static bool IsSerializableFlag(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0;
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in CopyableFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map != null && map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                // A UnityEvent field gets a new instance of the same event type with nothing taken
                // from the source, whereas Unity's Instantiate copies the event's serialized
                // persistent listeners to the clone.
                case Events.UnityEventBase ev: return Activator.CreateInstance(ev.GetType(), true);
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(CopyValue(e, map, depth + 1));
                    return nl;
                case IDictionary d when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>):
                    var nd = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in d) nd[e.Key] = CopyValue(e.Value, map, depth + 1);
                    return nd;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || type.IsValueType && type.Assembly != StubAssembly && !IsSerializableFlag(type)) return v;
            if (depth >= 10 || !(IsSerializableFlag(type) || type.Assembly == StubAssembly) || v is Delegate
                || type.Namespace != null && type.Namespace.StartsWith("System")) return v;
            if (type.IsValueType)
            {
                if (type.Assembly == StubAssembly) return v;
                object box = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(v, box, map, depth + 1);
                return box;
            }
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        // ---- coroutines --------------------------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            // A null routine is logged and gives null here, whereas Unity's StartCoroutine throws
            // a NullReferenceException for it.
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, method);
            coroutines.Add(c);
            c.Step();
            return c;
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.Ready(endOfFrame)) c.Step();
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Invoke ------------------------------------------------------------------------------------------
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            if (mb.m_destroyed) return;
            invokes.Add(new InvokeEntry { target = mb, name = name, due = Time.timeAsDouble + Math.Max(0f, time), repeat = repeat });
        }
        static void RunInvokes()
        {
            var due = invokes.FindAll(i => !i.cancelled && i.due <= Time.timeAsDouble);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (var i in due)
            {
                if (i.cancelled) continue;
                if (i.target.m_destroyed) { i.cancelled = true; continue; }
                if (i.repeat > 0f) i.due += i.repeat; else i.cancelled = true;
                if (!CallByName(i.target, i.name, null, false))
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.name + " couldn't be called.");
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---- the frame ---------------------------------------------------------------------------------------
        internal static void RunFrame(float dt)
        {
            Time.Advance(dt);
            AudioSettings.s_dspTime += dt;
            SceneManager_Tick();
            // Start phase (new objects started in Start get theirs too)
            for (int guard = 0; guard < 100 && startPending.Count > 0; guard++)
            {
                bool any = false;
                foreach (var mb in startPending.ToArray())
                {
                    if (mb.m_destroyed) { startPending.Remove(mb); continue; }
                    if (!mb.m_enableCalled) continue;
                    startPending.Remove(mb);
                    mb.m_started = true; any = true;
                    var r = Call(mb, MessagesOf(mb.GetType()).Start);
                    if (r is IEnumerator e && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy) StartCoroutine(mb, e, "Start");
                }
                if (!any) break;
            }
            // No FixedUpdate step runs before Update, and FixedUpdate is never called at all,
            // whereas Unity calls it on its fixed-timestep physics loop.
            foreach (var mb in updaters.ToArray())
                if (mb.m_started && mb.m_enableCalled && !mb.m_destroyed) Call(mb, MessagesOf(mb.GetType()).Update);
            RunCoroutines(false);
            RunInvokes();
            foreach (var mb in lateUpdaters.ToArray())
                if (mb.m_started && mb.m_enableCalled && !mb.m_destroyed) Call(mb, MessagesOf(mb.GetType()).LateUpdate);
            RunCoroutines(true);
            ProcessDestroys();
        }
        static void SceneManager_Tick() => SceneManagement.SceneManager.Tick();
        internal static void ProcessDestroys()
        {
            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
                if (delayedDestroys[i].time <= Time.timeAsDouble) { Object.Destroy(delayedDestroys[i].obj); delayedDestroys.RemoveAt(i); }
            for (int guard = 0; guard < 100 && destroyQueue.Count > 0; guard++)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            Compact();
        }
        internal static void DestroyEverything(Func<GameObject, bool> keep)
        {
            foreach (var go in objects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null && (keep == null || !keep(go))) DestroyNow(go);
            Compact();
        }
        internal static void Reset()
        {
            DestroyEverything(null);
            foreach (var so in scriptables.ToArray()) so.m_destroyed = true;
            objects.Clear(); updaters.Clear(); lateUpdaters.Clear(); startPending.Clear(); scriptables.Clear();
            destroyQueue.Clear(); delayedDestroys.Clear(); coroutines.Clear(); invokes.Clear();
        }
    }
}
