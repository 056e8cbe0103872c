// Stand-in for the Unity engine's player loop: scenes, frames, life cycle calls, coroutines, destroys (the engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Drives the simulated engine: the player registers scene builders, loads a scene and runs frames.</summary>
    public static class EngineLoop
    {
        public const float Step = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static RenderTexture renderSource, renderDestination;
        static bool inFrame;

        public static bool QuitRequested { get; internal set; }

        /// <summary>All objects in the scene (not destroyed, any active state).</summary>
        internal static IEnumerable<GameObject> LiveObjects => objects.Where(o => !o.destroyed).ToArray();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Switches scene now: destroys the objects not kept by DontDestroyOnLoad, then runs the scene's builder.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) { Debug.LogError($"Scene '{name}' is not registered"); return; }
            foreach (var root in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToArray()) DestroyNow(root);
            Application.loadedLevelName = name;
            build();
        }

        internal static void RequestScene(string name, AsyncOperation operation)
        {
            pendingScene = name;
            pendingOperation = operation;
        }

        /// <summary>One frame: pending scene switch, Start, input, Update, coroutines, physics, LateUpdate,
        /// OnRenderImage on cameras, end-of-frame destroys, then the clock advances.</summary>
        public static void Frame()
        {
            inFrame = true;
            if (pendingScene != null)
            {
                string name = pendingScene;
                var op = pendingOperation;
                pendingScene = null;
                pendingOperation = null;
                LoadScene(name);
                if (op != null) op.isDone = true;
            }
            for (bool any = true; any;)
            {
                any = false;
                foreach (var b in Behaviours())
                    if (b.live && !b.started) { b.started = true; any = true; Call(b, "Start"); }
            }
            Input.BeginFrame();
            foreach (var b in Behaviours()) if (b.live && b.started) Call(b, "Update");
            foreach (var c in coroutines.ToArray()) if (!c.done) Resume(c);
            coroutines.RemoveAll(c => c.done);
            Physics.Step(Time.deltaTime);
            foreach (var b in Behaviours()) if (b.live && b.started) Call(b, "LateUpdate");
            RenderCameras();
            var due = destroyQueue.Where(d => d.due <= Time.time).ToArray();
            destroyQueue.RemoveAll(d => d.due <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);
            Time.Advance(Step);
            inFrame = false;
        }

        /// <summary>Runs frames until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds - Step / 2;
            while (Time.realtimeSinceStartup < end) Frame();
        }

        /// <summary>Forgets all objects (they compare equal to null), scenes, coroutines, input and the cached
        /// prefs, and sets the clock back to zero.</summary>
        public static void Reset()
        {
            foreach (var o in objects)
            {
                o.destroyed = true;
                foreach (var c in o.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            pendingScene = null;
            pendingOperation = null;
            QuitRequested = false;
            Application.loadedLevelName = "";
            Time.Reset();
            PlayerPrefs.Forget();
            Input.BeginFrame();
            Input.BeginFrame();
        }

        static MonoBehaviour[] Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        static void RenderCameras()
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                var cam = go.GetComponent<Camera>();
                if (cam == null || !cam.enabled) continue;
                renderSource = renderSource ?? new RenderTexture();
                renderDestination = renderDestination ?? new RenderTexture();
                foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                    if (b.live) Call(b, "OnRenderImage", renderSource, renderDestination);
            }
        }

        // ---- life cycle ----

        /// <summary>Brings a component of an active scene object alive: Awake once, then OnEnable if enabled.</summary>
        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Call(b, "OnEnable");
            }
        }

        /// <summary>OnDisable for a live behaviour; its coroutines stop when its object went inactive.</summary>
        internal static void Sleep(Component c, bool objectInactive)
        {
            if (objectInactive && c is MonoBehaviour m) StopCoroutines(m);
            if (c is Behaviour b && b.live) { b.live = false; Call(b, "OnDisable"); }
        }

        /// <summary>The object became active (or inactive) in the hierarchy.</summary>
        internal static void SetLive(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
                if (!c.destroyed) { if (active) Wake(c); else Sleep(c, true); }
        }

        internal static void QueueDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.time + delay));

        /// <summary>Destroys at once: OnDisable, then OnDestroy, on the object's whole tree (or one component).</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of " + obj.name); return; }
            if (obj is Component c)
            {
                if (c.gameObject.inScene) { Sleep(c, true); if (c.awoken) Call(c, "OnDestroy"); }
                c.destroyed = true;
                c.gameObject.RemoveComponent(c);
                return;
            }
            if (!(obj is GameObject go)) { obj.destroyed = true; return; }
            var nodes = go.Subtree();
            var wasActive = nodes.Select(n => n.activeInHierarchy).ToArray();
            if (go.inScene)
            {
                for (int i = 0; i < nodes.Count; i++) if (wasActive[i]) SetLive(nodes[i], false);
                foreach (var n in nodes)
                    foreach (var comp in n.components.ToArray()) if (comp.awoken) Call(comp, "OnDestroy");
            }
            go.transform.parent?.children.Remove(go.transform);
            foreach (var n in nodes)
            {
                n.destroyed = true;
                foreach (var comp in n.components) comp.destroyed = true;
                objects.Remove(n);
            }
        }

        // ---- reflection calls ----

        /// <summary>Instance method of that name and parameter count at any access level, most derived first.</summary>
        static MethodInfo Method(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[key] = m;
        }

        /// <summary>Calls a message method if the component has one; an exception is logged. A returned
        /// IEnumerator (e.g. an IEnumerator Start) runs as a coroutine.</summary>
        static bool Call(Component c, string name, params object[] args)
        {
            var m = Method(c.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                if (m.Invoke(c, args) is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }

        /// <summary>SendMessage to one component: the method taking the value if it has one, else the one without.</summary>
        internal static bool CallMessage(Component c, string name, object value)
        {
            var m = Method(c.GetType(), name, 1);
            if (m != null)
            {
                var p = m.GetParameters()[0].ParameterType;
                if (value == null ? !p.IsValueType : p.IsInstanceOfType(value)) return Call(c, name, value);
            }
            return Call(c, name);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.inScene || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines) if (c.owner == owner) c.done = true;
        }

        /// <summary>Steps the coroutine while its wait is over: a nested IEnumerator is stepped at once and runs
        /// to its end first, then the coroutine goes on in a later frame; null (or any other value) waits for
        /// the next frame, WaitForSeconds scaled time.</summary>
        static void Resume(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
                if (c.ready != null && !c.ready()) return;
                c.ready = null;
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count > 0) { c.ready = NextFrame(); return; }
                    c.done = true;
                    return;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    case WaitForSeconds w:
                        float until = Time.time + w.seconds - Step / 1000;
                        c.ready = () => Time.time >= until;
                        break;
                    case AsyncOperation op: c.ready = () => op.isDone; break;
                    default: c.ready = NextFrame(); break;
                }
                return;
            }
        }

        static Func<bool> NextFrame()
        {
            int frame = inFrame ? Time.frameCount : Time.frameCount - 1;
            return () => Time.frameCount > frame;
        }
    }
}
