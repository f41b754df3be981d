// Stand-in for the Unity player loop and its statics (UnityEngine): frame loop with a fixed
// Time.deltaTime, Awake/OnEnable/Start/Update by name, coroutines, scene loading, Input, Screen,
// Application, Debug, Camera. EngineHost is the door the player program (player/) drives it through.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<(string name, AsyncOperation op, int frame)> PendingLoads = new List<(string, AsyncOperation, int)>();
        internal static int PrefabDepth;
        internal static bool Building;
        internal static int FrameCount;
        internal static Phase CurrentPhase = Phase.Between;
        static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

        internal enum Phase { Fixed, Update, EndOfFrame, Between }

        internal static IEnumerable<T> FindAll<T>()
        {
            foreach (GameObject go in Objects.ToList())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (go is T g) { yield return g; continue; }
                foreach (Component c in go.m_Components.ToList())
                    if (c is T t && !c.m_Destroyed) yield return t;
            }
        }

        static MethodInfo FindMessage(Type type, string name)
        {
            if (Messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            return Messages[(type, name)] = found;
        }

        internal static void SendMessage(Behaviour b, string name)
        {
            MethodInfo m = FindMessage(b.GetType(), name);
            if (m == null) return;
            Guard(() => m.Invoke(b, null));
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                EngineHost.Errors.Add(inner.ToString());
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
            }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.m_Awoken || b.m_Destroyed) return;
            b.m_Awoken = true;
            SendMessage(b, "Awake");
            if (b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) SendMessage(b, "OnEnable");
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.m_Children.ToList())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        internal static void AwakenTree(GameObject root)
        {
            foreach (GameObject go in Tree(root))
                foreach (Component c in go.m_Components.ToList())
                    if (go.activeInHierarchy && !go.m_Destroyed) Awaken(c);
        }

        internal static void ActivationChanged(GameObject go, bool before)
        {
            if (go.m_IsPrefab || Building) return;
            bool after = go.activeInHierarchy;
            if (!before && after) AwakenOrEnable(go);
            if (before && !after)
            {
                var owners = new HashSet<GameObject>(Tree(go));
                foreach (Coroutine c in Coroutines)
                    if (owners.Contains(c.Owner.gameObject)) c.Done = true;
            }
        }

        static void AwakenOrEnable(GameObject root)
        {
            foreach (GameObject go in Tree(root))
                foreach (Component c in go.m_Components.ToList())
                {
                    if (!go.activeInHierarchy || go.m_Destroyed || !(c is Behaviour b)) continue;
                    if (!b.m_Awoken) Awaken(b);
                    else if (b.enabled) SendMessage(b, "OnEnable");
                }
        }

        static IEnumerable<Behaviour> LiveBehaviours() => FindAll<Behaviour>().Where(b => b.isActiveAndEnabled && b.m_Awoken);

        internal static void Frame()
        {
            // While a request is in flight a frame takes its real 1/60 s, so game-time timeouts match the clock.
            if (Networking.UnityWebRequest.Busy > 0) System.Threading.Thread.Sleep(1000 / 60);
            FrameCount++;
            Time.Advance();
            foreach (var load in PendingLoads.Where(l => l.frame < FrameCount).ToList())
            {
                PendingLoads.Remove(load);
                LoadScene(load.name);
                load.op.Finish();
            }
            // Only coroutines waiting for a fixed update resume in this phase, and it runs once
            // per frame; no FixedUpdate or LateUpdate message is ever sent, unlike Unity.
            Resume(Phase.Fixed);
            CurrentPhase = Phase.Update;
            foreach (Behaviour b in LiveBehaviours().Where(b => !b.m_Started).ToList())
                if (b.isActiveAndEnabled && !b.m_Started) { b.m_Started = true; SendMessage(b, "Start"); }
            foreach (Behaviour b in LiveBehaviours().Where(b => b.m_Started).ToList())
                if (b.isActiveAndEnabled) SendMessage(b, "Update");
            Resume(Phase.Update);
            DestroyPending();
            Resume(Phase.EndOfFrame);
            DestroyPending();
            CurrentPhase = Phase.Between;
            Input.EndFrame();
        }

        static void Resume(Phase phase)
        {
            CurrentPhase = phase;
            foreach (Coroutine c in Coroutines.ToList())
            {
                if (c.Done || c.Owner.m_Destroyed || !c.Owner.gameObject.activeInHierarchy) { c.Done = true; Coroutines.Remove(c); continue; }
                if (c.Ready(phase)) c.Step();
                if (c.Done) Coroutines.Remove(c);
            }
        }

        static void DestroyPending()
        {
            while (PendingDestroy.Count > 0)
            {
                Object o = PendingDestroy[0];
                PendingDestroy.RemoveAt(0);
                if (!o.m_Destroyed) o.DestroyNow();
            }
        }

        internal static void LoadScene(string name)
        {
            if (!Scenes.TryGetValue(name, out Action build))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            foreach (GameObject go in Objects.ToList())
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy) go.DestroyNow();
            int first = Objects.Count;
            List<GameObject> roots;
            Building = true;
            try
            {
                build();
                roots = Objects.Skip(first).Where(g => g.transform.parent == null).ToList();
                SceneFiller.Fill(roots);
            }
            finally { Building = false; }
            foreach (GameObject root in roots) AwakenTree(root);
        }
    }

    /// <summary>What the player program uses to drive the engine stand-in.</summary>
    public static class EngineHost
    {
        public static readonly List<string> Errors = new List<string>();
        public static TextWriter Log = Console.Out;

        public static void RegisterScene(string name, Action build) => Engine.Scenes[name] = build;
        public static void RegisterPrefab(string resourcesPath, GameObject prefab) => Resources.Prefabs[resourcesPath] = prefab;

        /// <summary>Builds a prefab: objects made inside are outside any scene and get no messages.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            Engine.PrefabDepth++;
            try
            {
                GameObject go = build();
                SceneFiller.Fill(new[] { go });
                return go;
            }
            finally { Engine.PrefabDepth--; }
        }

        public static void LoadScene(string name) => Engine.LoadScene(name);
        public static IEnumerable<(object target, string method)> Calls(UnityEngine.Events.UnityEventBase e) => e.Calls();
        public static void Frame() => Engine.Frame();
        public static int FrameCount => Engine.FrameCount;
        public static IEnumerable<GameObject> Roots => Engine.Objects.Where(g => !g.m_Destroyed && g.transform.parent == null).ToList();
        public static void Guard(Action action) => Engine.Guard(action);

        /// <summary>Runs frames until no load, request or short wait is pending; returns the frames run.</summary>
        public static int Settle(int maxFrames = 3000)
        {
            int n = 0, quiet = 0;
            while (n < maxFrames && quiet < 3)
            {
                Engine.Frame();
                n++;
                bool busy = Engine.PendingLoads.Count > 0 || Networking.UnityWebRequest.Busy > 0 || Engine.Coroutines.Any(c => !c.Done && c.Short);
                quiet = busy ? 0 : quiet + 1;
            }
            return n;
        }

        public static void PressKey(KeyCode key) => Input.Pressed.Add(key);
        public static Vector3 MousePosition { get => Input.mousePosition; set => Input.Mouse = value; }
        public static Touch[] Touches { get => Input.Touches; set => Input.Touches = value ?? new Touch[0]; }

        /// <summary>The user's pick in the gallery or the camera: a file, or null for cancel.</summary>
        public static bool PickFromGallery(string path) => Hand(ref NativeGallery.Pending, p => NativeGallery.Pending = p, path);
        public static bool TakePicture(string path) => Hand(ref NativeCamera.Pending, p => NativeCamera.Pending = p, path);

        static bool Hand<T>(ref T pending, Action<T> clear, string path) where T : Delegate
        {
            if (pending == null) return false;
            T callback = pending;
            clear(null);
            Guard(() => callback.DynamicInvoke(path));
            return true;
        }

        /// <summary>Destroys every object and forgets all state, as a fresh start of the app.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.Objects.ToList()) if (go.transform.parent == null) go.DestroyNow();
            Engine.Objects.Clear();
            Engine.PendingDestroy.Clear();
            Engine.Coroutines.Clear();
            Engine.PendingLoads.Clear();
            Engine.Scenes.Clear();
            Engine.FrameCount = 0;
            Resources.Clear();
            PlayerPrefs.Reload();
            NativeCamera.Reset();
            Time.Reset();
            Errors.Clear();
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour Owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        object _wait;
        int _yieldFrame;
        Engine.Phase _yieldPhase;
        float _resumeAt;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _stack.Push(routine);
        }

        internal bool Short => !(_wait is WaitForSeconds w) || w.Seconds < 1f;

        internal bool Ready(Engine.Phase phase)
        {
            bool later = _yieldFrame < Engine.FrameCount;
            switch (_wait)
            {
                case WaitForEndOfFrame _: return phase == Engine.Phase.EndOfFrame && (later || _yieldPhase < Engine.Phase.EndOfFrame);
                case WaitForFixedUpdate _: return phase == Engine.Phase.Fixed && later;
                case WaitForSeconds _: return phase == Engine.Phase.Update && later && Time.time >= _resumeAt;
                case AsyncOperation op: return phase == Engine.Phase.Update && op.isDone;
                case Coroutine other: return phase == Engine.Phase.Update && other.Done;
                default: return phase == Engine.Phase.Update && later;
            }
        }

        internal void Step()
        {
            while (!Done)
            {
                IEnumerator top = _stack.Peek();
                bool moved = false;
                Engine.Guard(() => moved = top.MoveNext());
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) Done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested) { _stack.Push(nested); continue; }
                _wait = top.Current;
                _yieldFrame = Engine.FrameCount;
                _yieldPhase = Engine.CurrentPhase;
                if (_wait is WaitForSeconds w) _resumeAt = Time.time + w.Seconds;
                return;
            }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress => isDone ? 1f : Progress;
        /// <summary>
        /// Progress stays at 0 until the operation finishes unless a subclass overrides it, whereas
        /// Unity reports a loading fraction while it works.
        /// </summary>
        internal virtual float Progress => 0f;
        internal void Finish() { isDone = true; }
    }

    public static class Time
    {
        /// <summary>
        /// Always 1/60 s, unlike Unity, where it is the measured length of the last frame; at frame
        /// 120, Time.time is 120 × 1/60 = 2 s.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        internal static float time { get; private set; }
        internal static void Advance() { time = Engine.FrameCount * deltaTime; }
        internal static void Reset() { time = 0; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        internal static Vector3 Mouse;
        internal static Touch[] Touches = new Touch[0];

        public static Vector3 mousePosition => Mouse;
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        public static int touchCount => Touches.Length;
        public static Touch GetTouch(int index) => Touches[index];

        internal static void EndFrame()
        {
            Down.Clear();
            Down.UnionWith(Pressed);
            Pressed.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size comes from environment variables, with a 1080 × 1920 fallback, not from a real
        /// display as in Unity.
        /// </summary>
        public static int width => Settings.Int("UNITY_SCREEN_WIDTH", 1080);
        public static int height => Settings.Int("UNITY_SCREEN_HEIGHT", 1920);
    }

    internal static class Settings
    {
        internal static string Get(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        internal static int Int(string name, int fallback) => int.TryParse(Get(name, null), out int v) ? v : fallback;
    }

    public static class Application
    {
        /// <summary>
        /// Stored only; the frame loop does not pace itself by it, unlike Unity.
        /// </summary>
        public static int targetFrameRate { get; set; }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.GetFullPath(Settings.Get("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Directory.GetCurrentDirectory(), "PersistentData")));
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// The address is only written to the log, whereas Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.Log.WriteLine("[OpenURL] " + url);
    }

    public sealed class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Log.WriteLine(message);
        public static void Log(object message, Object context) => EngineHost.Log.WriteLine(message);
        public static void LogWarning(object message) => EngineHost.Log.WriteLine("[Warning] " + message);
        internal static void LogError(object message) => EngineHost.Log.WriteLine("[Error] " + message);
    }

    /// <summary>No rendering: screen and world coordinates are the same.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// This gives whichever live Camera is found first, whereas Unity's main gives the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// Does nothing here, while Unity recomputes the layout of every canvas.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // An unknown scene name is caught only when the next frame loads it, and LoadScene
            // then throws out of Frame, whereas Unity logs an error and returns null at once.
            var op = new AsyncOperation();
            Engine.PendingLoads.Add((sceneName, op, Engine.FrameCount));
            return op;
        }
    }
}
