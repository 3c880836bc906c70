// Stand-in for the engine (UnityEngine): the built-in components the scripts use. They hold
// their state; nothing is drawn or heard. Rigidbodies move their transform each fixed step
// (gravity, drag, velocity, angular velocity); there is no collision detection: the host says
// which colliders touch (Engine.Touch).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public int renderQueue { get; set; } = 3000;
        public Material() { }
        public Material(Material m) { renderQueue = m.renderQueue; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        /// <summary>
        /// Only the enabled flag and the object's active state count here, whereas Unity's
        /// isVisible is true only while some camera actually renders the object.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        Material mat = new Material();
        public Material material { get => mat; set => mat = value; }
        internal override Component CloneFor(GameObject target)
        {
            var r = (Renderer)base.CloneFor(target);
            r.mat = new Material(mat);
            return r;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public Color backgroundColor { get; set; } = Color.black;
        float UnitsPerPixel => 10f / Screen.height;   // an orthographic size of 5
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel, (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 d = w - transform.position;
            return new Vector3(d.x / UnitsPerPixel + Screen.width / 2f, d.y / UnitsPerPixel + Screen.height / 2f, d.z);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1;
        /// <summary>A silent placeholder clip (missing sound).</summary>
        public static AudioClip Blank(string name) => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        bool playing, paused;
        float startedAt;
        /// <summary>Every clip started anywhere, in order (nothing is heard).</summary>
        public static readonly List<string> Played = new List<string>();
        public bool isPlaying => playing && !paused && (loop || clip == null || Time.unscaledTime - startedAt < clip.length);
        public void Play() { playing = true; paused = false; startedAt = Time.unscaledTime; Played.Add(clip?.name); }
        /// <summary>
        /// The delay is ignored and the clip starts at once, whereas Unity starts it after that
        /// many seconds.
        /// </summary>
        public void PlayDelayed(float delay) => Play();
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        void Awake() { if (playOnAwake && clip != null) Play(); }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        float startedAt;
        public float duration { get; set; } = 1;
        public bool loop { get; set; }
        public Color startColor { get; set; } = Color.white;
        public bool isPlaying => playing && gameObject.activeInHierarchy && (loop || Time.time - startedAt < duration);
        public bool isStopped => !isPlaying;
        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() { playing = false; }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>
        /// The trigger is only recorded and never consumed, because no state machine runs; Unity's
        /// Animator resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string n) => parameters[n] = true;
    }

    public class AnimationClip : Object { public float length { get; set; } = 1; }
    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        bool playing; float startedAt;
        public bool isPlaying => playing && Time.time - startedAt < (clip?.length ?? 1);
        public bool Play() { playing = true; startedAt = Time.time; return true; }
    }

    // ---------- physics ----------
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3 }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public RigidbodyType2D bodyType { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }

        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += mode == ForceMode2D.Impulse ? f / mass : f / mass * Time.fixedDeltaTime;
        }
        public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            // Unity derives the inertia from the mass and the colliders' shapes, so the same
            // torque turns a real body at another rate.
            angularVelocity += (mode == ForceMode2D.Impulse ? t : t * Time.fixedDeltaTime) * Mathf.Rad2Deg;   // inertia 1
        }

        internal void Integrate(float dt)
        {
            if (bodyType == RigidbodyType2D.Static) return;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += Physics2D.gravity * gravityScale * dt;
                velocity *= 1f / (1f + dt * drag);
                angularVelocity *= 1f / (1f + dt * angularDrag);
            }
            Vector2 v = velocity;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
            transform.position += (Vector3)(v * dt);
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) == 0 && angularVelocity != 0)
                transform.Rotate(0, 0, angularVelocity * dt, Space.World);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public void AddForce(Vector3 f)
        {
            if (isKinematic) return;
            velocity += f / mass * Time.fixedDeltaTime;
        }
        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            // Gravity is a fixed vector applied to every body that is not kinematic, whereas Unity
            // uses Physics.gravity and skips a body whose useGravity is off.
            velocity += new Vector3(0, -9.81f, 0) * dt;
            velocity *= 1f / (1f + dt * drag);
            angularVelocity *= 1f / (1f + dt * angularDrag);
            transform.position += velocity * dt;
            if (angularVelocity != Vector3.zero)
                transform.Rotate(angularVelocity * Mathf.Rad2Deg * dt, Space.World);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }

    public class Collider : Behaviour
    {
        public bool isTrigger { get; set; }
        /// <summary>
        /// The box is the object's position and lossy scale, whatever the collider's shape, size or
        /// center, whereas Unity's bounds enclose the collider's actual world-space shape.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }

    public class Collision2D
    {
        public Collider2D collider { get; }
        internal Collision2D(Collider2D other) { collider = other; }
    }

    public class Collision { internal Collision() { } }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>No collision geometry: a ray hits the first active collider whose bounds it passes through.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) => Raycast(new Ray(origin, direction), out hit, distance);
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            // The distance is ignored and the first collider found wins, whereas Unity returns the
            // nearest hit within the distance.
            hit = default;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Bounds b = c.bounds;
                Vector3 p = ray.origin + ray.direction * (b.center.z - ray.origin.z);
                if (Math.Abs(p.x - b.center.x) <= b.extents.x && Math.Abs(p.y - b.center.y) <= b.extents.y)
                { hit = new RaycastHit { collider = c }; return true; }
            }
            return false;
        }
    }
}
