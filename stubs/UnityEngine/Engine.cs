// Stand-in for the Unity engine: no rendering, no sound output, input from the host.
// The engine's part: scene list, frame loop, message calls, Destroy, Instantiate, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host drives: Start loads scene 0, Frame runs one frame, Key/Mouse set the input of the next frame.</summary>
    public static class Engine
    {
        /// <summary>Seconds per frame; Time.deltaTime is this times Time.timeScale.</summary>
        public static float FrameTime = 0.02f;
        public static bool QuitRequested;
        /// <summary>Where the stand-in's notes go (what it skipped); the host's output.</summary>
        public static System.IO.TextWriter Output = Console.Out;
        /// <summary>Exceptions thrown by the game's message methods and coroutines (Unity logs them and goes on).</summary>
        public static readonly List<string> Errors = new List<string>();
        public static int ActiveScene { get; private set; } = -1;
        /// <summary>Counts scene loads, so that the host sees a reload of the same scene.</summary>
        public static int SceneLoads { get; private set; }

        static List<string> _scenes = new List<string>();
        internal static bool Building;
        internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<AsyncOperation> pendingScenes = new List<AsyncOperation>();

        /// <summary>The root objects of the scene, in load order.</summary>
        public static List<GameObject> RootObjects()
        {
            return SceneObjects.FindAll(go => go.transform.parent == null);
        }

        /// <summary>Resets the engine, takes the scene list (scene text files, index = build index) and the Resources folder, and loads scene 0.</summary>
        public static void Start(IList<string> sceneFiles, string resourcesFolder)
        {
            Unload();
            _scenes = new List<string>(sceneFiles);
            Resources.Reset(resourcesFolder);
            Errors.Clear();
            reported.Clear();
            QuitRequested = false;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Time.time = 0;
            // Random is reseeded with 1 on every start, so runs repeat exactly; Unity seeds it
            // differently on each run.
            Random.rng = new System.Random(1);
            Input.held.Clear();
            Array.Clear(Input.mouseHeld, 0, 3);
            ClearPresses();
            Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            SceneLoads = 0;
            LoadScene(0);
        }

        internal static string SceneName(int index)
        {
            return System.IO.Path.GetFileNameWithoutExtension(_scenes[index]);
        }

        public static void KeyDown(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
        public static void KeyUp(KeyCode key) { Input.held.Remove(key); Input.up.Add(key); }
        public static void MouseDown(int button) { Input.mouseHeld[button] = true; Input.mouseDown[button] = true; }
        public static void MouseUp(int button) { Input.mouseHeld[button] = false; Input.mouseUp[button] = true; }
        public static void MouseMove(Vector3 screenPoint) { Input.mousePosition = screenPoint; }

        static void ClearPresses()
        {
            Input.down.Clear();
            Input.up.Clear();
            for (int i = 0; i < 3; i++) Input.mouseDown[i] = Input.mouseUp[i] = false;
        }

        /// <summary>One frame: triggers, Start, Update, coroutines, LateUpdate, then Destroy and scene loads.</summary>
        public static void Frame()
        {
            // Time advances by the fixed FrameTime step times timeScale, where Unity uses the real
            // length of each frame. FixedUpdate is never called here, unlike in Unity.
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Physics2D.Step();
            RunStarts();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Runnable(b)) Call(b, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.waitFor()) Step(co);
            }
            coroutines.RemoveAll(co => co.done);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Runnable(b)) Call(b, "LateUpdate");
            ClearPresses();
            for (int i = 0; i < pendingDestroy.Count; i++) DestroyNow(pendingDestroy[i], true);
            pendingDestroy.Clear();
            SceneObjects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            AsyncOperation ready = pendingScenes.Find(op => op.allowSceneActivation);
            if (ready != null)
            {
                pendingScenes.Clear();
                LoadScene(ready.sceneIndex);
                ready.isDone = true;
            }
        }

        static void RunStarts()
        {
            // Starts of components added by other Starts also run before the first Update.
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.started || !Runnable(b)) continue;
                    b.started = any = true;
                    Call(b, "Start");
                }
            }
        }

        static bool Runnable(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;
        }

        // ---- scenes ----

        internal static void RequestScene(AsyncOperation op) { pendingScenes.Add(op); }

        static void Unload()
        {
            foreach (GameObject go in RootObjects()) DestroyNow(go, true);
            SceneObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingScenes.Clear();
            Physics2D.touching.Clear();
        }

        static void LoadScene(int index)
        {
            Unload();
            ActiveScene = index;
            SceneLoads++;
            List<GameObject> roots = Resources.Read(_scenes[index]);
            foreach (GameObject root in roots) AddToScene(root, true);
            foreach (GameObject root in roots) AwakeHierarchy(root);
        }

        internal static void AddToScene(GameObject go, bool withChildren)
        {
            go.inScene = true;
            SceneObjects.Add(go);
            if (withChildren)
                foreach (Transform child in go.transform) AddToScene(child.gameObject, true);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The most derived method of that name on the runtime type, any visibility.</summary>
        static MethodInfo Message(Type type, string name, int args)
        {
            if (messages.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length == args) { m = candidate; break; }
            messages[(type, name)] = m;
            return m;
        }

        static void Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Message(c.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException, c.GetType().Name + "." + name); }
        }

        internal static void SendMessage(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && Runnable(b)) Call(b, name, arg);
        }

        static readonly HashSet<string> reported = new HashSet<string>();

        internal static void LogException(Exception e, string where)
        {
            string trace = e.StackTrace ?? "";
            // The frames below the game's code are the stand-in's reflection call.
            int cut = trace.IndexOf("   at System.Reflection.", StringComparison.Ordinal);
            string text = e.GetType().Name + " in " + where + ": " + e.Message + "\n" + (cut > 0 ? trace.Substring(0, cut).TrimEnd() : trace);
            // Each distinct error is kept and printed once, so that one failing Update does not flood the output.
            if (!reported.Add(text)) return;
            // Only the first occurrence reaches Errors and the error stream, whereas Unity logs
            // every occurrence.
            Errors.Add(text);
            Console.Error.WriteLine(text);
        }

        internal static void Awake(Component c)
        {
            if (!(c is MonoBehaviour b) || b.awoken) return;
            b.awoken = true;
            behaviours.Add(b);
            Call(b, "Awake");
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) if (!c.destroyed) Awake(c);
            foreach (Transform child in go.transform) AwakeHierarchy(child.gameObject);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, bool immediate)
        {
            if (!Object.Alive(obj)) return;
            if (immediate) DestroyNow(obj, false);
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        /// <summary>In a batch the caller removes the destroyed objects from the lists afterwards.</summary>
        static void DestroyNow(Object obj, bool batch)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject, batch);
                go.transform.SetParent(null, false);
                foreach (Component c in go.components.ToArray())
                {
                    // Only OnDestroy is called here; Unity first calls OnDisable on an enabled,
                    // active behaviour that is being destroyed.
                    if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                    c.destroyed = true;
                }
                go.destroyed = true;
                if (!batch) SceneObjects.Remove(go);
                go.inScene = false;
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            if (!batch) behaviours.RemoveAll(b => b.destroyed);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next yield and decides when it goes on.</summary>
        static void Step(Coroutine co)
        {
            try { co.done = !co.routine.MoveNext(); }
            catch (Exception e) { LogException(e, co.owner.GetType().Name + " coroutine"); co.done = true; }
            if (co.done) return;
            object y = co.routine.Current;
            if (y is AsyncOperation op) co.waitFor = () => op.isDone;
            else if (y is WaitForSeconds w) { float until = Time.time + w.seconds; co.waitFor = () => Time.time >= until; }
            else { int frame = Time.frameCount; co.waitFor = () => Time.frameCount > frame; }
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Vector3? position)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An Object that is neither a GameObject nor a Component comes back as the same
            // instance, not a copy; Unity clones such objects too.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            AddToScene(copy, true);
            AwakeHierarchy(copy);
            return original is Component ? map[original] : copy;
        }

        /// <summary>Copies a hierarchy outside the scene; references into it point at the copies.</summary>
        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            bool building = Building;
            Building = true;
            GameObject copy = CopyObjects(source, map);
            Building = building;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            return copy;
        }

        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c.GetType() == typeof(Transform)) { map[c] = copy.transform; continue; }
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                if (n is Transform t) copy.ReplaceTransform(t);
                map[c] = n;
            }
            foreach (Transform child in source.transform)
                CopyObjects(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        /// <summary>
        /// The fields a copy takes over: on the engine's own components all their state but the
        /// bookkeeping; on the game's components what Unity serializes (public fields of plain
        /// values, engine structs, engine objects, and lists or arrays of these).
        /// </summary>
        static List<FieldInfo> CopiedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t.Assembly == engineAssembly)
                    {
                        if (t == typeof(Component) || t == typeof(MonoBehaviour) || f.FieldType == typeof(List<Transform>)) continue;
                        if (t == typeof(Transform) && f.FieldType == typeof(Transform)) continue;
                        list.Add(f);
                    }
                    else if (Serialized(f)) list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        static bool Serialized(FieldInfo f)
        {
            // Only public fields count here. Unity also serializes private fields marked
            // SerializeField, skips public fields marked NonSerialized, and serializes fields
            // whose type is the game's own Serializable class or struct. This check follows none
            // of those rules.
            if (f.IsInitOnly || !f.IsPublic) return false;
            Type t = f.FieldType;
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly == engineAssembly);
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList l)
            {
                var n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in l) n.Add(CopyValue(item, map));
                return n;
            }
            return value;
        }

        /// <summary>Unity's serializer leaves no serialized list or array null.</summary>
        internal static void InitSerializedFields(Component c)
        {
            if (c.GetType().Assembly == engineAssembly) return;
            foreach (FieldInfo f in CopiedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }
    }
}
