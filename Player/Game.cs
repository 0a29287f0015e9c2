// The start: the part of Unity's player that the game needs. It loads the scenes that Scenes.cs
// builds, runs frames and takes the commands wait, click, key, look and quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the engine from text commands. Start resets the engine, makes a fresh StateMgr, registers
/// the loading scene as index 0 and the game scene as index 1, loads scene 0 and runs one frame.
/// Command splits a line into words: wait becomes Engine.Run; click and key become a simulated
/// input or a direct button call, followed by one frame; look reports what can be seen. All of it
/// is written to the one TextWriter. Visibility rests on OnScreen and Hidden. A menu object counts
/// when every Animator above it is in state ON. Any other object counts when the main camera
/// projects it inside the screen and no nearer opaque renderer covers it.
/// </summary>
public class Game
{
    readonly TextWriter output;

    public Game(TextWriter output)
    {
        this.output = output;
        // Debug.output is pointed at the same writer that the command replies go to.
        Debug.output = output;
    }

    /// <summary>Starts as a new process would: fresh state, saved preferences read from their file, scene 0.</summary>
    public void Start()
    {
        Engine.Reset();
        // The constructor is not public, so Activator is asked for non-public constructors; each
        // Start replaces any StateMgr left from an earlier run.
        StateMgr.instance = (StateMgr)Activator.CreateInstance(typeof(StateMgr), true);
        // Assigning the path to itself does not change it, but it goes through the setter again.
        PlayerPrefs.path = PlayerPrefs.path;
        Engine.RegisterScene(0, Scenes.Loading);
        Engine.RegisterScene(1, Scenes.Game);
        SceneManager.LoadScene(0);
        // Loading builds the scene but runs no frame; this first frame gives scene 0's behaviours
        // their Start and first Update before any command is read.
        Engine.Frame();
    }

    /// <summary>Unity writes the preferences when the player quits.</summary>
    public void End() { PlayerPrefs.Save(); }

