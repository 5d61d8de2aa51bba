// Stand-in for the engine's (Unity's) built-in components: plain sphere physics, Rigidbody,
// Camera, state-only audio, animation and rendering, GL and GUI calls that draw nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Every collider is a sphere of this radius around its object.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider { }
    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest collider the ray meets; colliders that hold the origin are left out.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            var colliders = World.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);
            foreach (var c in colliders)
            {
                Vector3 oc = origin - c.transform.position;
                if (oc.magnitude <= c.radius)
                    continue;
                float b = Vector3.Dot(oc, dir), disc = b * b - (Vector3.Dot(oc, oc) - c.radius * c.radius);
                if (disc < 0)
                    continue;
                float t = -b - (float)System.Math.Sqrt(disc);
                if (t >= 0 && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }

    [System.Flags]
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public bool freezeRotation;
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => World.Scene().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing; it keeps what it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => oneShots.Add(clip);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) => EngineHost.ClipsPlayedAtPoint.Add(clip);
    }

    /// <summary>Keeps parameters, speed and the state it was asked to play.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        public float speed = 1;
        public string playedState;

        public float GetFloat(string name) => _parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void Play(string stateName) => playedState = stateName;
    }

    public enum PlayMode { StopSameLayer, StopAll }

    public class AnimationClip : Object { }

    public class Animation : Behaviour
    {
        public string playing;
        /// <summary>
        /// Always records the name and returns true. The engine returns false when it cannot play
        /// the animation, for instance when it has no clip of that name.
        /// </summary>
        public bool Play(string animation, PlayMode mode) { playing = animation; return true; }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        /// <summary>
        /// The shader is ignored here, whereas an engine material renders with the shader it was
        /// made from.
        /// </summary>
        public Material(Shader shader) { }
        public Color color = new Color(1, 1, 1, 1);
        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out float v) ? v : 0;
        /// <summary>
        /// Always reports true. The engine returns false when the pass should not be rendered.
        /// </summary>
        public bool SetPass(int pass) => true;
    }

    public class Renderer : Component
    {
        Material _material;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Made blank, with no shader, on first access. The engine's material property instead
        /// returns this renderer's own copy of its shared material.
        /// </summary>
        public Material material => _material ?? (_material = new Material(null));
    }

    public class SpriteRenderer : Renderer { }

    public static class GL
    {
        public const int QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public class GUIStyle { }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles = new GUIStyle[0];
    }

    public static class GUI
    {
        public static GUISkin skin;
        /// <summary>
        /// Never reports a click and draws nothing. The engine's GUI.Button returns true on the
        /// frame the button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style) => false;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Slider : MonoBehaviour
    {
        float _value;
        /// <summary>
        /// Clamped to 0..1, the default range of the engine's slider. This stub has no minValue or
        /// maxValue to change that range.
        /// </summary>
        public float value { get => _value; set => _value = Mathf.Clamp01(value); }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves straight to its destination at speed, on scaled time, unless stopped, and rests within stoppingDistance.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3? _destination;
        bool _stopped;
        public float speed = 3.5f;
        public float stoppingDistance;

        public Vector3 destination { get => _destination ?? transform.position; set => _destination = value; }
        public float remainingDistance => _destination is Vector3 d ? Vector3.Distance(transform.position, d) : float.PositiveInfinity;
        public void Stop() => _stopped = true;
        public void Resume() => _stopped = false;
        public void ResetPath() => _destination = null;

        internal void Move(float seconds)
        {
            if (_stopped || _destination is not Vector3 d || remainingDistance <= stoppingDistance)
                return;
            // Comes to rest at or within stoppingDistance: the last step may end inside it.
            transform.position = Vector3.MoveTowards(transform.position, d, System.Math.Min(speed * seconds, remainingDistance - stoppingDistance + 1e-3f));
        }
    }
}
