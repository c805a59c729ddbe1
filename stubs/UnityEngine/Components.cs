// Stand-in for the Unity engine's built-in components: 2D colliders and raycasts, rigidbodies,
// the animator, audio, renderers, particles, the camera, shaders and materials. No rendering and no
// physics simulation: they keep what the scripts set, and the devices print one tagged line each.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
    }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;

        /// <summary>Acceleration mode: the torque adds to the spin each frame, up to maxAngularVelocity.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            // The mode argument is ignored, so every call acts as Acceleration, and the torque is
            // added on world axes, whereas Unity turns a relative torque by the body's rotation
            // and applies the mode given.
            angularVelocity += torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        protected Vector2 center { get { return (Vector2)transform.position + offset; } }

        /// <summary>The distance along the ray (a unit direction) to this collider, or -1.</summary>
        internal abstract float Cast(Vector2 origin, Vector2 direction);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override float Cast(Vector2 o, Vector2 d)
        {
            float near = 0f, far = float.MaxValue;
            float[] origin = { o.x, o.y }, dir = { d.x, d.y }, min = { center.x - size.x / 2, center.y - size.y / 2 }, max = { center.x + size.x / 2, center.y + size.y / 2 };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return -1f;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return -1f;
            }
            return near;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Cast(Vector2 o, Vector2 d)
        {
            Vector2 m = o - center;
            float b = Vector2.Dot(m, d), c = m.sqrMagnitude - radius * radius;
            if (c <= 0f) return 0f;
            if (b > 0f || b * b - c < 0f) return -1f;
            return -b - Mathf.Sqrt(b * b - c);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }

    public static class Physics2D
    {
        /// <summary>The nearest enabled collider on a layer in the mask that the ray meets within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D { distance = float.MaxValue };
            Vector2 d = direction.normalized;
            if (d.sqrMagnitude == 0f) return default(RaycastHit2D);
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0) continue;
                float t = c.Cast(origin, d);
                if (t >= 0f && t <= distance && t < hit.distance) hit = new RaycastHit2D { collider = c, distance = t };
            }
            return hit.collider ? hit : default(RaycastHit2D);
        }
    }

    public struct LayerMask
    {
        // The project's layers: the engine's own, then the game's.
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Player", "Enemy" };
        public int value;
        public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }
    }

    public class AnimationEvent
    {
        public int intParameter;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        /// <summary>
        /// Always 0 here; in Unity it is the state's length in seconds.
        /// </summary>
        public float length { get { return 0f; } }
        public bool IsName(string name) { return state == name; }
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>The behaviours that the controller attaches to each state, by state name.</summary>
        public Dictionary<string, StateMachineBehaviour[]> behaviours = new Dictionary<string, StateMachineBehaviour[]>();
    }

    /// <summary>
    /// Keeps its parameters and plays no clips: a trigger enters the state of its name.
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] public Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] public string state = "";

        /// <summary>
        /// Only stored: no parameter moves the state here, unlike Unity, where parameters drive the
        /// controller's transitions.
        /// </summary>
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name)
        {
            // Unity only sets a trigger parameter and leaves the transition to the controller;
            // here the state of that name is entered at once and OnStateEnter runs before
            // SetTrigger returns.
            state = name;
            var info = new AnimatorStateInfo { state = name };
            if (runtimeAnimatorController && runtimeAnimatorController.behaviours.TryGetValue(name, out var list))
                foreach (var b in list) b.OnStateEnter(this, info, 0);
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }

        void Awake() { if (playOnAwake && clip) Play(); }

        public void PlayOneShot(AudioClip clip) { Print("sound: " + clip?.name); }
        /// <summary>
        /// isPlaying stays true after the clip would have ended, unlike Unity, where a clip that
        /// does not loop stops on its own.
        /// </summary>
        public void Play() { isPlaying = true; Print("sound: " + clip?.name + (loop ? " (loop)" : "")); }
        public void Stop() { isPlaying = false; Print("sound: stop " + clip?.name); }
        public void Pause() { isPlaying = false; Print("sound: pause " + clip?.name); }
        public void UnPause() { isPlaying = true; Print("sound: unpause " + clip?.name); }

        static void Print(string line) { if (!AudioListener.pause) Console.WriteLine(line); }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field: reading it makes no copy, unlike Unity, where reading Renderer.material
        /// gives the renderer its own material instance.
        /// </summary>
        public Material material;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class TrailRenderer : Renderer { }

    /// <summary>Plays for its duration from its start, or from Play.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool playOnAwake = true;
        double started = double.MinValue;

        void Awake() { if (playOnAwake) Play(); }
        public void Play() { started = Engine.time; }
        public bool isPlaying { get { return Engine.time < started + duration; } }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
    }

    public class Shader : Object
    {
        internal static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly List<string> properties = new List<string>();

        /// <summary>A shader that the host holds: Find answers it by name.</summary>
        public Shader(string name) { this.name = name; shaders[name] = this; }

        public static Shader Find(string name) { return shaders.TryGetValue(name, out var s) ? s : null; }
        public static int PropertyToID(string name)
        {
            if (!properties.Contains(name)) properties.Add(name);
            return properties.IndexOf(name);
        }
        internal static string PropertyName(int id) { return properties[id]; }
    }

    public class Material : Object
    {
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(Shader shader) { }

        public void SetFloat(int nameID, float value) { floats[Shader.PropertyName(nameID)] = value; }
        /// <summary>
        /// A float never set gives 0 here, where Unity gives the shader's value for that property.
        /// </summary>
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }
    }
}
