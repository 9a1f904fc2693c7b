// Stand-in for the Unity engine's player loop (engine not available here): the host steps frames at a fixed delta and
// this calls the scripts' messages by reflection, runs coroutines, destroys objects and loads the scenes the host registered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameTime = 0.02f;
        public static bool QuitRequested { get; internal set; }
        static int deferDepth, frame;
        static float fixedAhead; // scaled time not yet stepped by FixedUpdate, at most Unity's default Time.maximumDeltaTime
        static readonly List<Component> pending = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static readonly List<(int index, AsyncOperation op, bool additive, bool unload)> sceneOps = new List<(int, AsyncOperation, bool, bool)>();
        internal static int activeScene = -1, loadingScene = -1;

        internal static bool Deferring => deferDepth > 0;

        /// <summary>Destroys every object (OnDisable/OnDestroy run), clears routines, scenes and clock: a fresh engine.</summary>
        public static void Reset()
        {
            deferDepth = 0;
            foreach (GameObject go in GameObject.all.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            GameObject.all.Clear(); pending.Clear(); routines.Clear(); doomed.Clear(); scenes.Clear(); sceneOps.Clear();
            activeScene = loadingScene = -1; deferDepth = 0; QuitRequested = false; fixedAhead = 0f;
            Time.Reset();
            InputSystem.InputSystemDriver.Reset();
        }

        /// <summary>Registers what a scene holds: the action builds its objects, as loading the scene would.</summary>
        public static void RegisterScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        /// <summary>Runs the action with Awake/OnEnable held back until it returns, as a scene load or Instantiate does.</summary>
        public static void Build(Action build)
        {
            deferDepth++;
            try { build(); }
            finally { deferDepth--; if (deferDepth == 0) Flush(); }
        }

        /// <summary>Steps the player loop by the given number of frames.</summary>
        public static void Step(int frames = 1) { for (int i = 0; i < frames && !QuitRequested; i++) Frame(); }

        /// <summary>Steps frames until the given real seconds have passed.</summary>
        public static void Run(float seconds) => Step(Mathf.CeilToInt(seconds / FrameTime));

        static void Frame()
        {
            Time.Advance(FrameTime);
            frame++;
            foreach (Component c in Live()) if (c.awoken && !c.started && Enabled(c)) { c.started = true; Call(c, "Start"); }
            // Only the scripts' FixedUpdate messages run here. No physics simulation step follows
            // them, as one does in Unity.
            for (fixedAhead = Mathf.Min(fixedAhead + Time.deltaTime, 1f / 3f); fixedAhead >= Time.fixedDeltaTime; fixedAhead -= Time.fixedDeltaTime)
                foreach (Component c in Live()) if (c.started && Enabled(c)) Call(c, "FixedUpdate");
            foreach (Component c in Live()) if (c.started && Enabled(c)) Call(c, "Update");
            foreach (Routine r in routines.ToArray()) if (r.stepped < frame && r.Ready() && routines.Contains(r)) r.Step(); // one stopped meanwhile stays stopped; only a ready one is looked up
            foreach (Component c in Live()) if (c.started && Enabled(c)) Call(c, "LateUpdate");
            foreach (var d in doomed.ToArray()) if (d.due <= Time.time) { doomed.Remove(d); DestroyNow(d.obj); }
            SceneManagement.SceneManager.Progress();
        }

        static IEnumerable<Component> Live()
        {
            foreach (GameObject go in GameObject.all.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) if (!c.destroyed) yield return c;
        }
        static bool Enabled(Component c) => !(c is Behaviour b) || b.enabled;

        internal static void Added(Component c)
        {
            if (Deferring) pending.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }
        static void Flush()
        {
            var batch = pending.ToArray(); pending.Clear();
            foreach (Component c in batch) if (!c.destroyed && c.gameObject.activeInHierarchy && !c.awoken) Wake(c);
        }
        static void Wake(Component c)
        {
            c.awoken = true;
            Call(c, "Awake");
            if (!c.destroyed && Enabled(c) && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (Deferring) { if (nowActive) pending.AddRange(Subtree(go).SelectMany(g => g.components)); return; }
            foreach (GameObject g in Subtree(go))
                foreach (Component c in g.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (nowActive) { if (!c.awoken) Wake(c); else if (Enabled(c)) Call(c, "OnEnable"); }
                    else
                    {
                        if (c.awoken && Enabled(c)) Call(c, "OnDisable");
                        routines.RemoveAll(r => r.owner == c);
                    }
                }
        }
        // The objects under go whose activeInHierarchy follows go's (those active themselves).
        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        internal static void ScheduleDestroy(Object obj, float t) => doomed.Add((obj, Time.time + t));
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, go.activeInHierarchy);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                GameObject.all.Remove(go);
            }
            else if (obj is Component comp && !(obj is Transform)) { DestroyComponent(comp, comp.gameObject.activeInHierarchy); comp.gameObject.components.Remove(comp); }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (active && c.awoken && Enabled(c)) Call(c, "OnDisable");
            if (c.awoken) Call(c, "OnDestroy");
            routines.RemoveAll(r => r.owner == c);
            c.destroyed = true;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }
        internal static void Call(Component c, string name)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) Invoke(c, m, null);
        }
        internal static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(c, args);
                // Any message that returns an IEnumerator is started as a coroutine here, Update
                // included. Unity allows this for Start but reports an error for an Update
                // coroutine.
                if (result is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner, handle = new Coroutine(), root = routine };
            r.stack.Push(routine);
            routines.Add(r);
            r.Step();
            return r.handle;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Coroutine handle, IEnumerator routine) =>
            routines.RemoveAll(r => r.owner == owner && (handle == null && routine == null || r.handle == handle || r.root == routine) && r.Finish());

        class Routine
        {
            public MonoBehaviour owner; public Coroutine handle; public IEnumerator root;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            object wait; float until;
            public int stepped;
            public bool Finish() { handle.done = true; return true; }
            /// <summary>
            /// WaitForEndOfFrame falls to the last case and counts as ready at once. Such a routine
            /// resumes alongside those that yielded null, after Update and before LateUpdate, not
            /// after rendering as in Unity.
            /// </summary>
            public bool Ready() => wait switch
            {
                WaitForSeconds _ => Time.time >= until,
                WaitForSecondsRealtime _ => Time.realtimeSinceStartup >= until,
                Coroutine c => c.done,
                AsyncOperation op => op.isDone,
                _ => true,
            };
            public void Step()
            {
                wait = null;
                stepped = frame;
                while (stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    bool more;
                    try { more = top.MoveNext(); }
                    catch (Exception ex) { Debug.LogException(ex); stack.Clear(); break; }
                    if (!more) { stack.Pop(); continue; }
                    object cur = top.Current;
                    if (cur is IEnumerator nested) { stack.Push(nested); continue; }
                    wait = cur;
                    if (cur is WaitForSeconds w) until = Time.time + w.seconds;
                    else if (cur is WaitForSecondsRealtime wr) until = Time.realtimeSinceStartup + wr.seconds;
                    return;
                }
                routines.Remove(this);
                Finish();
            }
        }
    }
}
