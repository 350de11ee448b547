// Stand-in for UnityEngine's built-in components and assets: camera, physics 2D, renderers, animator, audio, particles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Mesh : Object { }
    public class Gradient { }
    public struct GradientAlphaKey { }
    public struct GradientColorKey { }
    public struct BoneWeight { }

    public class Material : Object
    {
        public Color color = Color.white;
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
        }

        public void SetFloat(string property, float value) { floats[property] = value; }

        public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int cullingMask = -1;

        public static Camera main
        {
            // Unlike Unity, a disabled camera tagged MainCamera still counts here.
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // This handles only an orthographic camera and ignores its rotation; Unity also
            // handles perspective cameras.
            float h = orthographicSize, w = h * aspect;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * w, c.y + (p.y / Screen.height * 2 - 1) * h, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / w + 1) / 2 * Screen.width, ((p.y - c.y) / h + 1) / 2 * Screen.height, p.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// A clone shares this material with its original; Unity's material property gives each
        /// renderer its own copy on first read.
        /// </summary>
        public Material material = new Material();
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class CanvasRenderer : Component { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Color startColor = Color.white, endColor = Color.white;
        private readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        public Vector3 GetPosition(int index) { return positions.TryGetValue(index, out Vector3 p) ? p : Vector3.zero; }
    }

    public class Collider : Component { }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class MeshCollider : Collider { }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        /// <summary>Whether a world point lies inside the collider.</summary>
        public virtual bool OverlapPoint(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            Vector2 c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            return Mathf.Abs(point.x - c.x) <= size.x * Mathf.Abs(s.x) / 2 && Mathf.Abs(point.y - c.y) <= size.y * Mathf.Abs(s.y) / 2;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            Vector2 c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            return Vector2.Distance(point, c) <= radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }
    }

    public class PolygonCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        /// <summary>The active collider under a point, nearest the camera (lowest z) first; a zero direction tests the point only.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored and only the origin is tested; Unity casts along the
            // direction and orders hits by distance.
            Collider2D hit = Object.FindObjectsOfType<Collider2D>().Where(c => c.OverlapPoint(origin))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
            return new RaycastHit2D { collider = hit, point = origin };
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// This is never read, so bodies here feel no gravity, unlike Unity.
        /// </summary>
        public float gravityScale = 1;

        /// <summary>Moves every live body by its velocity over the frame.</summary>
        internal static void Move()
        {
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
        }
    }

    public class Animator : Behaviour
    {
        public readonly HashSet<string> Triggers = new HashSet<string>();
        public readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
        public string PlayedState;

        public void SetTrigger(string name) { Triggers.Add(name); }

        public void SetBool(string name, bool value) { Bools[name] = value; }

        public bool GetBool(string name) { return Bools.TryGetValue(name, out bool b) && b; }

        public void Play(string stateName) { PlayedState = stateName; }

        public void Rebind()
        {
            Triggers.Clear();
            Bools.Clear();
            PlayedState = null;
        }
    }

    public class ParticleSystem : Component
    {
        public EmissionModule emission { get { return new EmissionModule(this); } }
        internal readonly List<Burst> bursts = new List<Burst> { new Burst() };

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public Burst GetBurst(int index) { return system.bursts[index]; }

            public void SetBurst(int index, Burst burst) { system.bursts[index] = burst; }
        }

        public struct Burst
        {
            public MinMaxCurve count;
        }

        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float f) { return new MinMaxCurve { constant = f }; }
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public float spatialBlend, minDistance = 1, maxDistance = 500;
        public bool loop;
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        private float startTime = float.MaxValue;

        public bool isPlaying
        {
            get
            {
                if (clip == null || startTime == float.MaxValue) return false;
                return loop || Time.time < startTime + clip.length;
            }
        }

        public void Play() { startTime = Time.time; }

        public void PlayDelayed(float delay) { startTime = Time.time + delay; }

        public void Stop() { startTime = float.MaxValue; }

        internal void Awake() { if (playOnAwake && clip != null) Play(); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
