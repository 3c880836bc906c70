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
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get; set; }
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; } = 3000;
        public Material() { }
        public Material(Material m) { color = m.color; mainTextureOffset = m.mainTextureOffset; mainTexture = m.mainTexture; }
        public void SetTextureOffset(string n, Vector2 o) => mainTextureOffset = o;
        public Vector2 GetTextureOffset(string n) => mainTextureOffset;
        public void SetColor(string n, Color c) => color = c;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        Material mat = new Material();
        public Material material { get => mat; set => mat = value; }
        public Material sharedMaterial { get => mat; set => mat = value; }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        internal override Component CloneFor(GameObject target)
        {
            var r = (Renderer)base.CloneFor(target);
            r.mat = new Material(mat);
            return r;
        }
    }
    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public enum CameraClearFlags { Skybox, SolidColor, Depth, Nothing }
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public float orthographicSize { get; set; } = 5;
        public bool orthographic { get; set; } = true;
        public Color backgroundColor { get; set; } = Color.black;
        public float aspect => (float)Screen.width / Screen.height;
        public float fieldOfView { get; set; } = 60;
        public CameraClearFlags clearFlags { get; set; }
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        float UnitsPerPixel => orthographicSize * 2 / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel, (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 d = w - transform.position;
            return new Vector3(d.x / UnitsPerPixel + Screen.width / 2f, d.y / UnitsPerPixel + Screen.height / 2f, d.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
        public Vector3 WorldToViewportPoint(Vector3 w) { Vector3 s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1;
        /// <summary>A silent placeholder clip (missing sound).</summary>
        public static AudioClip Blank(string name) => new AudioClip { name = name };
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public float time { get; set; }
        public float spatialBlend { get; set; }
        bool playing, paused;
        float startedAt;
        /// <summary>Every clip started anywhere, in order (nothing is heard).</summary>
        public static readonly List<string> Played = new List<string>();
        public bool isPlaying => playing && !paused && (loop || clip == null || Time.unscaledTime - startedAt < clip.length);
        public void Play() { playing = true; paused = false; startedAt = Time.unscaledTime; Played.Add(clip?.name); }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip c) { Played.Add(c?.name); }
        public void PlayOneShot(AudioClip c, float v) => PlayOneShot(c);
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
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
        public bool IsAlive() => isPlaying;
        public bool IsAlive(bool withChildren) => isPlaying;
        public void Play() { playing = true; startedAt = Time.time; }
        public void Play(bool withChildren) => Play();
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) => Stop();
        public void Pause() { playing = false; }
        public void Clear() { }
        public void Emit(int n) { Play(); }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state;
        public void SetTrigger(string n) => parameters[n] = true;
        public void ResetTrigger(string n) => parameters.Remove(n);
        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out object v) && (bool)v;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public void SetInteger(string n, int v) => parameters[n] = v;
        public void Play(string s) => state = s;
        public void Play(string s, int layer, float t) => state = s;
    }

    public class AnimationClip : Object { public float length { get; set; } = 1; }
    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        bool playing; float startedAt;
        public bool isPlaying => playing && Time.time - startedAt < (clip?.length ?? 1);
        public bool Play() { playing = true; startedAt = Time.time; return true; }
        public bool Play(string n) => Play();
        public void Stop() { playing = false; }
        public void Rewind() { startedAt = Time.time; }
    }

    // ---------- physics ----------
    public enum ForceMode2D { Force, Impulse }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112, FreezeAll = 126 }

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
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public bool simulated { get; set; } = true;
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public float rotation { get => transform.eulerAngles.z; set => transform.eulerAngles = new Vector3(0, 0, value); }
        public float inertia { get; set; } = 1;

        public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);
        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += mode == ForceMode2D.Impulse ? f / mass : f / mass * Time.fixedDeltaTime;
        }
        public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            angularVelocity += (mode == ForceMode2D.Impulse ? t / inertia : t / inertia * Time.fixedDeltaTime) * Mathf.Rad2Deg;
        }
        public void MovePosition(Vector2 p) => position = p;
        public void MoveRotation(float a) => rotation = a;
        public void Sleep() { velocity = Vector2.zero; angularVelocity = 0; }
        public void WakeUp() { }

        internal void Integrate(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static) return;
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
            if (!freezeRotation && (constraints & RigidbodyConstraints2D.FreezeRotation) == 0 && angularVelocity != 0)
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
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Impulse ? f / mass : mode == ForceMode.VelocityChange ? f : mode == ForceMode.Acceleration ? f * Time.fixedDeltaTime : f / mass * Time.fixedDeltaTime;
        }
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += mode == ForceMode.Impulse ? t / mass : t / mass * Time.fixedDeltaTime; }
        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
            velocity *= 1f / (1f + dt * drag);
            angularVelocity *= 1f / (1f + dt * angularDrag);
            transform.position += velocity * dt;
            if (constraints != RigidbodyConstraints.FreezeRotation && angularVelocity != Vector3.zero)
                transform.Rotate(angularVelocity * Mathf.Rad2Deg * dt, Space.World);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Vector2 offset { get; set; }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
    public class PolygonCollider2D : Collider2D { }
    public class EdgeCollider2D : Collider2D { }

    public class Collider : Behaviour
    {
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
    public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; }
    public class MeshCollider : Collider { }

    public struct ContactPoint2D { public Vector2 point; public Vector2 normal; }
    public struct ContactPoint { public Vector3 point; public Vector3 normal; }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public Vector2 relativeVelocity { get; }
        public ContactPoint2D[] contacts { get; }
        internal Collision2D(Collider2D other, Collider2D self)
        {
            collider = other; otherCollider = self;
            Vector2 mid = ((Vector2)other.transform.position + (Vector2)self.transform.position) / 2;
            contacts = new[] { new ContactPoint2D { point = mid, normal = ((Vector2)self.transform.position - (Vector2)other.transform.position).normalized } };
            Rigidbody2D a = self.attachedRigidbody, b = other.attachedRigidbody;
            relativeVelocity = (b ? b.velocity : Vector2.zero) - (a ? a.velocity : Vector2.zero);
        }
    }

    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public ContactPoint[] contacts { get; }
        internal Collision(Collider other) { collider = other; contacts = new[] { new ContactPoint { point = other.transform.position } }; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>No collision geometry: a ray hits the first active collider whose bounds it passes through.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) => Raycast(new Ray(origin, direction), out hit, distance);
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = default;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Bounds b = c.bounds;
                Vector3 p = ray.origin + ray.direction * (b.center.z - ray.origin.z);
                if (Math.Abs(p.x - b.center.x) <= b.extents.x && Math.Abs(p.y - b.center.y) <= b.extents.y)
                { hit = new RaycastHit { collider = c, point = p }; return true; }
            }
            return false;
        }
    }
}
