// Stand-in for the Unity engine's rendering and media types (UnityEngine: Camera, Renderer, MeshRenderer,
// MeshFilter, Material, LineRenderer, ParticleSystem, Texture, Texture2D, Sprite, MovieTexture, AudioClip,
// PrimitiveType). Nothing is drawn: they keep the state the game sets, for the player and tests to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public sealed class Camera : Behaviour
    {
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        public bool orthographic = true;
        public float orthographicSize = 5f;

        /// <summary>The normalized viewport rect.</summary>
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        /// <summary>The first active and enabled camera tagged "MainCamera", else the first active and enabled one.</summary>
        public static Camera main
        {
            get
            {
                // Unlike Unity, whose Camera.main is null when no enabled camera carries the
                // "MainCamera" tag, this stub falls back to the first enabled camera it finds.
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        /// <summary>Plain orthographic mapping: camera-space x/y scaled so orthographicSize spans half the viewport height; z is the depth.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // This always maps orthographically and reads neither the orthographic flag nor any
            // field of view. Unity switches to a perspective projection when orthographic is
            // false. For example, with orthographicSize 5 on a full 1920x1080 viewport, k is 108
            // pixels per unit, so a point 1 unit right of the camera lands at x 1068.
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float w = m_Rect.width * Screen.width, h = m_Rect.height * Screen.height, k = h / (2f * orthographicSize);
            return new Vector3(m_Rect.x * Screen.width + w / 2f + p.x * k, m_Rect.y * Screen.height + h / 2f + p.y * k, p.z);
        }
    }

    public class Material : Object
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Texture m_MainTexture;
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();

        internal Material() { }
        public Material(Material source)
        {
            m_Color = source.m_Color;
            m_MainTexture = source.m_MainTexture;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
            name = source.name;
        }

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }
        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
        public float GetFloat(string propertyName) => m_Floats.TryGetValue(propertyName, out float f) ? f : 0f;
        public void SetVector(string propertyName, Vector4 value) { m_Vectors[propertyName] = value; }
        public Vector4 GetVector(string propertyName) => m_Vectors.TryGetValue(propertyName, out Vector4 v) ? v : Vector4.zero;
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        bool m_OwnMaterial;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>This renderer's own material: the shared one is copied on first use, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (!m_OwnMaterial) { m_Material = m_Material != null ? new Material(m_Material) : new Material(); m_OwnMaterial = true; }
                return m_Material;
            }
            set { m_Material = value; m_OwnMaterial = true; }
        }
        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; m_OwnMaterial = false; } }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>
    /// Empty in this stub, while Unity's MeshFilter carries mesh and sharedMaterial properties.
    /// </summary>
    public sealed class MeshFilter : Component { }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];
        [SerializeField] float m_StartWidth = 1f, m_EndWidth = 1f;
        [SerializeField] Color m_StartColor = Color.white, m_EndColor = Color.white;

        public void SetVertexCount(int count) { System.Array.Resize(ref m_Positions, count); }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
        public void SetColors(Color start, Color end) { m_StartColor = start; m_EndColor = end; }
    }

    /// <summary>Only its play state: Play/Stop/Clear/Simulate.</summary>
    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        public bool isPlaying => m_Playing;
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        /// <summary>
        /// Clear and Simulate do nothing here, and Simulate ignores all three arguments. In Unity,
        /// Clear removes the live particles and Simulate advances the system by t seconds.
        /// </summary>
        public void Clear() { }
        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    public class Texture : Object
    {
        [SerializeField] int m_Width = 64, m_Height = 64;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] Texture2D m_Texture;
        [SerializeField] Rect m_Rect;
        [SerializeField] Vector2 m_Pivot;

        Sprite() { }
        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        public Vector2 pivot => m_Pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        /// <summary>
        /// pixelsPerUnit is dropped here, whereas Unity stores it on the sprite and uses it to size
        /// the sprite in world units.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : "" };
    }

    public sealed class AudioClip : Object
    {
        [SerializeField] int m_Samples, m_Channels = 1, m_Frequency = 44100;

        AudioClip() { }
        public int samples => m_Samples;
        public int channels => m_Channels;
        public int frequency => m_Frequency;
        /// <summary>Seconds: samples / frequency.</summary>
        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
    }

    /// <summary>
    /// Plays for its duration in unscaled time. Stand-in extension: duration and audioClip are settable
    /// (Unity reads them from the movie asset, which does not exist here).
    /// </summary>
    public sealed class MovieTexture : Texture
    {
        [SerializeField] float m_Duration;
        [SerializeField] AudioClip m_AudioClip;
        public bool loop;
        bool m_Playing;
        float m_StartTime;

        public float duration { get { return m_Duration; } set { m_Duration = value; } }
        public AudioClip audioClip { get { return m_AudioClip; } set { m_AudioClip = value; } }
        /// <summary>
        /// Always true in this stub, while Unity reports whether the movie has loaded enough to
        /// start.
        /// </summary>
        public bool isReadyToPlay => true;
        public bool isPlaying => m_Playing && (loop || Time.unscaledTime - m_StartTime < m_Duration);
        public void Play() { if (!isPlaying) m_StartTime = Time.unscaledTime; m_Playing = true; }
        public void Pause() { m_Playing = false; }
        public void Stop() { m_Playing = false; }
    }
}
