// Stand-in for the Unity engine (UnityEngine): the engine's own loop (frames, lifecycle messages, destroy queue, scene loads), driven by the player and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances time by this fixed step, unlike Unity, where deltaTime follows the
        /// real time each frame took.
        /// </summary>
        public static float FrameStep = 1f / 30f;
        public static int FrameCount { get; private set; }
        public static bool DeferAwake;
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string ActiveScene = "";
        public static Func<string, Type, Object> MakeAsset;
        public static Action<string> Log = Console.WriteLine;
        public static List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<(AsyncOperation op, string scene, int startFrame)> sceneLoads = new List<(AsyncOperation, string, int)>();
        private static string pendingScene;
        private static AsyncOperation pendingSceneOp;

        // ---- the frame ----

        public static void Frame()
        {
            FrameCount++;
            Time.Advance(FrameStep);
            Input.BeginFrame();
            Physics2D.SendMouseDown();
            RunStarts();
            // FixedUpdate is sent exactly once per frame here, followed by one physics step. Unity
            // instead runs FixedUpdate on its own fixed timestep (0.02 s by default), which can
            // mean zero or several calls in one frame.
            Broadcast("FixedUpdate");
            Physics2D.Step();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Animator.RunClipEvents();
            Broadcast("LateUpdate");
            EndOfFrame();
            Input.EndFrame();
        }

        public static void RunSeconds(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-4f && !QuitRequested) Frame();
        }

        public static void Reset()
        {
            DeferAwake = false;
            // OnDestroy may create objects again (a singleton's Instance): a few passes destroy those too.
            for (int pass = 0; pass < 5; pass++)
            {
                List<GameObject> roots = objects.Where(g => !g.isDestroyed && g.transform.parentTransform == null).ToList();
                if (roots.Count == 0) break;
                foreach (GameObject go in roots) DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            pendingAwake.Clear();
            coroutines.Clear();
            invocations.Clear();
            destroyQueue.Clear();
            sceneLoads.Clear();
            pendingScene = null;
            pendingSceneOp = null;
            ActiveScene = "";
            FrameCount = 0;
            QuitRequested = false;
            Exceptions.Clear();
            Time.ResetClock();
            Input.ResetState();
            Physics2D.ResetState();
            PlayerPrefs.ClearCache();
            Resources.ClearCache();
            Social.ResetState();
            // Reset reseeds Random with a fixed 0, so every run draws the same sequence, whereas
            // Unity seeds its generator differently at each start.
            Random.Reseed(0);
            Object.ResetInstanceIds();
        }

        public static void FlushAwake()
        {
            bool defer = DeferAwake;
            DeferAwake = false;
            try
            {
                List<MonoBehaviour> list = pendingAwake.ToList();
                pendingAwake.Clear();
                foreach (MonoBehaviour mb in list)
                    if (Object.IsAlive(mb) && !mb.awoken && mb.gameObject.activeInHierarchy) Awaken(mb);
            }
            finally { DeferAwake = defer; }
        }

        // Marks a GameObject hierarchy as an asset (a prefab): never awoken, updated or found; only copied by Instantiate.
        public static void MarkAsAsset(GameObject root)
        {
            root.isAsset = true;
            root.keptOnLoad = true;
        }

        private static void RunStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.started || !mb.enabledLive || !Object.IsAlive(mb)) continue;
                // An object whose Destroy is pending (e.g. a second singleton) never starts.
                if (destroyQueue.Contains(mb) || destroyQueue.Contains(mb.gameObject)) continue;
                mb.started = true;
                object result = CallMessage(mb, "Start");
                if (result is IEnumerator routine && Object.IsAlive(mb) && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && mb.enabledLive && Object.IsAlive(mb)) CallMessage(mb, message);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (!Object.IsAlive(co.owner) || !co.owner.gameObject.activeInHierarchy) { co.Stop(); continue; }
                if (co.Ready()) co.Advance();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddCoroutine(Coroutine co) => coroutines.Add(co);

        private sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
        }

        private static readonly List<Invocation> invocations = new List<Invocation>();

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
            => invocations.Add(new Invocation { target = mb, method = method, due = Time.time + Math.Max(0f, delay), repeat = repeat });

        internal static void CancelInvokes(MonoBehaviour mb) => invocations.RemoveAll(i => i.target == mb);

        private static void RunInvokes()
        {
            invocations.RemoveAll(i => !Object.IsAlive(i.target));
            foreach (Invocation inv in invocations.ToList())
            {
                if (Time.time < inv.due - 1e-5f || !invocations.Contains(inv)) continue;
                inv.due += inv.repeat;
                if (Object.IsAlive(inv.target) && inv.target.gameObject.activeInHierarchy) CallMessage(inv.target, inv.method);
            }
        }

        private static void EndOfFrame()
        {
            foreach (var (op, scene, startFrame) in sceneLoads.ToList())
            {
                // Async load progress here only counts frames: it grows by 0.3 per frame since the
                // request and is capped at 0.9, so it reaches 0.3 after one frame and 0.9 after
                // three. Unity's progress follows the actual loading work. Activation also waits
                // until no other scene load is pending.
                op.progress = Math.Min(0.9f, (FrameCount - startFrame) * 0.3f);
                if (op.progress >= 0.9f && op.allowSceneActivation && pendingScene == null)
                {
                    sceneLoads.RemoveAll(s => s.op == op);
                    pendingScene = scene;
                    pendingSceneOp = op;
                }
            }
            while (destroyQueue.Count > 0)
            {
                List<Object> list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                AsyncOperation op = pendingSceneOp;
                pendingScene = null;
                pendingSceneOp = null;
                LoadSceneNow(scene);
                op?.Complete();
            }
            behaviours.RemoveAll(b => b.isDestroyed);
            objects.RemoveAll(g => g.isDestroyed);
        }

        // ---- scenes ----

        internal static void RequestScene(string name) => pendingScene = name;

        internal static AsyncOperation RequestSceneAsync(string name)
        {
            var op = new AsyncOperation();
            sceneLoads.Add((op, name, FrameCount));
            return op;
        }

        private static void LoadSceneNow(string name)
        {
            foreach (GameObject go in objects.Where(g => !g.isDestroyed && g.transform.parentTransform == null && !g.keptOnLoad).ToList())
                DestroyNow(go);
            ActiveScene = name;
            // A scene here is built by running the Action registered under its name in Scenes, not
            // loaded from a scene file as Unity does.
            if (Scenes.TryGetValue(name, out Action build)) build();
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        // ---- registry and lifecycle ----

        internal static void RegisterObject(GameObject go) => objects.Add(go);

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.isDestroyed).ToList();

        internal static bool NeedsRectTransform(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine.UI" || t == typeof(Canvas) || t == typeof(CanvasGroup)) return true;
            return false;
        }

        internal static void OnComponentCreated(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (DeferAwake) { pendingAwake.Add(mb); return; }
            if (mb.gameObject.activeInHierarchy) Awaken(mb);
        }

        private static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            CallMessage(mb, "Awake");
            if (Object.IsAlive(mb) && mb.enabled && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        private static void Enable(MonoBehaviour mb)
        {
            if (mb.enabledLive) return;
            mb.enabledLive = true;
            CallMessage(mb, "OnEnable");
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledLive) return;
            mb.enabledLive = false;
            CallMessage(mb, "OnDisable");
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || !Object.IsAlive(mb)) return;
            if (mb.enabled && mb.gameObject.activeInHierarchy) Enable(mb);
            else Disable(mb);
        }

        private static void Subtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children.ToList()) Subtree(child.gameObject, into);
        }

        // Applies a change (activation or parenting) and sends OnEnable/OnDisable (and a first Awake) where
        // an object's activeInHierarchy changed.
        internal static void ChangeActivation(GameObject root, Action change)
        {
            var subtree = new List<GameObject>();
            Subtree(root, subtree);
            List<bool> before = subtree.Select(g => g.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject go = subtree[i];
                if (go.isDestroyed) continue;
                bool now = go.activeInHierarchy;
                if (now == before[i]) continue;
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!Object.IsAlive(mb)) continue;
                    if (now)
                    {
                        if (!mb.awoken)
                        {
                            if (DeferAwake) { if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb); }
                            else Awaken(mb);
                        }
                        else if (mb.enabled && go.activeInHierarchy) Enable(mb);
                    }
                    else
                    {
                        Disable(mb);
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        // ---- destroying ----

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    var subtree = new List<GameObject>();
                    Subtree(go, subtree);
                    if (go.activeInHierarchy) ChangeActivation(go, () => go.activeSelfFlag = false);
                    foreach (GameObject g in subtree)
                        foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                        {
                            mb.StopAllCoroutines();
                            if (mb.awoken) CallMessage(mb, "OnDestroy");
                        }
                    go.transform.SetParentRaw(null);
                    foreach (GameObject g in subtree)
                    {
                        g.isDestroyed = true;
                        foreach (Component c in g.components) c.isDestroyed = true;
                    }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour m)
                    {
                        Disable(m);
                        m.StopAllCoroutines();
                        if (m.awoken) CallMessage(m, "OnDestroy");
                    }
                    c.gameObject?.components.Remove(c);
                    c.isDestroyed = true;
                    break;
                default:
                    obj.isDestroyed = true;
                    break;
            }
        }

        // ---- messages ----

        private static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

        private static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (messageCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            messageCache[key] = found;
            return found;
        }

        // Calls a message (private ones too) if the target's class has it; an exception is logged and kept.
        internal static object CallMessage(object target, string name, params object[] args)
        {
            MethodInfo m = FindMessage(target.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
                return null;
            }
        }

        // Sends a message to every MonoBehaviour of a GameObject.
        internal static void SendToObject(GameObject go, string name, params object[] args)
        {
            if (!Object.IsAlive(go) || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (Object.IsAlive(mb)) CallMessage(mb, name, args);
        }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Log("ERROR: " + e);
        }
    }
}
