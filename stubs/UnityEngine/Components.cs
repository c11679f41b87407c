// Stand-in for the Unity engine (UnityEngine): the built-in components the scripts use (audio, animation, renderers,
// light, colliders, particles, camera), Physics.Raycast and the asset types the start creates. Plain state: no sound
// is played and nothing is drawn.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept; the length, channel count, frequency and stream flag are ignored,
        /// so unlike Unity's the clip holds no samples.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return new AudioClip { name = name }; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool isPlaying { get; private set; }     // true after Play until Stop

        /// <summary>
        /// Nothing sounds, and isPlaying never turns false by itself, whereas in Unity it goes
        /// false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Always returns true and never stops, where Unity returns false without a default clip
        /// and isPlaying ends with the clip.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        internal Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        Material own;

        // Each renderer has its own material, as Unity's Renderer.material gives.
        public Material material { get { return own ?? (own = new Material()); } set { own = value; } }

        internal override void Cloned() { if (own != null) own = new Material(own); }
    }

    public class SpriteRenderer : Renderer { }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Texture2D : Object
    {
        public readonly int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }  // particles emitted so far

        /// <summary>
        /// The count only grows because particles never die, whereas Unity's particleCount is the
        /// number currently alive.
        /// </summary>
        public void Emit(int count) { particleCount += count; }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        // Distance along the (normalised) ray to the collider's surface, if the ray hits it from outside.
        internal virtual bool Hit(Vector3 origin, Vector3 direction, out float distance) { distance = 0; return false; }

        internal Vector3 WorldCenter(Vector3 center) { return transform.position + Vector3.Scale(center, transform.lossyScale); }
    }

    // Axis-aligned, scaled by the object's scale.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool Hit(Vector3 origin, Vector3 direction, out float distance)
        {
            // The box keeps to the world axes whatever the rotation, unlike Unity's box collider,
            // which turns with its object.
            Vector3 c = WorldCenter(center), half = Vector3.Scale(size, transform.lossyScale) / 2;
            double near = double.NegativeInfinity, far = double.PositiveInfinity;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                double lo = c[i] - Math.Abs(half[i]), hi = c[i] + Math.Abs(half[i]);
                if (Math.Abs(direction[i]) < 1e-9)
                {
                    if (origin[i] < lo || origin[i] > hi) return false;
                    continue;
                }
                double t1 = (lo - origin[i]) / direction[i], t2 = (hi - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0) return false;
            distance = (float)near;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override bool Hit(Vector3 origin, Vector3 direction, out float distance)
        {
            Vector3 s = transform.lossyScale, oc = origin - WorldCenter(center);
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            float b = Vector3.Dot(oc, direction), disc = b * b - (oc.sqrMagnitude - r * r);
            distance = disc < 0 ? 0 : -b - (float)Math.Sqrt(disc);
            return disc >= 0 && distance >= 0;
        }
    }

    public class Camera : Behaviour
    {
        // The active object tagged "MainCamera" that has an enabled Camera.
        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        // From the camera's position moved by (x, y) of the screen point, going +z.
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position + new Vector3(position.x, position.y, 0), Vector3.forward); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        internal float distance;
    }

    public static class Physics
    {
        // The nearest enabled BoxCollider/SphereCollider of an active scene object within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            bool hit = false;
            foreach (GameObject g in Engine.scene)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Collider c in g.GetComponents<Collider>())
                {
                    float t;
                    if (!c.enabled || !c.Hit(origin, d, out t) || t > maxDistance || (hit && t >= hitInfo.distance)) continue;
                    hitInfo = new RaycastHit { point = origin + d * t, distance = t };
                    hit = true;
                }
            }
            return hit;
        }
    }
}
