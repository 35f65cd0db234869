// Stand-in for the Unity player loop: the frame loop that the start (player/) drives, messages found
// by name, invokes, coroutines, destruction, instantiation and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static bool loading;
        static List<GameObject> scene = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(MonoBehaviour mb, string method, float due, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<GameObject, bool> visible = new Dictionary<GameObject, bool>();
        static (string name, AsyncOperation op)? pendingLoad;

        // Scene builders, registered by the start under the names the scripts load.
        public static void AddScene(string name, Action build) => builders[name] = build;

        // Takes an object (and those under it) out of the scene: a prefab, only copied by Instantiate.
        public static void MakePrefab(GameObject go)
        {
            foreach (var g in go.Subtree()) { g.inScene = false; scene.Remove(g); }
        }

        // A fresh start: every object goes, kept ones too, with pending timers; then the scene is built.
        public static void Start(string name)
        {
            foreach (var g in scene) g.kept = false;
            invokes.Clear();
            coroutines.Clear();
            doomed.Clear();
            pendingLoad = null;
            Time.timeScale = 1;
            Application.quit = false;
            LoadScene(name);
        }

        // The object of that name, active or not: an active one first.
        public static GameObject FindAny(string name) =>
            scene.Where(g => g.name == name && !g.destroyed).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();

        static void LoadScene(string name)
        {
            foreach (var g in scene.Where(g => !g.kept).ToList()) Remove(g, false);
            scene.RemoveAll(g => g.destroyed);
            invokes.RemoveAll(i => i.mb.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
            Debug.Log("Scene loaded: " + name);
            loading = true;
            int first = scene.Count;
            try { builders[name](); }
            finally { loading = false; }
            foreach (var g in scene.Skip(first).ToList())
                if (g.activeInHierarchy) Activated(g);
        }

        // Runs `seconds` of frames.
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Step();
        }

        public static void Step()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtime += FrameTime;
            Time.frameCount++;
            var live = Live().ToList();
            var behaviours = live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => b.enabled && !b.started && b.owner.activeInHierarchy))
            {
                b.started = true;
                Send(b, "Start");
            }
            // Only Start and Update are sent each frame. Unlike Unity, this stub never calls
            // FixedUpdate or LateUpdate, and the physics below runs once per frame rather than on
            // a fixed timestep.
            foreach (var b in behaviours.Where(b => b.started))
                if (b.enabled && b.owner.activeInHierarchy) Send(b, "Update");
            RunInvokes();
            RunCoroutines();
            live = Live().ToList();
            Physics.Place(live);
            var agents = live.SelectMany(g => g.components.OfType<NavMeshAgent>()).ToList();
            foreach (var agent in agents) agent.Move(Time.deltaTime, agents);
            foreach (var body in live.SelectMany(g => g.components.OfType<Rigidbody>()).ToList()) body.transform.position += body.velocity * Time.deltaTime;
            Physics.Step(live);
            foreach (var animator in live.SelectMany(g => g.components.OfType<Animator>()).ToList()) animator.Advance(Time.deltaTime);
            CheckVisibility(live);
            EndOfFrame();
            Input.Clear();
        }

        internal static IEnumerable<GameObject> Live() => scene.Where(g => g.activeInHierarchy);

        internal static void Join(GameObject g)
        {
            g.inScene = true;
            scene.Add(g);
        }

        internal static void Keep(Object target)
        {
            var g = target is Component c ? c.gameObject : (GameObject)target;
            while (g.transform.parent != null) g = g.transform.parent.gameObject;
            foreach (var s in g.Subtree()) s.kept = true;
        }

        // Messages: found by name on the class and its base classes, with their argument or none.
        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static void Send(Component target, string name, object arg = null)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace?.Split('\n').FirstOrDefault()?.Trim()); }
        }

        // Sends to every script on the object, as Unity's SendMessage does.
        internal static void SendMessage(GameObject g, string name, object arg = null)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Send(b, name, arg);
        }

        internal static void Wake(Component c)
        {
            if (c is not Behaviour b) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b.owner.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void Activated(GameObject g)
        {
            if (loading || !g.inScene) return;
            foreach (var c in g.components.ToList())
            {
                if (!g.activeInHierarchy) return;
                Wake(c);
            }
        }

        internal static void Deactivated(GameObject g)
        {
            coroutines.RemoveAll(c => c.owner.owner == g);
            visible.Remove(g);
            if (loading) return;
            foreach (var b in g.components.OfType<Behaviour>().ToList())
                if (b.awoken && b.enabled) Send(b, "OnDisable");
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate) => invokes.Add((mb, method, Time.time + time, rate));

        internal static void CancelInvoke(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.mb == mb && i.method == method);

        static void RunInvokes()
        {
            foreach (var inv in invokes.Where(i => i.due <= Time.time).ToList())
            {
                int index = invokes.IndexOf(inv);
                if (index < 0) continue;
                if (inv.rate > 0) invokes[index] = (inv.mb, inv.method, inv.due + inv.rate, inv.rate);
                else invokes.RemoveAt(index);
                if (!inv.mb.destroyed) Send(inv.mb, inv.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var c = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb) => coroutines.RemoveAll(c => c.owner == mb);

        static void Resume(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
                more = false;
            }
            if (!more) { coroutines.Remove(c); return; }
            c.frame = Time.frameCount + 1;
            // Only WaitForSeconds and WaitForSecondsRealtime delay a coroutine beyond the next
            // frame. Any other yielded value, including a Coroutine or an IEnumerator, resumes
            // after one frame in this stub, whereas Unity waits for a yielded coroutine to finish.
            c.due = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            c.realDue = c.routine.Current is WaitForSecondsRealtime r ? Time.realtime + r.seconds : 0;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
                if (coroutines.Contains(c) && c.frame <= Time.frameCount && c.due <= Time.time + 1e-5f && c.realDue <= Time.realtime + 1e-5f) Resume(c);
        }

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj != null) doomed.Add((obj, Time.time + t));
        }

        static void EndOfFrame()
        {
            foreach (var d in doomed.Where(d => d.due <= Time.time).ToList())
            {
                doomed.Remove(d);
                if (d.obj is GameObject g) Remove(g, true);
                else if (d.obj is Component c && !c.destroyed) { c.destroyed = true; c.owner.components.Remove(c); }
            }
            scene.RemoveAll(g => g.destroyed);
            if (pendingLoad is { } load)
            {
                pendingLoad = null;
                LoadScene(load.name);
                load.op.isDone = true;
            }
        }

        static void Remove(GameObject g, bool detach)
        {
            if (g.destroyed) return;
            // Destroyed scripts get OnDisable but never OnDestroy in this stub, unlike Unity; this
            // applies both to Destroy and to objects removed by a scene load.
            if (g.activeInHierarchy) Deactivated(g);
            foreach (var s in g.Subtree().ToList())
            {
                s.destroyed = true;
                foreach (var c in s.components) c.destroyed = true;
                coroutines.RemoveAll(c => c.owner.owner == s);
                visible.Remove(s);
            }
            if (detach) g.transform.parent?.children.Remove(g.transform);
        }

        internal static void RequestLoad(string name, AsyncOperation op) => pendingLoad = (name, op);

        // Copies the object with its children and components (field values as they are).
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new List<GameObject>();
            var copy = Copy(original, null, copies);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var g in copies) Join(g);
            foreach (var g in copies)
                if (g.activeInHierarchy) Activated(g);
            return copy;
        }

        static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static GameObject Copy(GameObject original, Transform parent, List<GameObject> copies)
        {
            var g = new GameObject(original.name + (parent == null ? "(Clone)" : ""), false) { tag = original.tag, layer = original.layer, active = original.active };
            copies.Add(g);
            g.transform.parent = parent;
            g.transform.localPosition = original.transform.localPosition;
            g.transform.localRotation = original.transform.localRotation;
            foreach (var c in original.components.Where(c => c is not Transform))
            {
                // MemberwiseClone makes a shallow copy, so a field pointing at another object or
                // component inside the original hierarchy still points at the original. Unity's
                // Instantiate remaps such references to the copies.
                var cc = (Component)clone.Invoke(c, null);
                cc.owner = g;
                if (cc is Behaviour b) { b.awoken = false; b.started = false; }
                if (cc is Animator a) a.Reset();
                g.components.Add(cc);
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, g.transform, copies);
            return g;
        }

        // OnBecameVisible / OnBecameInvisible when an object's position enters or leaves the main camera's view.
        static void CheckVisibility(List<GameObject> live)
        {
            var cam = Camera.main;
            if (cam == null) return;
            foreach (var g in live)
            {
                if (!g.components.Any(c => c is MonoBehaviour && (Find(c.GetType(), "OnBecameVisible") != null || Find(c.GetType(), "OnBecameInvisible") != null))) continue;
                // This stub tests only the object's position against the main camera; Unity needs
                // a Renderer and checks whether its bounds are seen by any camera.
                bool now = cam.Sees(g.transform.position);
                visible.TryGetValue(g, out bool was);
                if (now == was) continue;
                visible[g] = now;
                SendMessage(g, now ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float due;
        internal float realDue;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Unlike WaitForSeconds, runs on in real time while timeScale is 0.
    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float time;
        public static int frameCount;
        internal static float realtime;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            // The mode argument is ignored, so Additive unloads the current scene just like
            // Single, unlike Unity.
            Engine.RequestLoad(sceneName, op);
            return op;
        }
    }
}
