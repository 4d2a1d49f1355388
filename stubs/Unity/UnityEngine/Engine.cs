// Stand-in for the Unity player loop (frames, lifecycle messages, deferred destroys, the error
// console), written for this project. The player program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Exceptions thrown by app callbacks and errors the engine logged, in order.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> prefabs = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        internal static long serial;
        internal static bool inFrame;

        /// <summary>Runs one frame of Time.deltaTime.</summary>
        public static void Frame()
        {
            if (inFrame) throw new InvalidOperationException("Engine.Frame called from inside a frame");
            inFrame = true;
            try
            {
                WWW.WaitAll();
                Input.BeginFrame();
                SceneManager.PerformPendingLoad();
                RunStarts();
                // FixedUpdate is sent exactly once per frame, after Start and before Update. Unity
                // runs it zero or more times per frame, depending on its fixed timestep and the
                // frame's real duration.
                ForEachStarted(c => c.FixedUpdate);
                ForEachStarted(c => c.Update);
                Coroutines.Tick();
                DG.Tweening.TweenRunner.Tick();
                UniRx.Timers.Tick();
                ForEachStarted(c => c.OnGUI);
                FlushDestroys();
                Input.EndFrame();
                Time.Advance();
            }
            finally
            {
                inFrame = false;
            }
        }

        /// <summary>True while a request, a scene load, a Start, a destroy, a coroutine, a tween or a timer is pending.</summary>
        public static bool Busy =>
            WWW.InFlight || SceneManager.pending != null || toDestroy.Count > 0
            || toStart.Any(b => !b.destroyed && b.gameObject.activeInHierarchy)
            || Coroutines.Any || DG.Tweening.TweenRunner.Any || UniRx.Timers.Any;

        /// <summary>Runs at least one frame, then frames until nothing is pending; returns the frames run.</summary>
        public static int RunUntilIdle(int maxFrames = 4000)
        {
            int frames = 0;
            do
            {
                Frame();
                frames++;
            } while (Busy && frames < maxFrames);
            return frames;
        }

        /// <summary>Live scene roots: persistent ones first, then the active scene's, in creation order.</summary>
        public static IEnumerable<GameObject> Roots()
        {
            return roots.Where(r => r.persistent).OrderBy(r => r.serial)
                .Concat(roots.Where(r => !r.persistent).OrderBy(r => r.serial)).ToList();
        }

        /// <summary>Destroys every object and clears all engine and stand-in state, as a fresh process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.Concat(prefabs).ToList()) DestroyNow(go);
            roots.Clear();
            prefabs.Clear();
            behaviours.Clear();
            toStart.Clear();
            toDestroy.Clear();
            Coroutines.Clear();
            DG.Tweening.TweenRunner.Clear();
            UniRx.Timers.Clear();
            WWW.ForgetInFlight();
            SceneManager.Reset();
            Input.Reset();
            TouchScreenKeyboard.Reset();
            cn.sharesdk.unity3d.ShareSDK.ResetState();
            VoxelBusters.NativePlugins.MediaLibrary.PickedImagePath = null;
            JPush.JPushBinding.Reset();
            Time.Reset();
            Random.Reset();
            Application.ResetPath();
            PlayerPrefs.Forget();
            Errors.Clear();
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        internal static void LogError(string message)
        {
            Errors.Add(new InvalidOperationException(message));
            Console.Error.WriteLine("Error: " + message);
        }

        internal static void Call(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        // ---- lifecycle messages, found by reflection like Unity (cached per type) ----

        sealed class Messages
        {
            public MethodInfo Awake, Start, Update, FixedUpdate, OnGUI, OnDestroy, OnApplicationFocus;
        }

        static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();

        static Messages MessagesOf(MonoBehaviour b)
        {
            Type type = b.GetType();
            if (!messageCache.TryGetValue(type, out Messages m))
            {
                m = new Messages
                {
                    Awake = FindMessage(type, "Awake"),
                    Start = FindMessage(type, "Start"),
                    Update = FindMessage(type, "Update"),
                    FixedUpdate = FindMessage(type, "FixedUpdate"),
                    OnGUI = FindMessage(type, "OnGUI"),
                    OnDestroy = FindMessage(type, "OnDestroy"),
                    OnApplicationFocus = FindMessage(type, "OnApplicationFocus", typeof(bool)),
                };
                messageCache[type] = m;
            }
            return m;
        }

        static MethodInfo FindMessage(Type type, string name, params Type[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, flags, null, args, null);
                if (m != null) return m;
            }
            return null;
        }

        static void Send(MonoBehaviour b, MethodInfo method, params object[] args)
        {
            if (method == null) return;
            try
            {
                object result = method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            behaviours.Add(b);
            toStart.Add(b);
            Send(b, MessagesOf(b).Awake);
        }

        /// <summary>After an object's activity or parent changed: wake what became active, stop coroutines of what did not.</summary>
        internal static void HierarchyChanged(GameObject go)
        {
            if (go.activeInHierarchy) WakeTree(go);
            else Coroutines.StopInactive();
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) Wake(b);
            foreach (Transform child in go.rect.children.ToArray()) WakeTree(child.gameObject);
        }

        static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour b in toStart.ToArray())
                {
                    if (b.destroyed) { toStart.Remove(b); continue; }
                    if (!b.gameObject.activeInHierarchy) continue;
                    toStart.Remove(b);
                    b.started = true;
                    Messages m = MessagesOf(b);
                    // Every behaviour is sent OnApplicationFocus(true) just before its Start,
                    // including ones created long after start-up. Unity sends this message to
                    // behaviours when the application's focus changes.
                    Send(b, m.OnApplicationFocus, true);
                    Send(b, m.Start);
                    again = true;
                }
            }
        }

        static void ForEachStarted(Func<Messages, MethodInfo> pick)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                MethodInfo method = pick(MessagesOf(b));
                if (method != null && b.started && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, method);
            }
        }

        // ---- roots and destroys ----

        internal static void AddRoot(GameObject go)
        {
            if (!go.asset && !roots.Contains(go)) roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || toDestroy.Contains(obj)) return;
            toDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyTree(go);
                    Transform t = go.transform;
                    if (t.parentT != null) t.parentT.children.Remove(t);
                    roots.Remove(go);
                    prefabs.Remove(go);
                    break;
                case Transform _:
                    LogError("Destroying the Transform component is not allowed: " + obj.name);
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (IDisposable d in go.disposeOnDestroy.ToArray()) Call(d.Dispose);
            go.disposeOnDestroy.Clear();
            foreach (Transform child in go.rect.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (b.awoken) Send(b, MessagesOf(b).OnDestroy);
                behaviours.Remove(b);
                toStart.Remove(b);
                Coroutines.StopOwnedBy(b);
            }
            c.destroyed = true;
        }
    }
}
