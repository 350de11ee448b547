// Stand-in for Unity's player loop: object registry, lifecycle messages, frames, coroutines and destruction.
// Engine.Step and the builder/prefab registries are stand-in-only API used by the host and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<CoroutineRun> coroutines = new List<CoroutineRun>();
        private static readonly List<(float time, Action action)> timers = new List<(float, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static int deferring;
        internal static bool BuildingAsset;

        /// <summary>Fixed frame time the frame driver uses.</summary>
        public static float DeltaTime = 1f / 30f;

        public static int FrameCount { get; private set; }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.isAsset).ToList(); }

        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToList(); }

        /// <summary>Creates a prefab template: kept across scenes, never awoken or updated, only instantiated.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            BuildingAsset = true;
            try { return new GameObject(name, components); }
            finally { BuildingAsset = false; }
        }

        /// <summary>Holds Awake/OnEnable until the whole batch of objects exists, as a scene load or Instantiate does.</summary>
        public static void Batch(Action build)
        {
            deferring++;
            try { build(); }
            finally
            {
                deferring--;
                if (deferring == 0) FlushAwake();
            }
        }

        private static void FlushAwake()
        {
            while (pendingAwake.Count > 0)
            {
                List<Behaviour> batch = pendingAwake.ToList();
                pendingAwake.Clear();
                batch.RemoveAll(b => b.gameObject.isAsset || b.destroyed || !b.gameObject.activeInHierarchy);
                foreach (AudioSource source in batch.OfType<AudioSource>()) source.Awake();
                foreach (MonoBehaviour mb in batch.OfType<MonoBehaviour>()) if (!mb.awoken) Wake(mb, false);
                foreach (MonoBehaviour mb in batch.OfType<MonoBehaviour>()) if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "OnEnable", null);
            }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour || c is AudioSource) || c.destroyed || c.gameObject.isAsset || !c.gameObject.activeInHierarchy) return;
            if (deferring > 0) { if (!pendingAwake.Contains((Behaviour)c)) pendingAwake.Add((Behaviour)c); return; }
            if (c is AudioSource source) source.Awake();
            else Wake((MonoBehaviour)c, true);
        }

        private static void Wake(MonoBehaviour mb, bool enable)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (enable && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "OnEnable", null);
        }

        private static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToList())
                foreach (GameObject g in Hierarchy(c.gameObject)) yield return g;
        }

        internal static void Activated(GameObject go)
        {
            if (go.isAsset) return;
            Batch(() =>
            {
                foreach (GameObject g in Hierarchy(go).Where(g => g.activeInHierarchy))
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) Awaken(b);
            });
        }

        internal static void Deactivated(GameObject go)
        {
            if (go.isAsset) return;
            foreach (GameObject g in Hierarchy(go).Where(g => g == go || g.activeSelf))
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    StopCoroutines(mb);
                    if (mb.enabled && mb.awoken) Call(mb, "OnDisable", null);
                }
            }
        }

        private static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message method by name as Unity does (any visibility, inherited), starting it as a coroutine when it yields.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        /// <summary>Runs the given number of frames: input messages, Start, Update, coroutines, LateUpdate, then destruction.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        private static void Frame()
        {
            FrameCount++;
            Time.deltaTime = DeltaTime;
            Time.time += DeltaTime;
            Input.DispatchMouse();
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started && Alive(mb))
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
            foreach (MonoBehaviour mb in live) if (mb.started && Alive(mb)) Call(mb, "Update", null);
            foreach ((float time, Action action) t in timers.Where(t => t.time <= Time.time).ToList())
            {
                timers.Remove(t);
                t.action();
            }
            foreach (CoroutineRun run in coroutines.ToList()) run.Advance();
            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "LateUpdate", null);
            // Rigidbody2D.Move is called once per frame, after LateUpdate, and no FixedUpdate is
            // ever sent. Unity instead runs its physics on a fixed timestep ahead of Update.
            Rigidbody2D.Move();
            Input.EndFrame();
            FlushDestroy();
        }

        private static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        private static List<MonoBehaviour> Live()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Alive).ToList();
        }

        /// <summary>
        /// The owner's active state is not checked, so a coroutine starts even on an inactive
        /// GameObject. Unity logs an error in that case and does not start it.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            CoroutineRun run = new CoroutineRun { Owner = owner };
            run.Stack.Push(routine);
            coroutines.Add(run);
            run.Advance();
            return run.Handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(r => r.Owner == (object)owner); }

        internal static void StopCoroutine(Coroutine c) { coroutines.RemoveAll(r => r.Handle == c); }

        private static void RemoveRun(CoroutineRun run) { coroutines.Remove(run); }

        internal static void InvokeLater(MonoBehaviour mb, string method, float time)
        {
            timers.Add((Time.time + time, () => { if (mb) Call(mb, method, null); }));
        }

        internal static void DestroyLater(Object obj, float t) { timers.Add((Time.time + t, () => Destroy(obj, false))); }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null) return;
            if (immediate) DestroyNow(obj);
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        /// <summary>Carries out the Destroy calls made so far, as the end of a frame does.</summary>
        public static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
                if (mb.awoken) Call(mb, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        /// <summary>Destroys every scene object not kept by DontDestroyOnLoad (a scene change).</summary>
        internal static void ClearScene()
        {
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keptOnLoad)) DestroyNow(go);
            pendingDestroy.Clear();
        }

        /// <summary>Sends a message to every live behaviour (OnApplicationQuit and the like).</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in Live()) Call(mb, message, arg);
        }

        /// <summary>Quits: OnApplicationQuit to every live behaviour.</summary>
        public static void Quit() { Broadcast("OnApplicationQuit"); }

        /// <summary>Forgets every scene object, coroutine and timer, keeping prefabs and assets (a new process).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => !g.isAsset).ToList())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            pendingAwake.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            timers.Clear();
            Time.time = 0;
            Input.Clear();
            SceneManagement.SceneManager.Reset();
            Resources.Reset();
        }

        private class CoroutineRun
        {
            public MonoBehaviour Owner;
            public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public readonly Coroutine Handle = new Coroutine();
            private float waitUntil;
            private Coroutine waitFor;
            private int frame = -1;

            public void Advance()
            {
                if (frame == FrameCount || Time.time < waitUntil) return;
                frame = FrameCount;
                if (waitFor != null && !waitFor.done) return;
                waitFor = null;
                while (Stack.Count > 0)
                {
                    IEnumerator top = Stack.Peek();
                    bool more;
                    try { more = top.MoveNext(); }
                    catch (Exception e) { Debug.LogException(e); Stack.Clear(); break; }
                    if (!more) { Stack.Pop(); continue; }
                    object y = top.Current;
                    if (y is WaitForSeconds w) { waitUntil = Time.time + w.seconds; return; }
                    if (y is IEnumerator nested) { Stack.Push(nested); continue; }
                    if (y is Coroutine c) { waitFor = c; return; }
                    // Any other yielded value, including WaitForEndOfFrame and WaitForFixedUpdate,
                    // just resumes on the next frame. Unity resumes those at the end of the
                    // current frame or after the next physics step.
                    return;
                }
                Handle.done = true;
                RemoveRun(this);
            }
        }
    }

    public class Coroutine
    {
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
