// Stand-in for Unity's audio, animation, rendering and immediate-mode GUI components (Unity cannot
// be had here). Nothing is played or drawn: these components record the state the scripts set
// (clips, parameters, current state, materials and colours, label text) so the host and the tests
// can read it back.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // ---- audio ----
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>The clip of the last PlayOneShot call and how many calls there were.</summary>
        public AudioClip lastOneShot { get; private set; }
        public int oneShotCount { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { lastOneShot = clip; oneShotCount++; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    // ---- animation ----
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        readonly string m_State;
        readonly float m_NormalizedTime;
        internal AnimatorStateInfo(string state, float normalizedTime) { m_State = state; m_NormalizedTime = normalizedTime; }
        /// <summary>The state's name, or its "Layer.Name" path.</summary>
        public bool IsName(string name) { return m_State != null && (m_State == name || "Base." + m_State == name); }
        public float normalizedTime { get { return m_NormalizedTime; } }
    }

    public class Animator : Behaviour
    {
        // Lists rather than a dictionary so an Instantiate copy gets its own parameters.
        List<string> m_Names = new List<string>();
        List<object> m_Values = new List<object>();

        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        public float speed = 1f;
        /// <summary>The state Play last entered; Idle, the entry state of the game's controllers, at first.</summary>
        public string currentState = "Idle";
        float m_NormalizedTime;

        /// <summary>A stable hash of the name (FNV-1a; Unity's own hash is not needed by the scripts).</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "") h = (h ^ c) * 16777619;
            return (int)h;
        }

        void Set(string name, object value)
        {
            int i = m_Names.IndexOf(name);
            if (i < 0) { m_Names.Add(name); m_Values.Add(value); }
            else m_Values[i] = value;
        }

        public void SetBool(string name, bool value) { Set(name, value); }
        public void SetFloat(string name, float value) { Set(name, value); }
        public void SetInteger(string name, int value) { Set(name, value); }
        /// <summary>A trigger stays set: no transition consumes it here.</summary>
        public void SetTrigger(string name) { Set(name, true); }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            currentState = stateName;
            m_NormalizedTime = normalizedTime;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(currentState, m_NormalizedTime); }
    }

    /// <summary>The legacy Animation component: the last clip played counts as playing until another Play or Stop.</summary>
    public class Animation : Behaviour
    {
        public string playing;

        public bool Play(string animation) { playing = animation; return true; }
        public bool IsPlaying(string name) { return playing != null && playing == name; }
    }

    // ---- rendering ----
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (var kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
            foreach (var kv in source.m_Floats) m_Floats[kv.Key] = kv.Value;
            foreach (var kv in source.m_Textures) m_Textures[kv.Key] = kv.Value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color c) ? c : Color.white; }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        public Texture GetTexture(string name) { return m_Textures.TryGetValue(name, out Texture t) ? t : null; }
    }

    public class Renderer : Component
    {
        // As Unity: reading material(s) gives this renderer its own copies the first time. Kept
        // outside the fields so an Instantiate copy starts on the shared materials again.
        static readonly ConditionalWeakTable<Renderer, object> instanced = new ConditionalWeakTable<Renderer, object>();

        Material[] m_Materials = new Material[0];
        public bool enabled { get; set; } = true;

        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); instanced.Remove(this); } }
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetFirst(value); instanced.Remove(this); }
        }
        public Material[] materials
        {
            get { Instance(); return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); instanced.Remove(this); }
        }
        public Material material
        {
            get { Instance(); return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetFirst(value); instanced.Remove(this); }
        }

        void SetFirst(Material m)
        {
            if (m_Materials.Length == 0) m_Materials = new Material[1];
            m_Materials[0] = m;
        }
        void Instance()
        {
            if (instanced.TryGetValue(this, out _)) return;
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            instanced.AddOrUpdate(this, this);
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshFilter : Component { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    // ---- legacy GUI ----
    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The text of every Label call this frame; the engine clears it before OnGUI.</summary>
        public static List<string> Labels = new List<string>();
        /// <summary>The style's font size of each label in Labels, in the same order.</summary>
        public static List<int> FontSizes = new List<int>();

        public static void Label(Rect position, string text, GUIStyle style) { Labels.Add(text); FontSizes.Add(style.fontSize); }
    }
}
