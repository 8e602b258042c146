// Stand-in for the Unity player loop: the registry of live objects, script lifecycle (Awake, Start,
// Update, OnDestroy...), coroutines, end-of-frame destruction, OnMouseDown,
// and the host calls that drive it (EngineHost.BeginScene/EndScene/Step/Reset...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // Between these two the start builds the scene: Awake is held back, then runs for the
        // components of active objects in the order they were added.
        public static void BeginScene() { Engine.loading = true; }
        public static void EndScene()
        {
            Engine.loading = false;
            var all = new List<Component>();
            foreach (GameObject g in Engine.objects.ToArray()) if (g.activeInHierarchy) all.AddRange(g.comps);
            all.Sort((a, b) => a.seq.CompareTo(b.seq));
            foreach (Component c in all) if (!c.destroyed && !c.awoken && c.go.activeInHierarchy) Engine.WakeComponent(c);
        }

        // One frame: time, input, OnMouseDown, Start, Update, coroutines, destroys.
        public static void Step()
        {
            Time.Advance(FrameTime);
            Input.NextFrame();
            if (Input.GetMouseButtonDown(0)) Engine.MouseDown();
            MonoBehaviour[] bs = Engine.behaviours.ToArray();
            foreach (MonoBehaviour b in bs) if (!b.started && Engine.Ready(b)) { b.started = true; Engine.Call(b, Engine.START); }
            foreach (MonoBehaviour b in bs) if (b.started && Engine.Ready(b)) Engine.Call(b, Engine.UPDATE);
            WWW.CompletePending();
            Engine.RunRoutines();
            Engine.DestroyDue();
        }

        // Fingers on the screen from the next frame on (pixels, origin bottom-left); point i is finger i,
        // no points = no finger. The first finger is also the mouse.
        public static void SetTouches(params Vector2[] screenPoints) { Input.pending = screenPoints ?? new Vector2[0]; }
        // Input.GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key) => Input.keysNext.Add(key);

        public static void SendApplicationFocus(bool focus) => Engine.Broadcast(Engine.FOCUS, focus);
        public static void SendApplicationPause(bool pause) => Engine.Broadcast(Engine.PAUSE, pause);
        public static void SendApplicationQuit() => Engine.Broadcast(Engine.QUIT, null);
        // The layer table (index = layer number), as the project's tag manager has it.
        public static void SetLayers(params string[] names) => LayerMask.SetNames(names);

        // Drops every object (no callbacks) and all engine state, so a fresh scene can be built.
        public static void Reset()
        {
            foreach (GameObject g in Engine.objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
            Engine.objects.Clear(); Engine.behaviours.Clear(); Engine.routines.Clear(); Engine.doomed.Clear();
            Engine.loading = false;
            Time.Reset(); Input.Reset(); LayerMask.SetNames(null); PlayerPrefs.Unload(); WWW.Abandon();
            Random.InitState(RandomSeed); Screen.fullScreen = true;
            OpenedUrls.Clear(); StartedIntents.Clear(); Errors.Clear(); QuitRequested = false;
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        internal static bool loading;
        static long lastSeq;

        internal const int AWAKE = 0, START = 1, UPDATE = 2, DESTROY = 3, MOUSEDOWN = 4, FOCUS = 5, PAUSE = 6, QUIT = 7;
        /// <summary>
        /// This table holds only eight messages, and Step sends only Start and Update each frame;
        /// Unity also calls OnEnable, OnDisable, LateUpdate and FixedUpdate, which Step never
        /// calls.
        /// </summary>
        static readonly string[] names = { "Awake", "Start", "Update", "OnDestroy", "OnMouseDown", "OnApplicationFocus", "OnApplicationPause", "OnApplicationQuit" };
        static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<string, MethodInfo> named = new Dictionary<string, MethodInfo>();

        // A script's method of that name (any visibility, also inherited) with at most one parameter.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            if (named.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
            return named[key] = found;
        }
        static MethodInfo[] Methods(Type t)
        {
            if (!cache.TryGetValue(t, out MethodInfo[] ms))
            {
                ms = new MethodInfo[names.Length];
                for (int i = 0; i < names.Length; i++) ms[i] = FindMethod(t, names[i]);
                cache[t] = ms;
            }
            return ms;
        }
        internal static void Call(MonoBehaviour b, int which, object arg = null)
        {
            MethodInfo m = Methods(b.GetType())[which];
            if (m != null) Invoke(b, m, arg);
        }
        // Exceptions from scripts are logged and the frame goes on, as in Unity.
        internal static void Invoke(object target, MethodInfo m, object arg)
        {
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb) StartRoutine(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static void Attach(Component c, GameObject g)
        {
            c.go = g; c.seq = ++lastSeq; g.comps.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
        }
        internal static bool Ready(MonoBehaviour b) => !b.destroyed && b.awoken && b.on && b.go.activeInHierarchy;

        internal static void WakeComponent(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (c is MonoBehaviour mb) Call(mb, AWAKE);
        }
        static void Subtree(GameObject g, List<GameObject> l)
        {
            l.Add(g);
            foreach (Transform c in g.tf.children) if (c.go.selfActive) Subtree(c.go, l);
        }
        // g's hierarchy became active (Awake the first time) or inactive (coroutines stop).
        internal static void ActiveChanged(GameObject g, bool active)
        {
            var l = new List<GameObject>();
            Subtree(g, l);
            foreach (GameObject o in l)
                foreach (Component c in o.comps.ToArray())
                {
                    if (active) { if (!loading && !c.destroyed && o.activeInHierarchy) WakeComponent(c); }
                    else if (c is MonoBehaviour mb) StopAll(mb);
                }
        }

        internal static void Broadcast(int which, object arg)
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) if (!b.destroyed && b.awoken && b.go.activeInHierarchy) Call(b, which, arg);
        }

        // OnMouseDown goes to the topmost active object under the pointer with an enabled 2D collider.
        internal static void MouseDown()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Vector3 w = cam.ScreenToWorldPoint(Input.mousePosition);
            GameObject best = null; int bestLayer = 0, bestOrder = 0;
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                bool hit = false;
                foreach (Component c in g.comps) if (c is Collider2D col && col.enabled && col.OverlapPoint(w)) hit = true;
                if (!hit) continue;
                Renderer r = g.GetComponent<Renderer>();
                int layer = r != null ? SortingLayer.GetLayerValueFromID(r.sortingLayerID) : int.MinValue, order = r != null ? r.sortingOrder : int.MinValue;
                if (best == null || layer > bestLayer || layer == bestLayer && order >= bestOrder) { best = g; bestLayer = layer; bestOrder = order; }
            }
            if (best != null) foreach (Component c in best.comps.ToArray()) if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Call(mb, MOUSEDOWN);
        }

        // Coroutines: kind 0 = next frame, 1 = game seconds, 2 = another coroutine.
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
        {
            if (e == null) throw new NullReferenceException("routine is null");
            if (owner.go == null || !owner.go.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = e, owner = owner };
            routines.Add(c);
            Resume(c);
            return c;
        }
        static void Resume(Coroutine c)
        {
            for (;;)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (c.done) return;
                if (!more) { Finish(c); return; }
                object y = c.routine.Current;
                c.frame = Time.frameCount;
                Coroutine child = y as Coroutine;
                if (y is IEnumerator ie)
                {
                    child = new Coroutine { routine = ie, owner = c.owner };
                    routines.Add(child);
                    Resume(child);
                }
                if (child != null)
                {
                    if (child.done) continue;
                    child.waiters.Add(c); c.kind = 2; return;
                }
                var ws = y as WaitForSeconds;
                // Only WaitForSeconds, a Coroutine or a nested IEnumerator get their own wait
                // here, and any other yielded value resumes on the next frame; Unity instead
                // resumes WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate
                // after the physics step.
                if (ws != null) { c.kind = 1; c.until = Time.time + ws.seconds; }
                else c.kind = 0;
                return;
            }
        }
        static void Finish(Coroutine c)
        {
            c.done = true; routines.Remove(c);
            foreach (Coroutine w in c.waiters) if (!w.done) Resume(w);
        }
        internal static void StopRoutine(Coroutine c) { c.done = true; routines.Remove(c); }
        internal static void StopAll(MonoBehaviour mb) { foreach (Coroutine c in routines.ToArray()) if (c.owner == mb) StopRoutine(c); }
        internal static void RunRoutines()
        {
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && c.frame < Time.frameCount && (c.kind == 0 || c.kind == 1 && Time.time >= c.until)) Resume(c);
        }

        internal static void DestroyDue()
        {
            for (int i = 0; i < doomed.Count; i++)
                if (doomed[i].Value <= Time.time) { Object o = doomed[i].Key; doomed.RemoveAt(i--); DestroyNow(o); }
        }
        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject g) DestroyObject(g);
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) Dying(mb);
                c.go.comps.Remove(c); c.destroyed = true; c.OnEngineDestroy();
            }
            else { o.destroyed = true; o.OnEngineDestroy(); }
        }
        static void Dying(MonoBehaviour mb)
        {
            if (mb.awoken) Call(mb, DESTROY);
            StopAll(mb); behaviours.Remove(mb);
        }
        static void DestroyObject(GameObject g)
        {
            var l = new List<GameObject>();
            All(g, l);
            foreach (GameObject o in l)
                foreach (Component c in o.comps.ToArray()) if (c is MonoBehaviour mb) Dying(mb);
            g.tf.Attach(null);
            foreach (GameObject o in l)
            {
                o.destroyed = true; objects.Remove(o);
                foreach (Component c in o.comps) { c.destroyed = true; c.OnEngineDestroy(); }
                o.OnEngineDestroy();
            }
        }
        static void All(GameObject g, List<GameObject> l) { l.Add(g); foreach (Transform c in g.tf.children) All(c.go, l); }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance(float step)
        {
            frameCount++;
            // deltaTime is always the host's fixed step, and realtimeSinceStartup grows by that
            // same step; Unity measures deltaTime from the real frame duration and
            // realtimeSinceStartup from the wall clock.
            deltaTime = step; time += step; realtimeSinceStartup += step;
        }
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; frameCount = 0; }
    }
}
