// Stand-in for the Unity engine: not Unity's code. The engine's own loop, which Unity keeps hidden:
// scene loading, the life cycle of scripts (Awake, OnEnable, Start, Update), coroutines, delayed
// calls, destruction at the end of the frame, triggers, agents, copies of prefabs, and the
// serializer's guarantees for scene fields. The host (player/ or a test) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public int dueFrame;
            public bool cancelled;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<string> leftEmpty = new HashSet<string>();
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
        static string pendingScene;
        static bool loading;

        /// <summary>Seconds of one frame, before timeScale.</summary>
        public static float FrameSeconds = 0.05f;

        /// <summary>The folder Application.persistentDataPath gives, when set.</summary>
        public static string DataPath;

        public static bool QuitRequested;

        public static int FrameCount { get; private set; }

        public static string CurrentScene { get; private set; } = string.Empty;

        /// <summary>How many scene loads there have been, reloads of the same scene too.</summary>
        public static int LoadCount { get; private set; }

        /// <summary>Every Debug.Log and print line; the flag marks an error (an exception in a script).</summary>
        public static event Action<string, bool> Logged;

        public static readonly List<string> Errors = new List<string>();

        public static void RegisterScene(string name, Action build)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                sceneNames.Add(name);
            }
            sceneBuilders[name] = build;
        }

        /// <summary>Marks a GameObject built by a scene builder as a prefab asset.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            root.prefabAsset = true;
            return root;
        }

        /// <summary>The scene leaves these fields empty: they get no placeholder and no wiring.</summary>
        public static void LeaveEmpty(Component owner, params string[] fieldNames)
        {
            foreach (string field in fieldNames)
            {
                leftEmpty.Add(owner.instanceId + "." + field);
            }
        }

        public static void SetMouse(float x, float z, bool held)
        {
            Input.mousePosition = new Vector3(x, z, 0f);
            Input.held = held;
        }

        /// <summary>The key is pressed and released on the next frame.</summary>
        public static void ReleaseKey(KeyCode key)
        {
            Input.keysUp.Add(key);
        }

        /// <summary>Live scene objects, prefabs left out.</summary>
        public static List<GameObject> SceneObjects(bool activeOnly)
        {
            return LiveObjects(activeOnly);
        }

        /// <summary>Live components of scene objects, prefabs left out.</summary>
        public static List<Component> SceneComponents()
        {
            return LiveComponents(typeof(Component), true);
        }

        /// <summary>Destroys everything, survivors of scene loads too, and forgets the scenes.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            components.Clear();
            routines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            sceneNames.Clear();
            sceneBuilders.Clear();
            leftEmpty.Clear();
            touching.Clear();
            Errors.Clear();
            Logged = null;
            pendingScene = null;
            QuitRequested = false;
            FrameCount = 0;
            CurrentScene = string.Empty;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Input.held = false;
            Input.wasHeld = false;
            Input.keysUp.Clear();
            Input.mousePosition = Vector3.zero;
        }

        /// <summary>Loads a scene now: everything but the survivors and the prefab assets goes,
        /// then the builder runs.</summary>
        public static void LoadScene(string name)
        {
            Action build;
            if (!sceneBuilders.TryGetValue(name, out build))
            {
                Write("Scene '" + name + "' couldn't be loaded because it has not been registered.", true);
                return;
            }
            foreach (GameObject go in objects.ToList())
            {
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad && !go.prefabAsset)
                {
                    DestroyNow(go);
                }
            }
            destroyQueue.Clear();
            touching.Clear();
            Compact();
            CurrentScene = name;
            LoadCount++;
            int firstObject = objects.Count;
            int firstComponent = components.Count;
            loading = true;
            try
            {
                build();
            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
            finally
            {
                loading = false;
            }
            List<GameObject> created = objects.Skip(firstObject).ToList();
            loading = true;
            try
            {
                ApplySerializer(created);
            }
            finally
            {
                loading = false;
            }
            foreach (Component c in components.Skip(firstComponent).ToList())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.awoken && !mb.destroyed && !mb.gameObject.IsPrefab && mb.gameObject.activeInHierarchy)
                {
                    Awaken(mb);
                }
            }
        }

        /// <summary>Runs frames for that many unscaled seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameSeconds));
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step();
            }
        }

        /// <summary>One frame: triggers, Start, Update, agents, coroutines, delayed calls, destruction,
        /// then a scene load that was asked for.</summary>
        public static void Step()
        {
            FrameCount++;
            // Every frame lasts exactly FrameSeconds scaled by timeScale. Unity's deltaTime is
            // measured from real elapsed time instead.
            Time.deltaTime = FrameSeconds * Time.timeScale;
            Time.time += Time.deltaTime;

            Triggers();

            List<MonoBehaviour> scripts = components.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour mb in scripts)
            {
                if (Runnable(mb) && !mb.started)
                {
                    mb.started = true;
                    IEnumerator routine = Call(mb, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartRoutine(mb, routine, null);
                    }
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.started && Runnable(mb))
                {
                    Call(mb, "Update");
                }
            }
            foreach (NavMeshAgent agent in components.OfType<NavMeshAgent>().ToList())
            {
                if (agent.enabled && !agent.destroyed && agent.gameObject.activeInHierarchy && !agent.gameObject.IsPrefab)
                {
                    agent.Move(Time.deltaTime);
                }
            }

            RunRoutines();
            RunInvokes();

            Input.wasHeld = Input.held;
            Input.keysUp.Clear();
            foreach (Object obj in destroyQueue.ToList())
            {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
            Compact();

            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        internal static void Write(string message, bool isError)
        {
            if (isError)
            {
                Errors.Add(message);
            }
            Action<string, bool> handler = Logged;
            if (handler != null)
            {
                handler(message, isError);
            }
        }

        /// <summary>Logs an exception as an error line, as the engine does for one thrown by a script.</summary>
        public static void WriteException(Exception ex)
        {
            if (ex is TargetInvocationException && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            string where = (ex.StackTrace ?? string.Empty).Split('\n').FirstOrDefault() ?? string.Empty;
            Write(ex.GetType().Name + ": " + ex.Message + " " + where.Trim(), true);
        }

        internal static void RequestLoad(string name)
        {
            pendingScene = name;
        }

        internal static int SceneIndex(string name)
        {
            return sceneNames.IndexOf(name);
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < sceneNames.Count ? sceneNames[index] : string.Empty;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static List<GameObject> LiveObjects(bool activeOnly)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && !go.IsPrefab && (!activeOnly || go.activeInHierarchy))
                {
                    found.Add(go);
                }
            }
            return found;
        }

        internal static List<Component> LiveComponents(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c) && !c.gameObject.IsPrefab
                    && (includeInactive || c.gameObject.activeInHierarchy))
                {
                    found.Add(c);
                }
            }
            return found;
        }

        internal static List<Collider> LiveColliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (Component c in components)
            {
                Collider col = c as Collider;
                if (col != null && col.Live)
                {
                    found.Add(col);
                }
            }
            return found;
        }

        static bool Runnable(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy && !mb.gameObject.IsPrefab;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null)
                {
                    break;
                }
            }
            methods[key] = found;
            return found;
        }

        static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo method = FindMethod(mb.GetType(), name);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(mb, method.GetParameters().Length == 0 ? null : args);
            }
            catch (Exception ex)
            {
                WriteException(ex);
                return null;
            }
        }

        static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Call(mb, "OnEnable");
            }
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToList())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.awoken)
                {
                    Awaken(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                WakeTree(child.gameObject);
            }
        }

        internal static List<GameObject> HierarchyActive(GameObject go)
        {
            List<GameObject> found = new List<GameObject>();
            Collect(go, found);
            return found;
        }

        static void Collect(GameObject go, List<GameObject> found)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            found.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, found);
            }
        }

        /// <summary>Objects that became active wake up or get OnEnable; ones that went inactive
        /// lose their coroutines.</summary>
        internal static void ActiveChanged(GameObject go, List<GameObject> before)
        {
            if (loading || go.IsPrefab || go.destroyed)
            {
                return;
            }
            List<GameObject> after = HierarchyActive(go);
            // Objects that go inactive only lose their coroutines in this stub. Unity also sends
            // OnDisable to their enabled scripts, and nothing here ever sends OnDisable.
            foreach (GameObject g in before.Except(after))
            {
                foreach (Coroutine co in routines)
                {
                    if (co.owner.gameObject == g)
                    {
                        co.finished = true;
                    }
                }
            }
            foreach (GameObject g in after.Except(before).ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed)
                    {
                        continue;
                    }
                    if (!mb.awoken)
                    {
                        Awaken(mb);
                    }
                    else if (mb.enabled)
                    {
                        Call(mb, "OnEnable");
                    }
                }
            }
        }

        internal static void ComponentEnabled(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && !loading && mb.awoken && !mb.gameObject.IsPrefab && mb.gameObject.activeInHierarchy)
            {
                Call(mb, "OnEnable");
            }
        }

        /// <summary>Adds a component, and first any component its RequireComponent names.</summary>
        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in req.types)
                {
                    if (needed != null && go.components.All(c => c.destroyed || !needed.IsInstanceOfType(c)))
                    {
                        AddComponent(go, needed);
                    }
                }
            }
            Component comp = AttachNew(go, type);
            MonoBehaviour mb = comp as MonoBehaviour;
            if (mb != null && !loading && !go.IsPrefab && go.activeInHierarchy)
            {
                Awaken(mb);
            }
            return comp;
        }

        static Component AttachNew(GameObject go, Type type)
        {
            Component comp = (Component)Activator.CreateInstance(type, true);
            comp.Attach(go);
            go.components.Add(comp);
            components.Add(comp);
            return comp;
        }

        internal static void DestroyLater(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        /// <summary>
        /// Destruction here only flags the object, its components and its children, and unhooks it
        /// from its parent. No OnDisable or OnDestroy reaches the destroyed scripts, unlike Unity,
        /// which calls OnDestroy on awakened scripts and OnDisable on enabled, active ones.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                go.destroyed = true;
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                comp.gameObject.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            routines.RemoveAll(co => co.finished || co.owner.destroyed);
            invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Write("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!", true);
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
            routines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception ex)
            {
                WriteException(ex);
                co.finished = true;
                return;
            }
            if (!more || co.finished)
            {
                co.finished = true;
                return;
            }
            // Only a yielded WaitForSeconds makes the coroutine wait for a time here. Every other
            // yielded value, including a nested coroutine, WaitUntil or WaitForEndOfFrame, resumes
            // on the next frame. Unity instead waits for a nested coroutine to finish and for a
            // WaitUntil predicate to hold.
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            co.resumeFrame = FrameCount + 1;
            co.resumeAt = wait != null ? Time.time + wait.seconds : float.NegativeInfinity;
        }

        static void RunRoutines()
        {
            foreach (Coroutine co in routines.ToList())
            {
                if (co.finished)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.finished = true;
                    continue;
                }
                if (FrameCount >= co.resumeFrame && Time.time >= co.resumeAt - 1e-4f)
                {
                    Advance(co);
                }
            }
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in routines)
            {
                if (co.owner == owner && (name == null || co.methodName == name))
                {
                    co.finished = true;
                }
            }
        }

        internal static void ScheduleInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, due = Time.time + time, dueFrame = FrameCount + 1 });
        }

        internal static void CancelInvokes(MonoBehaviour owner)
        {
            foreach (PendingInvoke call in invokes)
            {
                if (call.owner == owner)
                {
                    call.cancelled = true;
                }
            }
        }

        static void RunInvokes()
        {
            List<PendingInvoke> due = invokes
                .Where(i => !i.cancelled && FrameCount >= i.dueFrame && Time.time >= i.due - 1e-4f)
                .OrderBy(i => i.due)
                .ToList();
            foreach (PendingInvoke call in due)
            {
                if (call.cancelled || call.owner.destroyed)
                {
                    continue;
                }
                call.cancelled = true;
                Call(call.owner, call.method);
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        /// <summary>Colliders that start or stop overlapping a trigger tell the scripts of both
        /// objects. Colliders of one object hierarchy never trigger each other.</summary>
        static void Triggers()
        {
            List<Collider> live = LiveColliders();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            foreach (Collider trigger in live.Where(c => c.isTrigger))
            {
                foreach (Collider other in live)
                {
                    // A pair forms from overlap alone, checked once per rendered frame. Unity
                    // sends trigger messages from its physics step, and only when at least one of
                    // the two colliders has a Rigidbody; this stub never checks for one.
                    if (other == trigger || other.transform.root == trigger.transform.root || !Physics.Overlap(trigger, other))
                    {
                        continue;
                    }
                    bool first = trigger.instanceId < other.instanceId || !other.isTrigger;
                    now.Add(first ? Tuple.Create(trigger, other) : Tuple.Create(other, trigger));
                }
            }
            foreach (Tuple<Collider, Collider> pair in now.Where(p => !touching.Contains(p)).ToList())
            {
                SendTrigger(pair.Item1, pair.Item2, "OnTriggerEnter");
                SendTrigger(pair.Item2, pair.Item1, "OnTriggerEnter");
            }
            foreach (Tuple<Collider, Collider> pair in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (pair.Item1.Live && pair.Item2.Live)
                {
                    SendTrigger(pair.Item1, pair.Item2, "OnTriggerExit");
                    SendTrigger(pair.Item2, pair.Item1, "OnTriggerExit");
                }
            }
            touching = now;
        }

        static void SendTrigger(Collider self, Collider other, string message)
        {
            foreach (Component c in self.gameObject.components.ToList())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.destroyed)
                {
                    Call(mb, message, other);
                }
            }
        }

        /// <summary>A live copy of a prefab or scene object: the whole hierarchy, every component,
        /// fields copied, arrays and lists copied, and references inside the hierarchy pointing at
        /// the copies.</summary>
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject;
            if (source == null)
            {
                source = ((Component)original).gameObject;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component[]> pairs = new List<Component[]>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map, pairs);
                copy.name = source.name + "(Clone)";
                copy.transform.position = position;
                copy.transform.rotation = rotation;
                foreach (Component[] pair in pairs)
                {
                    CopyFields(pair[0], pair[1], map);
                }
            }
            finally
            {
                loading = wasLoading;
            }
            if (!loading)
            {
                WakeTree(copy);
            }
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.parent = parent;
                copy.transform.localPosition = source.transform.localPosition;
                copy.transform.localRotation = source.transform.localRotation;
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component made = AttachNew(copy, c.GetType());
                map[c] = made;
                pairs.Add(new[] { c, made });
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour))
                {
                    continue;
                }
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsEngineType(t) && !IsSerialized(field))
                    {
                        continue;
                    }
                    field.SetValue(copy, CloneValue(field.GetValue(source), map, 0));
                }
            }
        }

        static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsNotSerialized)
            {
                return false;
            }
            if (typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                return false;
            }
            return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            Object obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            UnityEvent ev = value as UnityEvent;
            if (ev != null)
            {
                UnityEvent copy = (UnityEvent)Activator.CreateInstance(ev.GetType());
                copy.CopyPersistent(ev);
                return copy;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CloneValue(item, map, depth));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && depth < 8 && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsInitOnly)
                    {
                        field.SetValue(copy, CloneValue(field.GetValue(value), map, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }

        static readonly Type[] placeholderTypes =
        {
            typeof(GameObject), typeof(Transform), typeof(Text), typeof(Button), typeof(Image), typeof(Slider),
            typeof(Toggle), typeof(InputField), typeof(CanvasGroup), typeof(AudioSource), typeof(AudioClip),
            typeof(Sprite), typeof(Material), typeof(MeshRenderer), typeof(SkinnedMeshRenderer),
            typeof(SpriteRenderer), typeof(Rigidbody), typeof(Animator), typeof(Animation), typeof(ParticleSystem)
        };

        /// <summary>What Unity's serializer guarantees for the project's scene fields: no null string,
        /// array or list, no null string in a string array, a new instance for a serializable class;
        /// and for scene content that is not written, a blank placeholder, the main camera, or the one
        /// instance of a project component type.</summary>
        static void ApplySerializer(List<GameObject> created)
        {
            foreach (GameObject go in created)
            {
                foreach (Component c in go.components.ToList())
                {
                    if (!(c is MonoBehaviour) || IsEngineType(c.GetType()))
                    {
                        continue;
                    }
                    for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (IsSerialized(field) && !leftEmpty.Contains(c.instanceId + "." + field.Name))
                            {
                                FillField(c, field);
                            }
                        }
                    }
                }
            }
        }

        static void FillField(Component owner, FieldInfo field)
        {
            Type type = field.FieldType;
            object value = field.GetValue(owner);
            string[] strings = value as string[];
            if (strings != null)
            {
                for (int i = 0; i < strings.Length; i++)
                {
                    strings[i] = strings[i] ?? string.Empty;
                }
                return;
            }
            if (value != null && !(value is Object && !(Object)value))
            {
                return;
            }
            // Unity's serializer leaves an unassigned object reference null. The fills below have
            // no Unity counterpart: the main camera for a Camera field, a placeholder for the
            // listed engine types, and the single live instance for a project component type.
            object fill = null;
            if (type == typeof(string))
            {
                fill = string.Empty;
            }
            else if (type.IsArray)
            {
                fill = Array.CreateInstance(type.GetElementType(), 0);
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                fill = Activator.CreateInstance(type);
            }
            else if (type == typeof(Camera))
            {
                fill = Camera.main;
            }
            else if (placeholderTypes.Contains(type))
            {
                fill = Placeholder(owner, field.Name, type);
            }
            else if (typeof(MonoBehaviour).IsAssignableFrom(type) && !(type.Namespace ?? string.Empty).StartsWith("UnityEngine"))
            {
                if (!owner.gameObject.IsPrefab)
                {
                    List<Component> candidates = LiveComponents(type, true);
                    fill = candidates.Count == 1 ? candidates[0] : null;
                }
            }
            else if (!typeof(Object).IsAssignableFrom(type) && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)
                && type.GetConstructor(Type.EmptyTypes) != null)
            {
                fill = Activator.CreateInstance(type);
            }
            if (fill != null)
            {
                field.SetValue(owner, fill);
            }
        }

        static object Placeholder(Component owner, string fieldName, Type type)
        {
            string name = owner.GetType().Name + "." + fieldName;
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            GameObject go = new GameObject(name);
            go.transform.parent = owner.transform;
            go.transform.localPosition = Vector3.zero;
            if (type == typeof(GameObject))
            {
                go.active = false;
                return go;
            }
            if (type == typeof(Transform))
            {
                return go.transform;
            }
            Component made = AttachNew(go, type);
            if (type == typeof(Button))
            {
                AttachNew(go, typeof(Image));
            }
            return made;
        }
    }
}
