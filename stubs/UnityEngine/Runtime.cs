// Stand-in for Unity: time, input, logging, PlayerPrefs, yield instructions, animation, audio and physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.DeltaTime; } }
        public static float time { get { return Engine.time; } }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Debug
    {
        /// <summary>Where Debug.Log writes: standard output unless the Player points it elsewhere.</summary>
        public static TextWriter output = Console.Out;
        public static void Log(object message) { output.WriteLine(message); }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, unlike Unity, which reports the platform it actually
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
    }

    public enum KeyCode { None, Space, Return, Escape, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        static bool mouseUp;
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// In this stub only button 0 can ever report a release and any other button gives false,
        /// unlike Unity, which tracks each mouse button.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        /// <summary>The left button released at a screen point, for the next frame.</summary>
        public static void ReleaseMouse(Vector3 point) { mousePosition = point; mouseUp = true; }
        /// <summary>A key pressed and released, for the next frame.</summary>
        public static void ReleaseKey(KeyCode key) { keysUp.Add(key); }
        internal static void EndFrame() { mouseUp = false; keysUp.Clear(); }
    }

    /// <summary>Ints kept in a plain file: read at first use, written on Save.</summary>
    public static class PlayerPrefs
    {
        static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "xmas-tree-quiz", "playerprefs.txt");
        static Dictionary<string, int> ints;
        public static string path { get { return file; } set { file = value; ints = null; } }
        static Dictionary<string, int> Ints
        {
            get
            {
                if (ints != null) return ints;
                ints = new Dictionary<string, int>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0) ints[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                    }
                return ints;
            }
        }
        public static void SetInt(string key, int value) { Ints[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { int v; return Ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Ints.ContainsKey(key); }
        public static void DeleteAll() { Ints.Clear(); }
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, Ints.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent e) { events.Add(e); }
    }

    /// <summary>Takes a trigger on the next frame; its name becomes the state and starts the clip set for it.</summary>
    public class Animator : Behaviour
    {
        internal static readonly List<Animator> all = new List<Animator>();
        readonly List<string> pending = new List<string>();
        public string state = "";
        /// <summary>Clips by trigger name, as the controller's transitions would start them.</summary>
        public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        AnimationClip playing;
        float clipStart;
        int fired;
        int setFrame;

        public void SetTrigger(string name)
        {
            if (!pending.Contains(name)) pending.Add(name);
            setFrame = Engine.frame;
            if (!all.Contains(this)) all.Add(this);
        }
        public void ResetTrigger(string name) { pending.Remove(name); }

        internal void Tick()
        {
            if (destroyed) { all.Remove(this); return; }
            if (pending.Count > 0 && Engine.frame > setFrame)
            {
                foreach (string t in pending.ToList())
                {
                    state = t;
                    if (clips.TryGetValue(t, out playing)) { clipStart = Engine.time; fired = 0; }
                }
                pending.Clear();
            }
            while (playing != null && fired < playing.events.Count && Engine.time - clipStart >= playing.events[fired].time - 1e-4f)
                gameObject.SendMessage(playing.events[fired++].functionName);
            if (pending.Count == 0 && (playing == null || fired >= playing.events.Count)) all.Remove(this);
        }
        internal override Component CopyTo(GameObject target)
        {
            Animator a = (Animator)base.CopyTo(target);
            a.clips = new Dictionary<string, AnimationClip>(clips);
            return a;
        }
    }

    /// <summary>Legacy animation: Play records the clip that was played.</summary>
    public class Animation : Behaviour
    {
        public string lastPlayed;
        public bool Play(string clip) { lastPlayed = clip; return true; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float started = -1;
        /// <summary>The clips played with PlayOneShot, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        public void Play() { started = Engine.time; }
        public void Stop() { started = -1; }
        public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
        public bool isPlaying { get { return started >= 0 && clip != null && (loop || Engine.time < started + clip.length); } }
        internal override Component CopyTo(GameObject target)
        {
            AudioSource a = (AudioSource)base.CopyTo(target);
            a.oneShots.Clear();
            return a;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3[] pts = new Vector3[8];
                for (int i = 0; i < 8; i++)
                    pts[i] = transform.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f)));
                return Bounds.Around(pts);
            }
        }
    }

    public class Rigidbody : Component { }

    public static class Physics
    {
        /// <summary>The nearest active, enabled collider on the mask's layers that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Engine.LiveComponents<Collider>())
            {
                float d;
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.bounds.IntersectRay(ray, out d) || d > best) continue;
                best = d;
                hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return hit.collider != null;
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }
}