    /// <summary>Runs one command; false when it is quit.</summary>
    public bool Command(string line)
    {
        // A null separator array splits on any whitespace, and empty entries are dropped, so
        // "click   12  40" gives the three words click, 12 and 40.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        if (w.Length == 0) return true;
        if (w[0] == "quit") return false;
        // The seconds are parsed with the invariant culture, so "wait 1.5" runs Engine.Run(1.5),
        // which is 75 frames of 0.02 s; a number that does not parse falls through to the help
        // line.
        if (w[0] == "wait" && w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)) Engine.Run(x);
        else if (w[0] == "click" && w.Length == 3 && float.TryParse(w[1], out x) && float.TryParse(w[2], out y))
        {
            // This branch is tried before the name branch, so a two-word name made of two numbers
            // would be taken as a screen point.
            Input.ReleaseMouse(new Vector3(x, y, 0));
            Engine.Frame();
        }
        else if (w[0] == "click" && w.Length > 1)
        {
            // Every word after click is joined back with single spaces, so "click Play Easy" looks
            // for an object named "Play Easy".
            Click(string.Join(" ", w.Skip(1)));
            Engine.Frame();
        }
        else if (w[0] == "key" && w.Length == 2)
        {
            KeyCode k;
            // The parse ignores case, so "key space" finds KeyCode.Space; the frame still runs
            // when the key name is unknown.
            if (Enum.TryParse(w[1], true, out k)) Input.ReleaseKey(k);
            else output.WriteLine("no key " + w[1]);
            Engine.Frame();
        }
        else if (w[0] == "look") Look(w.Length > 1 ? w[1] : "");
        else output.WriteLine("commands: wait S | click NAME | click X Y | key K | look [PREFIX] | quit");
        return true;
    }

    void Click(string name)
    {
        GameObject g = GameObject.Find(name);
        // Objects that exist but cannot be seen are refused, just as missing ones are.
        if (g == null || !OnScreen(g))
        {
            output.WriteLine(name + " is not on screen");
            return;
        }
        Button b = g.GetComponent<Button>();
        // A Button gets its onClick listeners called directly; anything else gets a mouse release
        // at the screen point of its transform.
        if (b != null) b.onClick.Invoke();
        else Input.ReleaseMouse(Camera.main.WorldToScreenPoint(g.transform.position));
    }

    static IEnumerable<Transform> Up(GameObject g)
    {
        // Yields the object itself first, then each parent up to the root.
        for (Transform t = g.transform; t != null; t = t.parent) yield return t;
    }

    /// <summary>
    /// An object belongs to the menu when it or any ancestor carries the UIMenuSystem.
    /// </summary>
    static bool OnMenu(GameObject g) { return Up(g).Any(t => t.GetComponent<UIMenuSystem>() != null); }

    // A menu item shows while its panel is on; anything else while the main camera sees it.
    static bool OnScreen(GameObject g)
    {
        // Each Animator from the object up to the root must be in state ON; transforms without an
        // Animator pass, so a button directly on the canvas counts whenever it is active.
        if (OnMenu(g)) return Up(g).All(t => t.GetComponent<Animator>() == null || t.GetComponent<Animator>().state == "ON");
        Camera cam = Camera.main;
        if (cam == null) return false;
        Vector3 s = cam.WorldToScreenPoint(g.transform.position);
        // z beyond the near clip plane means in front of the camera; x and y must lie within the
        // screen, edges included.
        return s.z > cam.nearClipPlane && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
    }

    static string Where(GameObject g)
    {
        if (OnMenu(g)) return "on the menu";
        Vector3 s = Camera.main.WorldToScreenPoint(g.transform.position);
        return string.Format(CultureInfo.InvariantCulture, "at {0:F0} {1:F0}", s.x, s.y);
    }

    /// <summary>
    /// Root first, for example Canvas/MainMenu/P0.
    /// </summary>
    static string PathOf(GameObject g) { return string.Join("/", Up(g).Reverse().Select(t => t.name)); }

    void Look(string prefix)
    {
        bool all = prefix == "";
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "time {0:F2} s", Time.time));
        if (all)
            foreach (Animator a in Engine.Live().Where(OnMenu).Select(g => g.GetComponent<Animator>()).Where(a => a != null && a.state == "ON"))
                output.WriteLine("panel " + a.name);
        // The visible non-menu renderers are gathered once, before the loop, and every Hidden test
        // compares against this list.
        List<Renderer> shown = Engine.Live().Select(g => g.GetComponent<Renderer>()).Where(r => r != null && r.enabled && !OnMenu(r.gameObject) && OnScreen(r.gameObject)).ToList();
        foreach (GameObject g in Engine.Live().ToList())
        {
            string path = PathOf(g);
            // The prefix may match the start of any path segment and is case-sensitive, so "Gu"
            // selects TVChallenge/TV_ppl/Guest0.
            if (!all && !path.Split('/').Any(n => n.StartsWith(prefix, StringComparison.Ordinal))) continue;
            // Animations and particles are reported before the on-screen test, so they show even
            // when off camera.
            foreach (Animation an in g.GetComponents<Animation>()) output.WriteLine("window " + path + ": " + an.lastPlayed);
            ParticleSystem ps = g.GetComponent<ParticleSystem>();
            if (ps != null && ps.isPlaying) output.WriteLine("particles " + path + " " + ps.startColor);
            if (!OnScreen(g)) continue;
            TextMesh tm = g.GetComponent<TextMesh>();
            // Blank text is skipped; line breaks are shown as " | " so each report stays on one
            // line.
            if (tm != null && tm.text.Trim() != "") output.WriteLine("text " + path + " \"" + tm.text.Replace("\n", " | ") + "\" " + Where(g));
            Image img = g.GetComponent<Image>();
            if (img != null) output.WriteLine("image " + path + ": " + (img.sprite == null ? "none" : img.sprite.name));
            Renderer r = g.GetComponent<Renderer>();
            if (r != null && r.enabled && !Hidden(r, shown)) output.WriteLine("renderer " + path + " " + Where(g) + Turned(g) + Describe(g.tag, r.sharedMaterial));
        }
        // Music, sky, lights and GUI lines appear only in a look without a prefix.
        if (!all) return;
        foreach (AudioSource s in Engine.Live().Select(g => g.GetComponent<AudioSource>()).Where(s => s != null && s.isPlaying))
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "music {0}{1} volume {2:F2}", s.clip.name, s.loop ? " (loop)" : "", s.volume));
        Skybox sky = Camera.main == null ? null : Camera.main.GetComponent<Skybox>();
        if (sky != null) output.WriteLine(string.Format(CultureInfo.InvariantCulture, "sky exposure {0:F2} tint {1}", sky.material.GetFloat("_Exposure"), sky.material.GetColor("_Tint")));
        foreach (Light l in Engine.Live().Select(g => g.GetComponent<Light>()).Where(l => l != null))
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "light {0} intensity {1:F2}", l.name, l.intensity));
        foreach (string line in GUI.lastFrame) output.WriteLine("gui " + line);
    }

    // Screen rectangle (x, y, x2, y2) and distance of a renderer's bounds.
    static float[] Span(Renderer r)
    {
        Bounds b = r.bounds;
        // Starts from an empty rectangle; slot 4 holds the camera depth of the bounds centre.
        float[] s = { float.MaxValue, float.MaxValue, float.MinValue, float.MinValue, Camera.main.WorldToScreenPoint(b.center).z };
        for (int i = 0; i < 8; i++)
        {
            // The low three bits of i pick the sign on x, y and z; for example, i = 5 (binary 101)
            // gives corner centre + extents scaled by (+1, -1, +1).
            Vector3 p = Camera.main.WorldToScreenPoint(b.center + Vector3.Scale(b.extents, new Vector3((i & 1) * 2 - 1, (i >> 1 & 1) * 2 - 1, (i >> 2 & 1) * 2 - 1)));
            s[0] = Math.Min(s[0], p.x); s[1] = Math.Min(s[1], p.y); s[2] = Math.Max(s[2], p.x); s[3] = Math.Max(s[3], p.y);
        }
        return s;
    }

    // Behind a nearer opaque renderer that covers all of it, such as the TV's closed shutter.
    static bool Hidden(Renderer r, List<Renderer> shown)
    {
        if (OnMenu(r.gameObject)) return false;
        float[] a = Span(r);
        return shown.Any(o =>
        {
            // Only a coverer whose material has _Color with alpha of at least 0.99 can hide
            // anything.
            if (o == r || o.sharedMaterial == null || !o.sharedMaterial.HasColor("_Color") || o.sharedMaterial.color.a < 0.99f) return false;
            float[] b = Span(o);
            // The coverer must be nearer by more than 0.01 and its screen rectangle must contain
            // the other's on all four sides.
            return b[4] < a[4] - 0.01f && b[0] <= a[0] && b[1] <= a[1] && b[2] >= a[2] && b[3] >= a[3];
        });
    }

    static string Turned(GameObject g)
    {
        // Rotation is reported only when it differs from identity.
        return g.transform.rotation == Quaternion.identity ? "" : " turned " + g.transform.eulerAngles;
    }

    static string Describe(string tag, Material m)
    {
        // "Untagged" is left out.
        string s = tag == "Untagged" ? "" : " tag " + tag;
        if (m == null) return s;
        if (m.HasColor("_Color")) s += " colour " + m.color;
        if (m.HasOffset("_MainTex")) s += " offset " + m.mainTextureOffset;
        Texture t = m.mainTexture;
        Texture2D t2 = t as Texture2D;
        // A texture is named only when its name differs from the material's, so textures that
        // carry their material's name are not reported; an unnamed texture shows as width x
        // height, and a Texture2D with a positive applied count gets it after #.
        if (t != null && t.name != m.name) s += " texture " + (t.name == "" ? t.width + "x" + t.height : t.name) + (t2 != null && t2.applied > 0 ? " #" + t2.applied : "");
        return s;
    }
}
