// Stand-in for the Unity engine: the frame loop, script messages, coroutines, invokes, Instantiate, Destroy and scenes. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Unity's frame time varies with the frame rate. Here each Step adds a fixed 0.02 s, so
        /// Time.time is FrameCount × 0.02, for example 1.0 at frame 50.
        /// </summary>
        public const float DeltaTime = 0.02f;
        public static int FrameCount { get; private set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool inFrame;
        internal static int queuedScene = -1;
        static int defer;
        static readonly HashSet<GameObject> pending = new HashSet<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object o, float at)> doomed = new List<(Object, float)>();
        class Invocation { public MonoBehaviour mb; public string name; public float at, rate; public int frame; public bool dead; }

        public static GameObject CreatePrefab(string name) => new GameObject(name, false, false);

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / DeltaTime - 1e-3); n > 0 && !Application.quitRequested; n--) Step();
        }

        public static void Step()
        {
            FrameCount++;
            Time.time = FrameCount * DeltaTime;
            Input.NewFrame();
            inFrame = true;
            try
            {
                var ms = Scripts();
                foreach (var m in ms) if (m.running && !m.started) { m.started = true; Send(m, "Start"); }
                foreach (var m in ms) if (m.running && m.started) Send(m, "Update");
                foreach (var m in ms) if (m.running && m.started) Send(m, "LateUpdate");
                // Coroutines resume here after LateUpdate. Unity resumes yield null and
                // WaitForSeconds after Update and before LateUpdate.
                foreach (var c in coroutines.ToArray())
                {
                    if (c.done) continue;
                    if (c.owner.destroyed || !c.owner.go.activeInHierarchy) Finish(c);
                    else if (FrameCount >= c.frame && Due(c.at) && (c.wait == null || c.wait.done)) Advance(c);
                }
                foreach (var v in invokes.ToArray())
                {
                    if (v.dead || FrameCount < v.frame || !Due(v.at)) continue;
                    if (v.mb.destroyed) { v.dead = true; continue; }
                    if (v.rate > 0) v.at += v.rate; else v.dead = true;
                    if (!Send(v.mb, v.name)) Debug.LogError("Trying to Invoke method: " + v.mb.GetType().Name + "." + v.name + " couldn't be called.");
                }
                invokes.RemoveAll(v => v.dead);
                AI.NavMeshAgent.StepAll();
                Physics.StepTriggers();
                Networking.NetworkBehaviour.PollSyncVars();
                GUI.labels.Clear();
                foreach (var m in Scripts()) if (m.running && m.started) Send(m, "OnGUI");
                for (int i = 0; i < doomed.Count; i++)
                    if (Due(doomed[i].at)) { var o = doomed[i].o; doomed.RemoveAt(i--); DestroyNow(o); }
            }
            finally { inFrame = false; }
            if (queuedScene >= 0) { int s = queuedScene; queuedScene = -1; Load(s); }
        }

        public static void Reset()
        {
            defer = 0;
            Clear();
            FrameCount = 0;
            Time.time = 0;
            Input.Clear();
            Cursor.current = null;
            GUI.labels.Clear();
            Application.quitRequested = false;
        }

        static void Clear()
        {
            foreach (var g in objects.ToArray()) if (g.tr.par is null) Kill(g);
            foreach (var g in objects.ToArray()) Kill(g);
            coroutines.Clear(); invokes.Clear(); doomed.Clear(); pending.Clear();
            Physics.contacts.Clear();
            queuedScene = -1;
            Networking.NetworkServer.ResetState();
        }

        internal static void Load(int index)
        {
            Clear();
            SceneManager.active = index;
            if (!SceneManager.builders.TryGetValue(index, out var build)) { Debug.LogError("Scene " + index + " is not registered."); return; }
            defer++;
            try { build(); } finally { defer--; }
            Flush();
        }

        static bool Due(float at) => Time.time >= at - 1e-4f;

        static List<MonoBehaviour> Scripts()
        {
            var l = new List<MonoBehaviour>();
            foreach (var g in objects) foreach (var c in g.comps) if (c is MonoBehaviour m && m.running) l.Add(m);
            return l;
        }

        internal static List<GameObject> Live() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        internal static T[] FindAll<T>() where T : Object =>
            typeof(T) == typeof(GameObject) ? Live().Cast<T>().ToArray() : Live().SelectMany(g => g.comps.OfType<T>()).ToArray();

        // ---- activation: Awake / OnEnable / OnDisable ----
        internal static void Refresh(GameObject g)
        {
            if (g is null || g.destroyed || g.dying) return;
            if (defer > 0) { pending.Add(g); return; }
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m) RefreshOne(m);
            foreach (var k in g.tr.kids.ToArray()) Refresh(k.go);
        }

        static void RefreshOne(MonoBehaviour m)
        {
            var g = m.go;
            if (m.destroyed || g.dying) return;
            if (g.inScene && g.activeInHierarchy && !m.awoken) { m.awoken = true; Send(m, "Awake"); }
            bool live = g.inScene && g.activeInHierarchy && !m.destroyed && !g.dying, on = live && m.on;
            if (on && !m.running) { m.running = true; Send(m, "OnEnable"); }
            else if (!on && m.running) { m.running = false; Send(m, "OnDisable"); }
            if (!live) StopCoroutines(c => c.owner == m);
        }

        static void Flush()
        {
            if (defer > 0) return;
            while (pending.Count > 0)
            {
                var l = pending.OrderBy(g => g.id).ToList();
                pending.Clear();
                foreach (var g in l) Refresh(g);
            }
        }

        internal static void Reparented(GameObject g)
        {
            var p = g.tr.par;
            if (!(p is null) && p.go.inScene != g.inScene) SetScene(g, p.go.inScene);
            Refresh(g);
        }

        static void SetScene(GameObject g, bool scene)
        {
            g.inScene = scene;
            if (scene) objects.Add(g); else objects.Remove(g);
            foreach (var k in g.tr.kids) SetScene(k.go, scene);
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Method(Type t, string name, int argc)
        {
            if (methods.TryGetValue((t, name, argc), out var mi)) return mi;
            for (var k = t; mi == null && k != null && k != typeof(MonoBehaviour) && k != typeof(ScriptableObject) && k != typeof(Object); k = k.BaseType)
                mi = k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                      .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(t, name, argc)] = mi;
        }

        internal static bool Send(Object o, string name, params object[] args)
        {
            var mi = Method(o.GetType(), name, args.Length);
            if (mi == null) return false;
            try
            {
                var r = mi.Invoke(o, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (name == "Start" && r is IEnumerator e && o is MonoBehaviour m) StartCoroutine(m, e, null);
            }
            catch (Exception e) { Debug.LogError(e); }
            return true;
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator e, string method)
        {
            var c = new Coroutine { owner = m, routine = e };
            if (e == null || m.destroyed || !m.go.inScene || !m.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine " + (method ?? "") + " couldn't be started on '" + m.name + "' (inactive or no routine).");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            object y;
            try
            {
                if (!c.routine.MoveNext()) { Finish(c); return; }
                y = c.routine.Current;
            }
            catch (Exception e) { Debug.LogError(e); Finish(c); return; }
            if (c.done) return;
            c.frame = FrameCount + 1;
            c.at = y is WaitForSeconds w ? Time.time + w.seconds : 0;
            c.wait = y as Coroutine ?? (y is IEnumerator n ? StartCoroutine(c.owner, n, null) : null);
        }

        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }
        internal static void StopCoroutines(Func<Coroutine, bool> which) { foreach (var c in coroutines.Where(which).ToList()) Finish(c); }

        internal static void AddInvoke(MonoBehaviour m, string name, float t, float rate) =>
            invokes.Add(new Invocation { mb = m, name = name, at = Time.time + t, rate = rate, frame = FrameCount + 1 });
        internal static void CancelInvoke(MonoBehaviour m, string name) { foreach (var v in invokes) if (v.mb == m && (name == null || v.name == name)) v.dead = true; }

        // ---- destroy ----
        internal static void Destroy(Object o, float t)
        {
            if (o is null || o.destroyed) return;
            // Outside a frame, a zero-delay Destroy removes the object at once. Unity always
            // delays destruction until after the current Update loop.
            if (!inFrame && t <= 0) DestroyNow(o); else doomed.Add((o, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g) Kill(g);
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour m)
                {
                    if (m.running) { m.running = false; Send(m, "OnDisable"); }
                    if (m.awoken) Send(m, "OnDestroy");
                    StopCoroutines(x => x.owner == m);
                    CancelInvoke(m, null);
                }
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed || g.dying) return;
            var all = new List<GameObject>();
            void Walk(GameObject x) { all.Add(x); foreach (var k in x.tr.kids) Walk(k.go); }
            Walk(g);
            foreach (var x in all) x.dying = true;
            var ms = all.SelectMany(x => x.comps.OfType<MonoBehaviour>()).ToList();
            foreach (var m in ms) if (m.running) { m.running = false; Send(m, "OnDisable"); }
            foreach (var m in ms) if (m.awoken) Send(m, "OnDestroy");
            g.tr.par?.kids.Remove(g.tr);
            g.tr.par = null;
            foreach (var x in all) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; }
            objects.RemoveAll(x => x.destroyed);
            StopCoroutines(c => c.owner.destroyed);
            foreach (var v in invokes) if (v.mb.destroyed) v.dead = true;
        }

        // ---- Instantiate ----
        internal static T Clone<T>(T original, Vector3? pos, Quaternion? rot, Transform parent) where T : Object
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (original is ScriptableObject so)
            {
                var s = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                map[so] = s;
                Copy(so, s, map, 0);
                s.name = so.name + "(Clone)";
                Send(s, "Awake"); Send(s, "OnEnable");
                return (T)(Object)s;
            }
            var src = original as GameObject ?? (original as Component)?.go ?? throw new ArgumentException("Can't instantiate " + original.GetType().Name);
            GameObject root;
            defer++;
            try
            {
                root = Make(src, map);
                foreach (var kv in map)
                {
                    if (kv.Key is Transform a) { var b = (Transform)kv.Value; b.localPos = a.localPos; b.localRot = a.localRot; b.localScale = a.localScale; }
                    if (kv.Key is Behaviour x) ((Behaviour)kv.Value).on = x.on;
                    if (kv.Key is Component) Copy(kv.Key, kv.Value, map, 0);
                }
                root.name = src.name + "(Clone)";
                if (!(parent is null)) root.tr.SetParent(parent, false);
                if (pos.HasValue) root.tr.position = pos.Value;
                if (rot.HasValue) root.tr.rotation = rot.Value;
                Refresh(root);
            }
            finally { defer--; }
            Flush();
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }

        static GameObject Make(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, true, s.tr is RectTransform) { tag = s.tag, layer = s.layer, self = s.self };
            map[s] = g;
            map[s.tr] = g.tr;
            foreach (var c in s.comps)
                if (!(c is Transform)) { var n = (Component)Activator.CreateInstance(c.GetType(), true); g.Attach(n); map[c] = n; }
            foreach (var k in s.tr.kids) { var kg = Make(k.go, map); kg.tr.par = g.tr; g.tr.kids.Add(kg.tr); }
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type t)
        {
            if (fields.TryGetValue(t, out var f)) return f;
            var l = new List<FieldInfo>();
            for (var k = t; k != null && k != typeof(object) && k != typeof(Object) && k != typeof(Component) && k != typeof(Behaviour)
                     && k != typeof(MonoBehaviour) && k != typeof(ScriptableObject) && k != typeof(Transform); k = k.BaseType)
                foreach (var fi in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!fi.IsDefined(typeof(NonSerializedAttribute)) && !fi.IsInitOnly && (fi.IsPublic || fi.IsDefined(typeof(SerializeField))) && IsSerializable(fi.FieldType))
                        l.Add(fi);
            return fields[t] = l.ToArray();
        }

        static bool IsSerializable(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]))
            || (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"));

        static void Copy(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Duplicate(f.GetValue(from), map, depth));
        }

        static object Duplicate(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (depth > 10) return null;
            if (v is Array a)
            {
                var r = (Array)a.Clone();
                for (int i = 0; i < r.Length; i++) r.SetValue(Duplicate(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (v is IList list)
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in list) r.Add(Duplicate(x, map, depth + 1));
                return r;
            }
            var t = v.GetType();
            var c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            Copy(v, c, map, depth + 1);
            return c;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => EngineLoop.DeltaTime;
    }

    public static class Application
    {
        public static bool quitRequested;
        /// <summary>
        /// Only sets a flag that ends Run; Unity closes the player application.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal float at;
        internal int frame;
        internal Coroutine wait;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int active;
        public static void RegisterScene(int buildIndex, Action builder) { builders[buildIndex] = builder; }
        public static void LoadScene(int sceneBuildIndex)
        {
            // Outside a frame the scene loads at once; Unity's LoadScene completes in the next
            // frame.
            if (EngineLoop.inFrame) EngineLoop.queuedScene = sceneBuildIndex; else EngineLoop.Load(sceneBuildIndex);
        }
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
    }
}
