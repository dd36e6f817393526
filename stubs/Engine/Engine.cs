// Plain stand-in for the game engine's API: the frame loop (Engine.Step / Engine.Reset), script
// life cycle, coroutines, Invoke, Destroy, Time, Screen, Application and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const double Eps = 1e-5;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> _startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string name, double due)> _invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double due)> _destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        static double _fixedTime;

        // Raised once per frame with the scaled delta time, after Invokes and before LateUpdate.
        public static event Action<float> Tick;
        // Raised at the end of Reset.
        public static event Action Resetting;

        // One frame: Time, input, pending Start, FixedUpdate at each fixed step the frame's time covers,
        // Update, coroutines, Invokes, Tick, LateUpdate, due Destroys.
        public static void Step(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            RunStarts();
            // There is no maximumDeltaTime cap, so one long frame runs every fixed step it covers
            // (dt 1 with fixedDeltaTime 0.02 gives 50 FixedUpdate rounds), unlike Unity, which
            // limits how many fixed steps a single frame catches up.
            for (; _fixedTime + Time.fixedDeltaTime <= Time._time + Eps; _fixedTime += Time.fixedDeltaTime)
                foreach (var mb in Snapshot()) if (Runs(mb)) Call(mb, "FixedUpdate");
            foreach (var mb in Snapshot()) if (Runs(mb)) Call(mb, "Update");
            RunCoroutines();
            RunInvokes();
            try { Tick?.Invoke(Time.deltaTime); } catch (Exception e) { Debug.LogException(e); }
            foreach (var mb in Snapshot()) if (Runs(mb)) Call(mb, "LateUpdate");
            RunDestroys();
            _behaviours.RemoveAll(b => b._destroyed);
        }

        // For tests: drops every object and asset at once and puts time, input and logs back to the start.
        public static void Reset()
        {
            foreach (var go in _objects.ToArray()) if (go._transform._parent == null) DestroyNow(go);
            foreach (var go in _objects.ToArray()) DestroyNow(go);
            _objects.Clear(); _behaviours.Clear(); _startQueue.Clear();
            _coroutines.Clear(); _invokes.Clear(); _destroys.Clear();
            _fixedTime = 0;
            Resources.ResetAssets();
            Time.ResetTime();
            Input.ResetInput();
            Debug.Errors.Clear();
            Social.Scores.Clear();
            AndroidJavaObject.CallLog.Clear();
            Resetting?.Invoke();
        }

        // ---- registry ----
        internal static void Register(GameObject go) => _objects.Add(go);
        internal static IEnumerable<GameObject> AllObjects() => _objects.ToArray();
        internal static void RegisterBehaviour(MonoBehaviour mb) => _behaviours.Add(mb);
        static MonoBehaviour[] Snapshot() => _behaviours.ToArray();
        static bool Runs(MonoBehaviour mb) => !mb._destroyed && mb._onEnabled && mb._started;

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (_methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            return _methods[key] = found;
        }

        internal static object Call(MonoBehaviour mb, string name, object[] args = null)
        {
            var m = FindMethod(mb.GetType(), name, args?.Length ?? 0);
            if (m == null) return null;
            try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
        {
            if (go == null || !go.activeInHierarchy) return;
            // A name that no script on the object defines is skipped without a message, whereas
            // Unity's default RequireReceiver option logs an error when nothing receives it.
            foreach (var mb in go._components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb._destroyed) continue;
                if (hasValue && FindMethod(mb.GetType(), name, 1) != null) Call(mb, name, new[] { value });
                else Call(mb, name);
            }
        }

        // ---- life cycle ----
        // Brings every script under go in line with its state: Awake/OnEnable when it is live, OnDisable
        // (and coroutines stopped) when not. Re-checks after each call, since a callback may switch objects.
        internal static void SyncTree(GameObject go)
        {
            if (go == null || go._destroyed) return;
            if (go.IsLive)
            {
                foreach (var c in go._components.ToArray())
                {
                    if (!go.IsLive) return;
                    if (c is MonoBehaviour mb && !mb._destroyed) SyncBehaviour(mb);
                }
                foreach (var child in go._transform._children.ToArray())
                {
                    if (!go.IsLive) return;
                    if (child._parent == go._transform) SyncTree(child.gameObject);
                }
            }
            else
            {
                foreach (var c in go._components.ToArray())
                    if (c is MonoBehaviour mb) Disable(mb);
                foreach (var child in go._transform._children.ToArray()) SyncTree(child.gameObject);
            }
        }

        internal static void SyncBehaviour(MonoBehaviour mb)
        {
            if (!mb._awoken)
            {
                mb._awoken = true;
                Call(mb, "Awake");
                if (mb._destroyed || !mb.gameObject.IsLive) return;
            }
            if (mb.enabled && !mb._onEnabled)
            {
                mb._onEnabled = true;
                Call(mb, "OnEnable");
                if (!mb._started && !mb._startQueued) { mb._startQueued = true; _startQueue.Add(mb); }
            }
        }

        internal static void SyncEnabled(MonoBehaviour mb)
        {
            if (mb._destroyed || !mb.gameObject.IsLive) return;
            if (mb.enabled) SyncBehaviour(mb);
            else if (mb._onEnabled) { mb._onEnabled = false; Call(mb, "OnDisable"); }
        }

        static void Disable(MonoBehaviour mb)
        {
            StopCoroutines(mb, c => true);
            if (mb._onEnabled) { mb._onEnabled = false; Call(mb, "OnDisable"); }
        }

        static void RunStarts()
        {
            while (_startQueue.Count > 0)
            {
                var batch = _startQueue.ToArray();
                _startQueue.Clear();
                foreach (var mb in batch)
                {
                    mb._startQueued = false;
                    if (mb._destroyed || mb._started || !mb._onEnabled) continue;
                    mb._started = true;
                    if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, "Start");
                }
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (mb._destroyed || !mb.gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, root = routine, methodName = methodName };
            co.stack.Push(routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> match)
        {
            foreach (var co in _coroutines) if (co.owner == (object)mb && !co.done && match(co)) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                co.waitFor = null; co.waitUntil = 0;
                co.waitFrame = Time.frameCount + 1;
                switch (top.Current)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case WaitForSeconds w: co.waitUntil = Time._time + w.seconds; return;
                    case Coroutine other: co.waitFor = other; return;
                    // Any other yielded value waits one frame and resumes in the next frame's
                    // coroutine pass after Update, so yields that Unity resumes at the end of the
                    // frame or after a physics step are not timed that way here.
                    default: return; // null or anything else: one frame
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in _coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner._destroyed || !co.owner.gameObject.IsLive) { co.done = true; continue; }
                if (Time.frameCount < co.waitFrame || Time._time + Eps < co.waitUntil) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                Advance(co);
            }
            _coroutines.RemoveAll(c => c.done);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float delay)
        {
            if (FindMethod(mb.GetType(), name, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            _invokes.Add((mb, name, Time._time + delay));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name) =>
            _invokes.Any(i => i.mb == (object)mb && (name == null || i.name == name));

        internal static void CancelInvoke(MonoBehaviour mb, string name) =>
            _invokes.RemoveAll(i => i.mb == (object)mb && (name == null || i.name == name));

        static void RunInvokes()
        {
            _invokes.RemoveAll(i => i.mb._destroyed);
            foreach (var inv in _invokes.OrderBy(i => i.due).ToArray())
            {
                if (Time._time + Eps < inv.due) continue;
                int idx = _invokes.IndexOf(inv);
                if (idx < 0 || inv.mb._destroyed) continue; // cancelled meanwhile
                _invokes.RemoveAt(idx);
                Call(inv.mb, inv.name);
            }
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!obj) return;
            _destroys.Add((obj, Time._time + delay));
        }

        static void RunDestroys()
        {
            foreach (var d in _destroys.ToArray())
            {
                if (Time._time + Eps < d.due) continue;
                _destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj._destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    var all = new List<GameObject>();
                    void Collect(GameObject g) { all.Add(g); foreach (var c in g._transform._children.ToArray()) Collect(c.gameObject); }
                    Collect(go);
                    var scripts = all.SelectMany(g => g._components.OfType<MonoBehaviour>()).ToArray();
                    foreach (var mb in scripts) Disable(mb);
                    foreach (var mb in scripts) if (mb._awoken && !mb._destroyed) Call(mb, "OnDestroy");
                    if (go._destroyed) return;
                    go._transform._parent?._children.Remove(go._transform);
                    go._transform._parent = null;
                    foreach (var g in all)
                    {
                        g._destroyed = true;
                        foreach (var c in g._components) c._destroyed = true;
                        _objects.Remove(g);
                    }
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not allowed: " + t.name);
                    break;
                case Component comp:
                    if (comp is MonoBehaviour m)
                    {
                        Disable(m);
                        if (m._awoken && !m._destroyed) Call(m, "OnDestroy");
                    }
                    comp._gameObject?._components.Remove(comp);
                    comp._destroyed = true;
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }
    }

    public static class Time
    {
        internal static double _time, _realtime;
        public static float time => (float)_time;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup => (float)_realtime;
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            // realtimeSinceStartup advances only by the dt passed to Engine.Step, never by
            // wall-clock time, unlike Unity, which measures real elapsed time.
            _realtime += dt;
            _time += deltaTime;
            frameCount++;
        }

        internal static void ResetTime()
        {
            _time = _realtime = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        static Rect? _safeArea;
        /// <summary>
        /// Width and height can be set by the host here; in Unity they are read-only and report the
        /// real screen or window size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        // The whole screen unless the host sets one.
        public static Rect safeArea { get => _safeArea ?? new Rect(0, 0, width, height); set => _safeArea = value; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>
        /// The platform is Android unless the host changes it, whereas Unity's Application.platform
        /// is read-only and reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// OpenURL only writes a log line and opens nothing, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class Debug
    {
        // Errors and exceptions logged since start or Engine.Reset.
        public static List<string> Errors { get; } = new List<string>();
        public static TextWriter Output { get; set; } = Console.Out;

        public static void Log(object message) => Write("[Log] " + Text(message));
        public static void LogWarning(object message) => Write("[Warning] " + Text(message));
        public static void LogError(object message) { var l = "[Error] " + Text(message); Errors.Add(l); Write(l); }
        public static void LogException(Exception e)
        {
            // Only the first line of the stack trace is kept, joined to the message on a single
            // line, whereas Unity's console records the full trace.
            var frame = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            var l = "[Exception] " + e.GetType().Name + ": " + OneLine(e.Message) + (frame != null ? " (" + frame + ")" : "");
            Errors.Add(l);
            Write(l);
        }

        static string Text(object o) => OneLine(o is null ? "Null" : o.ToString());
        static string OneLine(string s) => s.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        static void Write(string line) { try { Output?.WriteLine(line); } catch (ObjectDisposedException) { } }
    }
}
