// The start: plays the engine's part that Unity's player and its scenes would play (shared/DESIGN.md, "The host").
// Builds the first scene and each scene a state loads, fills the inspector fields, runs frames and turns the
// commands of standard input into what a player does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Runs the game without Unity's player. Boot builds the placeholder prefabs and the first scene.
/// EngineLoop calls BuildScene for each scene a state loads. Fill and Make set every serialized
/// field by reflection from the Scenes tables, the game's assets or new child objects. Step
/// advances one frame and then runs the tunnel's trigger contacts. Command, Tap, Touch and Hit turn
/// text lines into button calls, touches and collisions.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Each Step advances the loop by this much, so "frames 60" is one second of game time.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>Every component the host built, per scene name ("" = the first scene, kept for the whole run).</summary>
    readonly Dictionary<string, List<Component>> built = new Dictionary<string, List<Component>>();
    /// <summary>
    /// Name of the scene BuildScene last built; Live joins its components to the first scene's.
    /// </summary>
    string activeScene = "";
    /// <summary>
    /// How deeply Fill calls are nested. Past six levels Fill returns at once, which ends chains of
    /// serializable objects and components that each make the next.
    /// </summary>
    int depth;

    /// <summary>
    /// The order matters. Loop, plugin and static state are reset before anything is built.
    /// SceneBuilder is set before the first scene wakes, so a load asked for from then on reaches
    /// BuildScene. Prefabs are registered before any Prefabs path is resolved.
    /// </summary>
    public static GameHost Boot(string dataDir)
    {
        EngineLoop.Reset();
        VoxelBusters.NativePlugins.NPBinding.ResetStandIn();
        ResetStatics();
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;
        var host = new GameHost();
        EngineLoop.SceneBuilder = host.BuildScene;
        host.BuildPrefabs();
        host.LoadAssets();
        host.BuildFirstScene();
        return host;
    }

    /// <summary>
    /// A start is a new process: the game's static fields (the saved data MyDataManager holds, events, singletons) begin
    /// from their initial values, not from those of a run this process ended before (tests boot many runs).
    /// </summary>
    static void ResetStatics()
    {
        // Every type of the game's assembly, the one holding GamePageState, is reset.
        foreach (var t in typeof(GamePageState).Assembly.GetTypes())
        {
            // A static field of an open generic type belongs to no closed type, so it can be
            // neither read nor set.
            if (t.ContainsGenericParameters) continue;
            // Writable statics go back to their default: zero, false or a default struct for value
            // types, null for references.
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            // A type without a static initializer keeps only those defaults.
            if (t.TypeInitializer == null) continue;
            // Reflection will not run a type initializer twice; a call from emitted code does.
            var rerun = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
            var il = rerun.GetILGenerator();
            il.Emit(System.Reflection.Emit.OpCodes.Call, t.TypeInitializer);
            il.Emit(System.Reflection.Emit.OpCodes.Ret);
            ((Action)rerun.CreateDelegate(typeof(Action)))();
        }
    }

    // ---------------------------------------------------------------- scenes

    void BuildFirstScene()
    {
        // The tag lets the game's code find the app root.
        var root = new GameObject("mAppController");
        root.tag = "mAppController";
        // Kept inactive while its components are added and filled, so none wakes on a half-set
        // object; Wake activates it last.
        root.SetActive(false);
        var list = new List<Component>();
        foreach (var t in Scenes.FirstScene) list.Add(root.AddComponent(t));
        // The cast holds because m_AppController comes first in Scenes.FirstScene.
        var m = (m_AppController)list[0];
        m.MakeRealShopTransactions = true;
        m.AreGameServicesEnabled = true;
        // Stored under "", which Live always includes, so these roots stay reachable after every
        // scene load.
        built[""] = list;
        Wake(list, () => root.SetActive(true));
    }

    /// <summary>
    /// EngineLoop calls this for each scene load. The list is registered even when the name is
    /// unknown, so Live then sees an empty scene instead of the previous one.
    /// </summary>
    void BuildScene(string sceneName)
    {
        activeScene = sceneName;
        var list = new List<Component>();
        built[sceneName] = list;
        if (!Scenes.ByName.TryGetValue(sceneName, out var types))
        {
            Debug.LogWarning("host: no scene named " + sceneName);
            return;
        }
        var objects = new List<GameObject>();
        // Each root type gets its own inactive object named after the type, in the table's order.
        foreach (var t in types)
        {
            var go = new GameObject(t.Name);
            go.SetActive(false);
            // Siblings go on first, so the script finds them when it wakes; they are not put in
            // the list, so Wake does not fill them.
            if (Scenes.Siblings.TryGetValue(t, out var with)) foreach (var w in with) Add(go, w);
            list.Add(go.AddComponent(t));
            objects.Add(go);
            // Contacts measures sections against this height, so the avatar must stand at it.
            if (t == typeof(MainAvatarController)) go.transform.position = new Vector3(0, Scenes.AvatarY, 0);
            // Each entry becomes a child named and tagged as given, with a BoxCollider. For
            // MainCylinderController the bottom colliders sit at local Y 1.6 − 0.8 = 0.8 and 1.6 −
            // 2 = −0.4.
            if (Scenes.Colliders.TryGetValue(t, out var cols))
                foreach (var (tag, pos) in cols)
                {
                    var c = Child(go.GetComponent(t), tag);
                    c.gameObject.tag = tag;
                    c.localPosition = pos;
                    c.gameObject.AddComponent<BoxCollider>();
                }
        }
        // Every root is filled before any is activated, so a script waking early already sees the
        // other roots' fields set.
        Wake(list, () => { foreach (var go in objects) go.SetActive(true); });
    }

    void Wake(List<Component> list, Action activate)
    {
        foreach (var c in list.ToArray()) Fill(c);
        activate();
    }

    /// <summary>
    /// The first scene's components, then those of the active scene; when activeScene is "" the
    /// first scene is not counted twice. Make looks here first to point a component field at a
    /// scene root.
    /// </summary>
    IEnumerable<Component> Live => built.TryGetValue("", out var a) ? a.Concat(built.TryGetValue(activeScene, out var b) && activeScene != "" ? b : Enumerable.Empty<Component>()) : Enumerable.Empty<Component>();

    // ---------------------------------------------------------------- inspector fields

    static bool IsSerialized(FieldInfo f) =>
        !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0
        && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);

    /// <summary>
    /// Walks from the type up to, but not including, MonoBehaviour, ScriptableObject or object.
    /// With DeclaredOnly each level yields only its own fields, so a field comes once and derived
    /// fields come first.
    /// </summary>
    static IEnumerable<FieldInfo> SerializedFields(Type t)
    {
        for (; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (IsSerialized(f)) yield return f;
    }

    /// <summary>Fills what Unity's serializer and the scene's inspector would have set.</summary>
    void Fill(object target)
    {
        // Each return must undo the increment, as done here and at the end.
        if (++depth > 6) { depth--; return; }
        var owner = target as Component;
        foreach (var f in SerializedFields(target.GetType()))
        {
            var v = f.GetValue(target);
            // A Values entry wins over whatever the field holds. For example,
            // "GameSceneController.SecondForRevive" sets 5.
            if (f.FieldType.IsValueType && Scenes.Values.TryGetValue(target.GetType().Name + "." + f.Name, out var set))
            {
                f.SetValue(target, set[0]);
                continue;
            }
            // A Unity object counts as missing by its overloaded null test, so a destroyed
            // reference is remade. A present value is kept, except that an empty list may be
            // refilled.
            if (v is Object uo ? uo != null : v != null)
            {
                if (v is IList l && l.Count == 0 && ListAssets(f, target) is IList filled) f.SetValue(target, filled);
                continue;
            }
            // When Make returns null, the field is left null.
            var made = Make(f.FieldType, f.Name, owner, target);
            if (made != null) f.SetValue(target, made);
        }
        depth--;
    }

    /// <summary>
    /// Items come from the first source that applies: every asset of a ScriptableObject element
    /// type, the PrefabLists paths, or the Values entry. In Values, a Type is made through Make and
    /// anything else is used as it is.
    /// </summary>
    IList ListAssets(FieldInfo f, object target)
    {
        var t = f.FieldType;
        var el = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
        if (el == null) return null;
        IEnumerable<Object> items = null;
        if (typeof(ScriptableObject).IsAssignableFrom(el)) items = LoadAll(el);
        else if (Scenes.PrefabLists.TryGetValue(target.GetType().Name + "." + f.Name, out var paths)) items = paths.Select(p => Resources.Load(p));
        else if (Scenes.Values.TryGetValue(target.GetType().Name + "." + f.Name, out var values))
            return Convert(values.Select(v => v is Type vt ? Make(vt, f.Name, target as Component, target) : v), t);
        // Null when no source applies, or when every loaded item is null. Fill then keeps the
        // empty list, and Make falls back to an empty one.
        if (items == null) return null;
        var arr = items.Where(o => o != null).ToList();
        if (arr.Count == 0) return null;
        return Convert(arr, t);
    }

    /// <summary>
    /// Builds a List of the element type, then copies it into an array when t is an array.
    /// Otherwise the list itself suits a List&lt;T&gt; field.
    /// </summary>
    static IList Convert(IEnumerable source, Type t)
    {
        var el = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(el));
        foreach (var o in source) list.Add(o);
        if (!t.IsArray) return list;
        var a = Array.CreateInstance(el, list.Count);
        list.CopyTo(a, 0);
        return a;
    }

    static IEnumerable<Object> LoadAll(Type t)
    {
        // Picks the generic LoadAll<T>(string) overload. Assets of a type are looked up under a
        // folder named after the type.
        var m = typeof(Resources).GetMethods().First(x => x.Name == "LoadAll" && x.IsGenericMethod && x.GetParameters().Length == 1);
        return ((IEnumerable)m.MakeGenericMethod(t).Invoke(null, new object[] { t.Name })).Cast<Object>();
    }

    /// <summary>
    /// Decides by the field's type, in this order: string, collection, asset, GameObject,
    /// component, other Unity object, serializable class.
    /// </summary>
    object Make(Type t, string name, Component owner, object target)
    {
        if (t == typeof(string)) return "";
        // Reaches ListAssets through the field found by name. When that gives nothing, the result
        // is an empty collection, so a collection field never stays null.
        if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
        {
            var f = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return (f != null ? ListAssets(f, target) : null) ?? Convert(Array.Empty<object>(), t);
        }
        // The first loaded asset of that type, or null when there is none.
        if (typeof(ScriptableObject).IsAssignableFrom(t)) return LoadAll(t).FirstOrDefault();
        if (t == typeof(GameObject))
        {
            // A prefab path comes first, and it works even without an owner object.
            if (Scenes.Prefabs.TryGetValue(target.GetType().Name + "." + name, out var path)) return Resources.Load(path);
            // A plain serializable object has no transform to hang a child on.
            if (owner == null) return null;
            // For example, FlagPrefabManager.FlagTAKEN_COLLIDER gets the "FlagOK" child that
            // BuildPrefabs made.
            if (Scenes.FieldChildren.TryGetValue(target.GetType().Name + "." + name, out var childName) && owner.transform.Find(childName) is Transform part) return part.gameObject;
            var blank = Child(owner, name).gameObject;
            // EnergyDischargeManager.ColliderObject goes under the Container field's object, which
            // is made first if it is still null.
            if (Scenes.FieldParents.TryGetValue(target.GetType().Name + "." + name, out var parentField))
            {
                var pf = target.GetType().GetField(parentField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (pf.GetValue(target) == null) pf.SetValue(target, Make(pf.FieldType, parentField, owner, target));
                blank.transform.SetParent(((GameObject)pf.GetValue(target)).transform);
            }
            if (Scenes.FieldParts.TryGetValue(target.GetType().Name + "." + name, out var parts))
                foreach (var p in parts) { var made = Add(blank, p); if (p.Assembly == typeof(GamePageState).Assembly) Fill(made); }
            // For example, the "EnergyDischarge" tag that Contacts searches for.
            if (Scenes.FieldTags.TryGetValue(target.GetType().Name + "." + name, out var tag)) blank.tag = tag;
            return blank;
        }
        if (typeof(Component).IsAssignableFrom(t))
        {
            // A field typed as a scene root points at the live root, not at a copy. During
            // BuildPrefabs nothing is built yet, so Live is empty.
            var found = Live.FirstOrDefault(c => c != null && t.IsInstanceOfType(c));
            if (found != null) return found;
            if (Scenes.Prefabs.TryGetValue(target.GetType().Name + "." + name, out var path)) return ((GameObject)Resources.Load(path)).GetComponent(t);
            // A prefab's part points at the component its own object or a parent holds (a gate's colliders at the gate).
            if (t.Assembly == typeof(GamePageState).Assembly)
                for (var up = owner?.transform; up != null; up = up.parent) if (up.GetComponent(t) is Component own) return own;
            // Null in three cases: there is no owner; the type is a singleton that sets "current"
            // itself; or a prefab is being filled and the type is a scene root.
            if (owner == null || IsSingleton(t) || (fillingPrefabs && IsSceneRoot(t))) return null;
            // Transform fields get an empty child's transform.
            if (t == typeof(Transform) || t == typeof(RectTransform)) return Child(owner, name).transform;
            // Otherwise a new child carries the component and its siblings. A game script on it is
            // filled in turn, within Fill's depth limit.
            var go = Child(owner, name).gameObject;
            if (Scenes.Siblings.TryGetValue(t, out var with)) foreach (var w in with) Add(go, w);
            var c2 = Add(go, t);
            if (t.Assembly == typeof(GamePageState).Assembly) Fill(c2);
            return c2;
        }
        // Other concrete Unity objects, for example the Sprite items of
        // HyperLevelIconPrefabManager.MedalIconsList, are created bare and named after the field.
        if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract)
        {
            var o = (Object)Activator.CreateInstance(t);
            o.name = name;
            return o;
        }
        // A [Serializable] class with a parameterless constructor is created and then filled in
        // turn.
        if (t.IsClass && !t.IsAbstract && t.GetCustomAttribute<SerializableAttribute>() != null && t.GetConstructor(Type.EmptyTypes) != null)
        {
            var o = Activator.CreateInstance(t);
            Fill(o);
            return o;
        }
        // Interfaces, abstract types and anything else are left null.
        return null;
    }

    /// <summary>Adds a component; a renderer gets a blank material, as every renderer in a scene has one.</summary>
    static Component Add(GameObject go, Type t)
    {
        var c = go.AddComponent(t);
        if (c is Renderer r) r.sharedMaterial = new Material();
        return c;
    }

    /// <summary>
    /// True when the type has a public static field "current" of its own type.
    /// </summary>
    static bool IsSingleton(Type t) => t.GetField("current", BindingFlags.Static | BindingFlags.Public) is FieldInfo f && f.FieldType == t;

    /// <summary>A prefab cannot reference a scene's objects: such fields stay empty until the code sets them on the clone.</summary>
    bool fillingPrefabs;

    /// <summary>
    /// True for any root type of the first scene or of any named scene.
    /// </summary>
    static bool IsSceneRoot(Type t) => Scenes.FirstScene.Contains(t) || Scenes.ByName.Values.Any(s => s.Contains(t));

    /// <summary>
    /// The new object is named after the field that asked for it.
    /// </summary>
    static Transform Child(Component owner, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(owner.transform);
        return go.transform;
    }

    // ---------------------------------------------------------------- placeholder prefabs

    /// <summary>Prefabs are assets: they live under an inactive holder, so they never wake; their clones do.</summary>
    void BuildPrefabs()
    {
        var holder = new GameObject("[Prefabs]");
        holder.SetActive(false);
        // Kept across scene loads, so every scene clones the same prefabs.
        Object.DontDestroyOnLoad(holder);
        foreach (var p in Scenes.PrefabParts)
        {
            // The object takes the last path segment as its name: "Prefabs/Section_Flag" becomes
            // "Section_Flag".
            var go = new GameObject(p.Key.Substring(p.Key.LastIndexOf('/') + 1));
            go.transform.SetParent(holder.transform);
            foreach (var part in p.Value)
            {
                // A null name means the prefab's own object. For example, Section_Flag also gets
                // FlagOK and FlagMissed children, each with its collider manager.
                var child = part.Item1 == null ? go : new GameObject(part.Item1);
                if (child != go) child.transform.SetParent(go.transform);
                if (part.Item2 != null) child.tag = part.Item2;
                foreach (var t in part.Item3) child.AddComponent(t);
            }
            // Registered under the full path, which the Scenes.Prefabs entries and Resources.Load
            // use.
            Resources.Register(p.Key, go);
        }
        // While this is set, Make leaves scene-root fields null.
        fillingPrefabs = true;
        // Every object under the holder carries a Transform, so every object is visited once. The
        // snapshot is needed because Fill adds child objects while this loop runs.
        foreach (var go in holder.GetComponentsInChildren<Component>(true).Select(c => c.gameObject).Distinct().ToList())
            foreach (var c in go.GetComponents<MonoBehaviour>()) Fill(c);
        fillingPrefabs = false;
    }

    /// <summary>Loads every asset of the game's data once and gives its missing art a blank placeholder.</summary>
    void LoadAssets()
    {
        // Only one folder level is read. For example, a file "X/Y.json" under the root is loaded
        // as "X/Y", and only ScriptableObjects are filled.
        foreach (var dir in Directory.GetDirectories(Resources.RootPath))
            foreach (var file in Directory.GetFiles(dir, "*.json"))
                if (Resources.Load(Path.GetFileName(dir) + "/" + Path.GetFileNameWithoutExtension(file)) is ScriptableObject so) Fill(so);
    }

    // ---------------------------------------------------------------- commands

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++) Step();
    }

    /// <summary>One frame, then the contacts of the tunnel's static colliders.</summary>
    void Step()
    {
        // Contacts runs after the frame, so it sees the positions this frame produced.
        EngineLoop.RunFrame(FrameTime);
        Contacts();
    }

    /// <summary>
    /// Pairs of collider id and section id now in contact, so a section's OnTriggerEnter fires once
    /// on entry, not on every frame.
    /// </summary>
    readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

    /// <summary>
    /// The physics the scene would do without a player's input: a section entering the bottom colliders below the
    /// avatar, or the shockwave's collider stretching ahead of it (its length is its local Z scale).
    /// </summary>
    void Contacts()
    {
        // Enabled colliders with one of the three tags. There are none before the game scene is
        // built.
        var sources = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (c.CompareTag("BottomCollider_ItemDestroy")
            || c.CompareTag("BottomCollider_SectionDestroy") || c.CompareTag("EnergyDischarge"))).ToList();
        if (sources.Count == 0) return;
        // The handler is private, so it is called by reflection.
        var enter = typeof(CylinderSectionPrefabManager).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (var section in Object.FindObjectsOfType<CylinderSectionPrefabManager>())
            foreach (var src in sources)
            {
                float y = section.transform.position.y, top = src.transform.position.y;
                // The bottom colliders hold a section at or below their own height. The shockwave
                // holds from AvatarY up to AvatarY plus its Z scale: with scale 3, Y from 1.6 to
                // 4.6.
                bool inside = src.CompareTag("EnergyDischarge") ? y >= Scenes.AvatarY && y <= Scenes.AvatarY + src.transform.lossyScale.z : y <= top;
                var key = (src.GetInstanceID(), section.GetInstanceID());
                // Leaving clears the pair, so a later re-entry fires again; Add returns false
                // while the pair is still touching.
                if (!inside) touching.Remove(key);
                else if (touching.Add(key)) enter.Invoke(section, new object[] { src });
            }
    }

    /// <summary>Runs one command line; false on quit.</summary>
    public bool Command(string line)
    {
        var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped and do not end the run.
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        try
        {
            switch (w[0])
            {
                // A missing word throws here; the catch prints the error and the run goes on.
                case "frames": Frames(int.Parse(w[1])); break;
                case "tap": Tap(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); break;
                case "touch": Touch(TouchPhase.Began, new Vector2(F(w[1]), F(w[2])), Vector2.zero); break;
                // The position builds on the last touch. For example, after "touch 100 200", "drag
                // 50 0" moves to (150, 200) with delta (50, 0).
                case "drag": Touch(TouchPhase.Moved, touch + new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[1]), F(w[2]))); break;
                case "release": Touch(TouchPhase.Ended, touch, Vector2.zero); break;
                case "hit": Hit(w[1]); break;
                // A false result makes Program return.
                case "quit": Quit(); return false;
                default: Console.WriteLine("host: unknown command " + w[0]); break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps a thrown error, so the inner one is printed when there is one.
            Console.WriteLine("host: " + (e.InnerException ?? e));
        }
        return true;
    }

    /// <summary>
    /// The invariant culture reads "0.5" the same under any system locale.
    /// </summary>
    static float F(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// The last touch position, which drag and release build on.
    /// </summary>
    Vector2 touch;

    /// <summary>The touch state the game reads: one frame with the phase, then held (Stationary) until the next command.</summary>
    void Touch(TouchPhase phase, Vector2 pos, Vector2 delta)
    {
        touch = pos;
        Input.SetTouches(new Touch { fingerId = 0, position = pos, deltaPosition = delta, phase = phase });
        Step();
        // After Ended no touch is held.
        if (phase == TouchPhase.Ended) Input.SetTouches();
        else Input.SetTouches(new Touch { fingerId = 0, position = pos, deltaPosition = Vector2.zero, phase = TouchPhase.Stationary });
    }

    /// <summary>What a button's onClick does: the public method of the live instance of the type.</summary>
    public object Tap(string typeAndMethod, string arg = null)
    {
        // The last dot splits the name, so "A.B.Go" calls Go on type "A.B". A name without a dot
        // throws, and Command prints the error.
        int dot = typeAndMethod.LastIndexOf('.');
        var type = FindType(typeAndMethod.Substring(0, dot));
        // The first live instance of the type found.
        var target = Object.FindObjectsOfType(type).FirstOrDefault();
        if (target == null) throw new InvalidOperationException("no live " + type.Name);
        // One argument (spaces kept), or one word a parameter when no one-parameter method fits.
        var words = arg == null ? new string[0] : new[] { arg };
        // The whole argument is tried first as one parameter. If no one-parameter method fits, the
        // words are matched one to a parameter: "tap X.M 3 Y" tries M(one), then M(two).
        var named = type.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == typeAndMethod.Substring(dot + 1)).ToList();
        var ms = named.Where(m => m.GetParameters().Length == words.Length).ToList();
        if (ms.Count == 0 && arg != null)
        {
            words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            ms = named.Where(m => m.GetParameters().Length == words.Length).ToList();
        }
        if (ms.Count == 0) throw new MissingMethodException(typeAndMethod);
        // When several overloads share the count, the first one listed is taken.
        var p = ms[0].GetParameters();
        object[] args = p.Length == 0 ? null : p.Select((q, i) => Arg(q.ParameterType, words[i])).ToArray();
        Console.WriteLine("host: tap " + typeAndMethod + (arg == null ? "" : " " + arg));
        var r = ms[0].Invoke(target, args);
        // One frame runs after the call, so the command's effects take place before the next
        // command.
        Step();
        return r;
    }

    /// <summary>A button's argument: an enum value, an asset of the game's data by name (as an inspector reference), or a plain value.</summary>
    static object Arg(Type t, string s) =>
        t.IsEnum ? Enum.Parse(t, s)
        : typeof(Object).IsAssignableFrom(t) ? LoadAll(t).FirstOrDefault(o => o.name == s) ?? throw new ArgumentException("no " + t.Name + " named " + s)
        : System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>A physics contact: the avatar's collider (tag "Player") enters the live instance of the type nearest to the avatar.</summary>
    public void Hit(string typeName)
    {
        var type = FindType(typeName);
        // The avatar's "Player" child, which BuildScene made.
        var player = Object.FindObjectsOfType<Collider>().FirstOrDefault(c => c.CompareTag("Player"));
        if (player == null) throw new InvalidOperationException("no collider tagged Player");
        // Nearest by squared distance, so the order is the same as by plain distance.
        var target = Object.FindObjectsOfType(type).Cast<Component>()
            .OrderBy(c => (c.transform.position - player.transform.position).sqrMagnitude).FirstOrDefault();
        if (target == null) throw new InvalidOperationException("no live " + typeName);
        Console.WriteLine("host: hit " + typeName);
        var m = type.GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m.Invoke(target, new object[] { player });
        Step();
    }

    public void Quit()
    {
        // Leaving a phone app pauses it first: the scripts that save on pause do so.
        foreach (var go in Object.FindObjectsOfType<MonoBehaviour>().Select(c => c.gameObject).Distinct().ToList())
            go.SendMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
        // Prefs are saved after the pause handlers have written them.
        PlayerPrefs.Save();
        Console.WriteLine("host: quit");
        // The loop is reset, so a later Boot in the same process starts from an empty loop.
        EngineLoop.Reset();
    }

    /// <summary>
    /// The game's assembly is searched by full name first, then the engine's assembly, the one
    /// holding Debug, by short name. For example, "Collider" resolves in the engine's assembly.
    /// </summary>
    public static Type FindType(string name) =>
        typeof(GamePageState).Assembly.GetType(name) ?? typeof(Debug).Assembly.GetTypes().FirstOrDefault(t => t.Name == name)
        ?? throw new TypeLoadException("no type " + name);
}
