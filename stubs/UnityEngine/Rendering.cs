// Stand-in for Unity: what a script sees of the screen. Cameras project and cast rays, materials and
// textures hold their values and pixels, GUI remembers what was drawn; no pixel is ever drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, unlike Unity, which reports the current window or
        /// display size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum TransparencySortMode { Default, Perspective, Orthographic, CustomAxis }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public RenderTexture targetTexture;
        public TransparencySortMode transparencySortMode;

        public static Camera main
        {
            get { return Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }
        float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = l.z * TanHalf;
            return new Vector3((l.x / (h * aspect) * 0.5f + 0.5f) * pixelWidth, (l.y / h * 0.5f + 0.5f) * pixelHeight, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 l = new Vector3((v.x * 2 - 1) * TanHalf * aspect * v.z, (v.y * 2 - 1) * TanHalf * v.z, v.z);
            return transform.position + transform.rotation * l;
        }
        // The ray starts on the near plane, as Unity's does.
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 d = transform.rotation * new Vector3((s.x / pixelWidth * 2 - 1) * TanHalf * aspect, (s.y / pixelHeight * 2 - 1) * TanHalf, 1);
            return new Ray(transform.position + d * nearClipPlane, d);
        }
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        /// <summary>A plain material with the given name; Unity's would take a shader.</summary>
        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            scales = new Dictionary<string, Vector2>(source.scales);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public bool HasColor(string n) { return colors.ContainsKey(n); }
        public bool HasOffset(string n) { return offsets.ContainsKey(n); }
        public void SetColor(string n, Color c) { colors[n] = c; }
        public Color GetColor(string n) { Color c; return colors.TryGetValue(n, out c) ? c : Color.white; }
        public void SetFloat(string n, float v) { floats[n] = v; }
        public float GetFloat(string n) { float v; return floats.TryGetValue(n, out v) ? v : 0f; }
        public void SetTexture(string n, Texture t) { textures[n] = t; }
        public Texture GetTexture(string n) { Texture t; return textures.TryGetValue(n, out t) ? t : null; }
        public void SetTextureScale(string n, Vector2 v) { scales[n] = v; }
        public Vector2 GetTextureScale(string n) { Vector2 v; return scales.TryGetValue(n, out v) ? v : Vector2.one; }
        public void SetTextureOffset(string n, Vector2 v) { offsets[n] = v; }
        public Vector2 GetTextureOffset(string n) { Vector2 v; return offsets.TryGetValue(n, out v) ? v : Vector2.zero; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        bool own;
        public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }
        // The renderer's own copy, made on first read.
        public Material material
        {
            get
            {
                if (!own && shared != null) { shared = new Material(shared); own = true; }
                return shared;
            }
            set { sharedMaterial = value; }
        }
        // A unit mesh under the transform.
        public Bounds bounds
        {
            get
            {
                Vector3[] pts = new Vector3[8];
                for (int i = 0; i < 8; i++) pts[i] = transform.TransformPoint(new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f));
                return Bounds.Around(pts);
            }
        }
        internal override Component CopyTo(GameObject target)
        {
            Renderer r = (Renderer)base.CopyTo(target);
            r.own = false;
            return r;
        }
    }

    public enum TextureFormat { RGB24, ARGB32, RGBA32 }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        /// <summary>How many times Apply was called: each is a new picture.</summary>
        public int applied;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        /// <summary>
        /// This stub ignores format and mipChain and always keeps plain Color32 pixels, unlike
        /// Unity, which stores the requested format and builds the mip levels when asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Failed to create texture because of invalid parameters.");
            this.width = width; this.height = height;
            pixels = new Color32[width * height];
        }
        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
        public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
        public void Apply() { applied++; }
        // Copies the rectangle of the active render texture (blank, since nothing is drawn).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    bool inside = rt != null && sx >= 0 && sy >= 0 && sx < rt.width && sy < rt.height;
                    pixels[(destY + y) * width + destX + x] = inside ? rt.pixels[sy * rt.width + sx] : new Color32();
                }
        }
    }

    public class RenderTexture : Texture
    {
        internal Color32[] pixels;
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; pixels = new Color32[width * height]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// This stub ignores rect and pivot and keeps only the texture and its name, unlike Unity,
        /// where the sprite covers just that rectangle of the texture around that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class TextMesh : Component
    {
        public string text = "";
        public TextAnchor anchor;
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake, loop = true;
        public float duration = 1f;
        public float emissionRate;
        public Color startColor = Color.white;
        int maxParticles = 1000;
        float started = -1;
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public int maxParticles { get { return ps.maxParticles; } set { ps.maxParticles = value; } }
        }
        public MainModule main { get { return new MainModule(this); } }
        public void Play() { started = Engine.time; }
        public void Stop() { started = -1; }
        public bool isPlaying { get { return started >= 0 && (loop || Engine.time < started + duration); } }
        public bool isStopped { get { return !isPlaying; } }
        internal override void OnAwake() { if (playOnAwake) Play(); }
    }

    public static class GUI
    {
        internal static readonly List<string> drawn = new List<string>();
        /// <summary>What OnGUI drew in the last frame, one line an item.</summary>
        public static IList<string> lastFrame { get { return drawn.AsReadOnly(); } }
        public static void Box(Rect r, string text) { drawn.Add("box " + r + ": " + text); }
        public static void DrawTexture(Rect r, Texture t) { drawn.Add("texture " + r + ": " + (t == null ? "none" : t.name)); }
    }

    public static class GUILayout
    {
        public static void Label(string text) { GUI.drawn.Add("label: " + text); }
    }
}
