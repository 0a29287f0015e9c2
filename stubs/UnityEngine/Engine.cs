// Stand-in for Unity: the runtime that Unity's player runs (scene objects, the frame loop, messages,
// coroutines, Invoke, Instantiate and Destroy, scenes by build index). Only this stand-in has the
// Engine class; the Player drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every object, behaviour, coroutine, pending Invoke and deferred Destroy in static
    /// lists and advances them one frame at a time. Frame finishes any pending async scene load,
    /// ticks the Animators, then calls Start, FixedUpdate, Update, the due Invokes, ready
    /// coroutines and OnGUI, resumes end-of-frame coroutines and destroys the doomed objects.
    /// Messages are found by reflection and cached by type and method name.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
    }

    public static class Engine
    {
        /// <summary>
        /// Every frame advances game time by exactly 0.02 s, whereas Unity's frame time follows the
        /// real frame rate.
        /// </summary>
        public const float DeltaTime = 0.02f;
        internal static float time, fixedTime;
        internal static int frame;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int hold;
        static int pendingScene = -1;
        static AsyncOperation pendingOp;
        /// <summary>Script exceptions caught so far; Unity logs them and plays on, and so does this.</summary>
        public static int errors;

        class Invocation { public MonoBehaviour owner; public string method; public float due, rate; public bool dead; }

        /// <summary>Empties the scene and clears time, so a test starts as the Player does.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) Kill(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); scenes.Clear();
            time = fixedTime = 0; frame = 0; errors = 0; hold = 0; pendingScene = -1;
            Input.EndFrame();
            Animator.all.Clear();
        }

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }

        /// <summary>Takes the object and its children out of the scene: a prefab, never found or updated.</summary>
        public static GameObject MakeAsset(GameObject g)
        {
            g.inScene = false;
            objects.Remove(g);
            behaviours.RemoveAll(b => b.go == g);
            foreach (Transform t in g.transform) MakeAsset(t.gameObject);
            return g;
        }

        internal static void AddToScene(GameObject g) { g.inScene = true; objects.Add(g); }
        /// <summary>The active objects of the loaded scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> Live() { return objects.Where(g => !g.dying && g.activeInHierarchy); }
        internal static IEnumerable<T> LiveComponents<T>() { return Live().SelectMany(g => g.components.OfType<T>()); }

        internal static void Attached(Component c)
        {
            if (!c.go.inScene) return;
            if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            if (hold == 0 && c.go.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake"); else c.OnAwake();
        }

        internal static void AwakeTree(GameObject g)
        {
            if (hold > 0 || !g.inScene || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToList()) Wake(c);
            foreach (Transform t in g.transform) AwakeTree(t.gameObject);
        }

        /// <summary>Calls a parameterless method by name, public or private, as Unity's messages do.</summary>
        internal static void Call(Component c, string method)
        {
            string key = c.GetType().FullName + "." + method;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, null);
                if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
            }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
        }

        static void Fail(Exception e)
        {
            errors++;
            Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static Object Clone(Object original, Action<Transform> place)
        {
            GameObject root = original is Component ? ((Component)original).go : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            hold++;
            GameObject copy = CopyTree(root, null, map);
            copy.name = root.name + "(Clone)";
            foreach (Component c in map.Values.OfType<MonoBehaviour>())
                for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            if (place != null) place(copy.transform);
            hold--;
            AwakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) g.SetActive(false);
            Transform s = src.transform, t = g.transform;
            if (parent != null) t.parent = parent;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            map[src] = g; map[s] = t;
            foreach (Component c in src.components.Where(c => c != s && !c.destroyed))
            {
                Component n = c.CopyTo(g);
                g.components.Add(n);
                map[c] = n;
                Attached(n);
            }
            foreach (Transform child in s) CopyTree(child.gameObject, t, map);
            return g;
        }

        // References into the copied hierarchy point at the copies; others are kept.
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if ((object)o != null) { Object n; return map.TryGetValue(o, out n) ? n : v; }
            Array a = v as Array;
            // Only arrays are remapped; a List of objects keeps pointing at the originals, whereas
            // Unity's Instantiate also remaps references in serialized lists.
            if (a == null || !typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) return v;
            Array r = (Array)a.Clone();
            for (int i = 0; i < r.Length; i++) r.SetValue(Remap(r.GetValue(i), map), i);
            return r;
        }

        internal static void Destroy(Object obj, bool now)
        {
            if ((object)obj == null || obj.destroyed) return;
            GameObject g = obj as GameObject;
            if (g != null) g.dying = true;
            if (now) Kill(obj); else doomed.Add(obj);
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            GameObject g = obj as GameObject;
            if (g == null)
            {
                Component c = (Component)obj;
                // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses
                // with an error and destroys nothing.
                if (c is Transform) { Kill(c.go); return; }
                c.go.components.Remove(c);
                if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
                c.destroyed = true;
                return;
            }
            foreach (Transform t in g.transform) Kill(t.gameObject);
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            objects.Remove(g);
            behaviours.RemoveAll(b => b.go == g);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { c.done = true; Fail(e); return; }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds) c.resumeAt = time + ((WaitForSeconds)c.wait).seconds - 1e-4f;
            c.resumeFrame = frame + 1;
        }

        static bool Ready(Coroutine c)
        {
            if (c.wait is WaitForEndOfFrame) return false;
            if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
            if (c.wait is AsyncOperation) return ((AsyncOperation)c.wait).isDone;
            if (c.wait is WaitForSeconds) return time >= c.resumeAt;
            return frame >= c.resumeFrame;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = time + delay - 1e-4f, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in invokes.Where(i => i.owner == owner && (method == null || i.method == method))) i.dead = true;
            invokes.RemoveAll(i => i.dead);
        }

        internal static void LoadScene(int index, AsyncOperation op)
        {
            if (op != null) { pendingScene = index; pendingOp = op; return; }
            foreach (GameObject g in objects.ToList()) Kill(g);
            coroutines.Clear(); invokes.Clear(); doomed.Clear();
            hold++;
            scenes[index]();
            hold--;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) AwakeTree(g);
        }

        static bool Alive(MonoBehaviour b) { return !b.destroyed && b.enabled && !b.go.dying && b.go.activeInHierarchy; }

        static void Each(string message, Func<MonoBehaviour, bool> which)
        {
            foreach (MonoBehaviour b in behaviours.ToList()) if (Alive(b) && which(b)) Call(b, message);
        }

        /// <summary>Runs one frame of DeltaTime game time.</summary>
        public static void Frame()
        {
            frame++;
            time += DeltaTime;
            if (pendingOp != null)
            {
                // Progress rises by 0.3 a frame and the scene loads once it reaches 0.9, on the
                // third frame, whereas Unity's progress follows the real loading work.
                pendingOp.progress = Math.Min(0.9f, pendingOp.progress + 0.3f);
                if (pendingOp.progress >= 0.9f)
                {
                    AsyncOperation op = pendingOp;
                    pendingOp = null;
                    LoadScene(pendingScene, null);
                    op.progress = 1; op.isDone = true;
                }
            }
            foreach (Animator a in Animator.all.ToList()) a.Tick();
            Each("Start", b => { if (b.started) return false; b.started = true; return true; });
            while (fixedTime + Time.fixedDeltaTime <= time + 1e-4f)
            {
                fixedTime += Time.fixedDeltaTime;
                Each("FixedUpdate", b => b.started);
            }
            Each("Update", b => b.started);
            foreach (Invocation i in invokes.ToList())
            {
                if (i.dead || i.due > time) continue;
                if (i.owner.destroyed) { i.dead = true; continue; }
                if (i.rate < 0) i.dead = true; else i.due += i.rate;
                Call(i.owner, i.method);
            }
            invokes.RemoveAll(i => i.dead || i.owner.destroyed);
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && !c.owner.destroyed && Ready(c)) Step(c);
            GUI.drawn.Clear();
            Each("OnGUI", b => b.started);
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && !c.owner.destroyed && c.wait is WaitForEndOfFrame) Step(c);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            foreach (Object o in doomed.ToList()) Kill(o);
            doomed.Clear();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / DeltaTime));
            for (int i = 0; i < n; i++) Frame();
        }
    }
}
