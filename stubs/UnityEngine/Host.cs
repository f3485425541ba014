// Stand-in for the Unity engine: lets the game's scripts run outside Unity; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's entry into the engine: builds a scene, runs frames in Unity's order and sets the input.
    /// A frame runs Start, the FixedUpdate steps, Update, Invoke, coroutines, animators, LateUpdate, then
    /// the destroys that are due.
    /// </summary>
    public static class Host
    {
        /// <summary>Length of one frame of unscaled time.</summary>
        public static float frameTime = 1f / 60f;
        /// <summary>Where Debug.Log writes; null drops the log.</summary>
        public static TextWriter log;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;
        /// <summary>Handheld.Vibrate calls.</summary>
        public static int vibrations;

        internal static int loading;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> scripts = new List<Component>();
        static readonly List<TrailRenderer> trails = new List<TrailRenderer>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(KeyCode key, bool pressed)> pendingKeys = new List<(KeyCode, bool)>();
        static Vector3 pendingMouse;

        /// <summary>Empties the world: every object is gone, the clock, input and registered assets are reset.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            scripts.Clear();
            trails.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingKeys.Clear();
            Resources.assets.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.mousePosition = pendingMouse = Vector3.zero;
            Time.timeRaw = Time.unscaledTimeRaw = Time.fixedTimeRaw = 0;
            Time.deltaRaw = Time.unscaledDeltaRaw = 0;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            AudioListener.volume = 1f;
            quitRequested = false;
            vibrations = 0;
            loading = 0;
        }

        /// <summary>Builds a scene: no Awake or OnEnable runs until the build ends, then they run for every active object.</summary>
        public static void Load(Action build)
        {
            loading++;
            try { build(); }
            finally { loading--; }
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && go.activeInHierarchy) Propagate(go, true);
        }

        /// <summary>An asset that Resources.Load returns for that path (prefabs have no files here).</summary>
        public static void AddResource(string path, Object asset) { Resources.assets[path] = asset; }

        /// <summary>The pointer's screen position from the next frame on.</summary>
        public static void SetMouse(Vector3 position) { pendingMouse = position; }

        /// <summary>Presses or releases a key (or mouse button) on the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed) { pendingKeys.Add((key, pressed)); }

        /// <summary>Runs frames for that many seconds of unscaled time, or until the game quits.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / frameTime);
            for (int i = 0; i < frames && !quitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaRaw = frameTime;
            // deltaTime is never capped here, so a large frameTime runs every due FixedUpdate step
            // in one frame; Unity caps deltaTime at Time.maximumDeltaTime.
            Time.deltaRaw = frameTime * Time.timeScale;
            Time.unscaledTimeRaw += frameTime;
            Time.timeRaw += Time.deltaRaw;

            Input.down.Clear();
            Input.up.Clear();
            Input.mousePosition = pendingMouse;
            foreach (var (key, pressed) in pendingKeys)
            {
                if (pressed && Input.held.Add(key)) Input.down.Add(key);
                if (!pressed && Input.held.Remove(key)) Input.up.Add(key);
            }
            pendingKeys.Clear();

            foreach (var s in scripts.ToArray())
            {
                if (!(s is MonoBehaviour b) || b.started || !b.awoken || !b.isActiveAndEnabled) continue;
                b.started = true;
                var start = FindMethod(b.GetType(), "Start");
                if (start != null && Call(b, start, null) is IEnumerator routine) StartCoroutine(b, routine);
            }

            while (Time.fixedTimeRaw + Time.fixedDeltaTime <= Time.timeRaw + 1e-7)
            {
                Time.fixedTimeRaw += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try { Tick("FixedUpdate"); }
                finally { Time.inFixedStep = false; }
            }

            Tick("Update");

            foreach (var inv in invokes.ToArray())
            {
                if (inv.at > Time.timeRaw + 1e-7) continue;
                invokes.Remove(inv);
                var m = inv.owner == null ? null : FindMethod(inv.owner.GetType(), inv.method);
                if (m != null) Call(inv.owner, m, null);
            }

            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                // Any other yielded value, null included, is ready on the next frame, after that
                // frame's Update and Invoke calls; in Unity, WaitForEndOfFrame resumes at the end
                // of the same frame and WaitForFixedUpdate right after the next physics step.
                bool ready = c.waitFor is WaitForSeconds ? Time.timeRaw + 1e-7 >= c.waitUntil
                    : c.waitFor is WaitForSecondsRealtime ? Time.unscaledTimeRaw + 1e-7 >= c.waitUntil
                    : c.waitFor is Coroutine other ? other.done
                    : Time.frameCount > c.waitFrame;
                if (ready) Step(c);
                if (c.done) coroutines.Remove(c);
            }

            foreach (var s in scripts.ToArray())
                if (s is Animator a && a.isActiveAndEnabled) a.Advance(Time.deltaTime);

            // A trail gains one point for every frame it emits, whether or not its object moved,
            // and never loses one; in Unity a trail adds points only after moving at least its
            // minimum vertex distance, and drops them once they are older than its time.
            foreach (var t in trails)
                if (!t.destroyed && t.enabled && t.emitting && t.gameObject.activeInHierarchy) t.positionCount++;

            Tick("LateUpdate");

            foreach (var d in destroys.ToArray())
            {
                if (d.at > Time.timeRaw + 1e-7) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            scripts.RemoveAll(s => s.destroyed);
            trails.RemoveAll(t => t.destroyed);
        }

        static void Tick(string message)
        {
            foreach (var s in scripts.ToArray())
            {
                if (!(s is MonoBehaviour b) || !b.started || !b.isActiveAndEnabled) continue;
                var m = FindMethod(b.GetType(), message);
                if (m != null) Call(b, m, null);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
                if (found != null) break;
            }
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a script's method; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Send(Behaviour b, string message)
        {
            if (!(b is MonoBehaviour)) return;
            var m = FindMethod(b.GetType(), message);
            if (m != null && m.GetParameters().Length == 0) Call(b, m, null);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour || c is Animator) scripts.Add(c);
            if (c is TrailRenderer t) trails.Add(t);
        }

        /// <summary>A component added at run time wakes at once if its object is active.</summary>
        internal static void Added(Component c)
        {
            if (loading > 0 || !(c is Behaviour b) || !c.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabledRaw && !b.destroyed) Send(b, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (loading == 0 && go.activeInHierarchy) Propagate(go, true);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (loading == 0 && go.activeInHierarchy != was) Propagate(go, !was);
        }

        /// <summary>Awake and OnEnable for each script that becomes active, OnDisable for each that stops being active.</summary>
        static void Propagate(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (active)
                {
                    if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                    if (b.enabledRaw && go.activeInHierarchy) Send(b, "OnEnable");
                }
                else if (b.awoken)
                {
                    if (b.enabledRaw) Send(b, "OnDisable");
                    if (b is MonoBehaviour mb) StopCoroutines(mb);
                }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfRaw && go.activeInHierarchy == active) Propagate(child.gameObject, active);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!moved) { c.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.waitUntil = Time.timeRaw + w.seconds;
                if (y is WaitForSecondsRealtime r) c.waitUntil = Time.unscaledTimeRaw + r.seconds;
                return;
            }
            c.done = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) { invokes.Add((owner, method, Time.timeRaw + time)); }

        internal static void ScheduleDestroy(Object obj, float t) { destroys.Add((obj, t > 0 ? Time.timeRaw + t : -1)); }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Propagate(go, false);
                Gone(go);
                go.transform.parentRaw?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabledRaw && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                if (c is Behaviour d && d.awoken) Send(d, "OnDestroy");
                // Any component is removed here, a Transform included; Unity refuses to destroy a
                // Transform and logs an error telling the caller to destroy the game object.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Gone(GameObject go)
        {
            foreach (var c in go.components)
            {
                if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
            foreach (var child in go.transform.children.ToArray()) Gone(child.gameObject);
        }
    }
}
