// Stand-in for Unity's built-in components (UnityEngine): renderers and materials keep their values and draw
// nothing; Animation plays clips for their length and fires their events; ParticleSystem keeps its play state
// and runs for its duration; Camera projects points; audio keeps its settings and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, unlike Unity, where Shader.Find returns null
        /// for a shader that cannot be found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width = 4, height = 4;
    }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D() { }
    }
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }
    public enum RenderTextureReadWrite { Default }
    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        /// <summary>
        /// Each call makes a new texture and ignores the format, read-write and anti-aliasing
        /// arguments, unlike Unity, which hands out pooled textures in the requested format.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default,
            RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1)
        {
            return new RenderTexture(width, height, depthBuffer);
        }
        /// <summary>
        /// Empty in this stub; in Unity this returns the texture to the temporary pool.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader; mainTexture = source.mainTexture; name = source.name;
            mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
            foreach (KeyValuePair<string, float> p in source.m_Floats) m_Floats[p.Key] = p.Value;
            foreach (KeyValuePair<string, Color> p in source.m_Colors) m_Colors[p.Key] = p.Value;
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
        public float GetFloat(string propertyName) { float v; return m_Floats.TryGetValue(propertyName, out v) ? v : 0f; }
        public void SetColor(string propertyName, Color value) { m_Colors[propertyName] = value; }
        public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white; }
        internal override Object CloneAsset() { return new Material(this); }
    }

    public class Renderer : Behaviour
    {
        Material[] m_Shared = new Material[0];
        bool m_Instanced;
        public Material sharedMaterial
        {
            get { return m_Shared.Length > 0 ? m_Shared[0] : null; }
            set { m_Shared = new[] { value }; m_Instanced = false; }
        }
        // The first read makes the renderer's own copies, as Unity does.
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { m_Shared = new[] { value }; m_Instanced = true; }
        }
        public Material[] materials
        {
            get { Instance(); return (Material[])m_Shared.Clone(); }
            set { m_Shared = (Material[])value.Clone(); m_Instanced = true; }
        }
        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            if (m_Shared.Length == 0) m_Shared = new[] { new Material((Shader)null) { name = "Default-Diffuse" } };
            for (int i = 0; i < m_Shared.Length; i++) if (m_Shared[i] != null) m_Shared[i] = new Material(m_Shared[i]);
        }
        /// <summary>
        /// A box centred on the transform's position and sized by its lossy scale, unlike Unity,
        /// which gives the world-space bounds of the drawn mesh.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        internal override void CopyFrom(Component source, Cloner cloner)
        {
            CopyEnabled(source);
            m_Shared = (Material[])((Renderer)source).m_Shared.Clone();
            m_Instanced = false;
        }
    }
    public class MeshRenderer : Renderer { }

    public enum MeshTopology { Triangles = 0 }
    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color32[] colors32 = new Color32[0];
        public Bounds bounds;
        /// <summary>
        /// The indices are dropped in this stub, unlike Unity, which stores them as the submesh's
        /// triangles.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh) { }
        internal override Object CloneAsset()
        {
            Mesh m = (Mesh)MemberwiseClone();
            m.vertices = (Vector3[])vertices.Clone(); m.uv = (Vector2[])uv.Clone(); m.colors32 = (Color32[])colors32.Clone();
            return m;
        }
    }
    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh mesh { get { if (m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; } set { m_Mesh = value; } }
        internal override void CopyFrom(Component source, Cloner cloner) { m_Mesh = ((MeshFilter)source).m_Mesh; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists) { return !ReferenceEquals(exists, null); }
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public sealed class AnimationClip : Object
    {
        // The clip's length in seconds; the start program gives each clip one, as its curves would.
        public float length = 1f;
        public WrapMode wrapMode;
        internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public AnimationClip() { }
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
        public void AddEvent(AnimationEvent e) { m_Events.Add(e); }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal AnimationClip m_Clip;
        internal Animation m_Owner;
        public bool enabled;
        public float time;
        public float speed = 1f;
        public int layer;
        public WrapMode wrapMode;
        public string name { get; internal set; }
        public float length { get { return m_Clip.length; } }

        internal void Advance(float dt)
        {
            float before = time;
            time += dt * speed;
            foreach (AnimationEvent e in m_Clip.m_Events.ToArray())
                if (e.time > before && e.time <= time || (before == 0f && e.time == 0f && dt > 0))
                    m_Owner.gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
            WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : m_Owner.wrapMode;
            if (time < length || length <= 0f && time < 0f) return;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong) { time = length > 0 ? time % length : 0f; }
            else if (mode == WrapMode.ClampForever) time = length;
            else { enabled = false; time = 0f; }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable, ITicker
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }
        public void AddClip(AnimationClip c, string newName)
        {
            AnimationState s = this[newName];
            if (s == null) { s = new AnimationState { name = newName, m_Owner = this }; m_States.Add(s); }
            s.m_Clip = c;
            s.wrapMode = c.wrapMode;
            if (clip == null) clip = c;
        }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.m_Clip : null; }
        public bool isPlaying { get { return m_States.Exists(s => s.enabled); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        // A clip that is already playing goes on from where it is; the others stop.
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            foreach (AnimationState o in m_States) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0f; }
            s.enabled = true;
            return true;
        }
        /// <summary>
        /// Starts the clip at once with no blend and ignores fadeLength, unlike Unity, which fades
        /// it in over that many seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0f; } }
        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

        void ITicker.Tick(float dt)
        {
            if (!enabled) return;
            foreach (AnimationState s in m_States.ToArray()) if (s.enabled) s.Advance(dt);
        }

        internal override void OnEngineEnable() { if (playAutomatically && clip != null && !isPlaying) Play(clip.name); }

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            Animation a = (Animation)source;
            CopyEnabled(a);
            clip = a.clip; playAutomatically = a.playAutomatically; wrapMode = a.wrapMode;
            foreach (AnimationState s in a.m_States)
                m_States.Add(new AnimationState { name = s.name, m_Owner = this, m_Clip = s.m_Clip, wrapMode = s.wrapMode, speed = s.speed, layer = s.layer });
        }
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>
        /// Not a Unity member; it exists only in this stub to record trigger names.
        /// </summary>
        public readonly List<string> FiredTriggers = new List<string>();
        /// <summary>
        /// Only adds the name to FiredTriggers, unlike Unity, which sets a trigger parameter that
        /// drives the state machine.
        /// </summary>
        public void SetTrigger(string name) { FiredTriggers.Add(name); }
    }

    public sealed class ParticleSystem : Component, ITicker
    {
        public struct Particle { }
        bool m_Playing, m_Paused;
        float m_Time;
        public float duration = 1f;
        public bool loop = true;
        public bool playOnAwake = true;
        public bool enableEmission = true;
        public float startSize = 1f;
        public float startSpeed = 1f;
        public float startLifetime = 1f;
        public float emissionRate = 10f;
        public float playbackSpeed = 1f;
        public Color startColor = Color.white;

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            if (!m_Paused) m_Time = 0f;
            m_Playing = true; m_Paused = false;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Play(false);
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            m_Playing = false; m_Paused = false;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Stop(false);
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            if (m_Playing) m_Paused = true;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Pause(false);
        }
        public void Clear() { Clear(true); }
        /// <summary>
        /// Empty in this stub, unlike Unity, which removes all living particles.
        /// </summary>
        public void Clear(bool withChildren) { }
        /// <summary>
        /// withChildren is ignored in this stub, unlike Unity, which also simulates child systems
        /// when it is true.
        /// </summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            if (restart) m_Time = 0f;
            m_Time += t;
            m_Paused = true; m_Playing = true;
        }
        public bool IsAlive(bool withChildren)
        {
            bool alive = m_Playing && (loop || m_Time < duration + startLifetime);
            if (!alive && withChildren) foreach (ParticleSystem c in Children()) if (c.IsAlive(false)) return true;
            return alive;
        }

        IEnumerable<ParticleSystem> Children()
        {
            foreach (Transform t in transform.SelfAndDescendants())
                if (t != transform) { ParticleSystem p = t.gameObject.GetComponent<ParticleSystem>(); if (p != null) yield return p; }
        }

        void ITicker.Tick(float dt)
        {
            if (!m_Playing || m_Paused) return;
            m_Time += dt * playbackSpeed;
            if (!loop && m_Time >= duration + startLifetime) m_Playing = false;
        }

        internal override void OnEngineEnable() { if (playOnAwake && !m_Playing) Play(false); }

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            ParticleSystem s = (ParticleSystem)source;
            duration = s.duration; loop = s.loop; playOnAwake = s.playOnAwake; enableEmission = s.enableEmission; startSize = s.startSize;
            startSpeed = s.startSpeed; startLifetime = s.startLifetime; startColor = s.startColor; emissionRate = s.emissionRate;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        /// <summary>
        /// Always the screen's width over its height and has no setter, unlike Unity, where aspect
        /// can be assigned and follows the render target.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (orthographic)
                return new Vector3(l.x / (orthographicSize * 2f * aspect) + 0.5f, l.y / (orthographicSize * 2f) + 0.5f, l.z);
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Mathf.Abs(l.z) < 1e-5f ? 1e-5f : l.z;
            return new Vector3(l.x / (z * h * aspect) * 0.5f + 0.5f, l.y / (z * h) * 0.5f + 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 l;
            if (orthographic) l = new Vector3((v.x - 0.5f) * orthographicSize * 2f * aspect, (v.y - 0.5f) * orthographicSize * 2f, v.z);
            else
            {
                float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                l = new Vector3((v.x - 0.5f) * 2f * v.z * h * aspect, (v.y - 0.5f) * 2f * v.z * h, v.z);
            }
            return transform.position + transform.rotation * l;
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public int RenderCount { get; private set; }
        /// <summary>
        /// Only counts calls, unlike Unity, which renders the camera's view here; RenderCount is
        /// not a Unity member.
        /// </summary>
        public void Render() { RenderCount++; }
    }

    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
    }
    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }
    public static class RenderSettings
    {
        public static Color ambientLight = Color.gray;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public sealed class AudioSource : Behaviour, ITicker
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float time;
        bool m_Playing;
        public bool isPlaying { get { return m_Playing; } }
        public void Play() { m_Playing = clip != null; time = 0f; }
        public void Stop() { m_Playing = false; time = 0f; }
        public void Pause() { m_Playing = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        /// <summary>
        /// Empty in this stub, unlike Unity, which creates a temporary object whose AudioSource
        /// plays the clip at that position and is then destroyed.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
        void ITicker.Tick(float dt)
        {
            if (!m_Playing || clip == null) return;
            time += dt * pitch;
            if (time >= clip.length) { if (loop && clip.length > 0) time %= clip.length; else { m_Playing = false; time = 0f; } }
        }
        internal override void OnEngineEnable() { if (playOnAwake && clip != null && !m_Playing) Play(); }
        internal override void OnEngineDisable() { m_Playing = false; }
        internal override void CopyFrom(Component source, Cloner cloner)
        {
            AudioSource s = (AudioSource)source;
            CopyEnabled(s); clip = s.clip; volume = s.volume; pitch = s.pitch; loop = s.loop; mute = s.mute; playOnAwake = s.playOnAwake;
        }
    }

    public class GUIElement : Behaviour { }
    public sealed class GUITexture : GUIElement { }
}
