// Stand-in for the Unity engine: plain physics, the navigation agent, and the components and settings that
// are kept but not played or drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>Moves its object each fixed step from the forces added since the last one; mass 1, no gravity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool isKinematic;
        Vector3 accel, dv, angularAccel, angularDv;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force) accel += force / mass;
            if (mode == ForceMode.Acceleration) accel += force;
            if (mode == ForceMode.Impulse) dv += force / mass;
            if (mode == ForceMode.VelocityChange) dv += force;
        }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Torque is added as angular acceleration with no inertia tensor and no mass, unlike
            // Unity, where torque is divided by the body's inertia.
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) angularAccel += torque;
            else angularDv += torque;
        }

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity = (velocity + accel * dt + dv) * Math.Max(0, 1 - drag * dt);
                angularVelocity = (angularVelocity + angularAccel * dt + angularDv) * Math.Max(0, 1 - angularDrag * dt);
                transform.position += velocity * dt;
                float turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
                if (turn > 0) transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
            }
            accel = dv = angularAccel = angularDv = Vector3.zero;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger, enabled = true;
        internal virtual Vector3 HalfSize => Vector3.zero;
        /// <summary>Boxes aligned with the world axes, sized by the object's scale.</summary>
        internal bool Overlaps(Collider o)
        {
            Vector3 d = transform.position - o.transform.position, h = HalfSize + o.HalfSize;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y && Math.Abs(d.z) <= h.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize => Vector3.Scale(size, transform.lossyScale) / 2;
    }

    public class Material : Object
    {
        public Color color;
        public Material(string name, Color color) { this.name = name; this.color = color; }
    }

    public class MeshRenderer : Component { public Material material; }
    public class ParticleSystem : Component { public float emissionRate; }

    public class Animation : Behaviour
    {
        /// <summary>The clip last played.</summary>
        public string playing;
        /// <summary>
        /// Any clip name is recorded and true is returned, unlike Unity, which returns false when
        /// the animation has no clip of that name.
        /// </summary>
        public bool Play(string clip) { playing = clip; return true; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        /// <summary>The clip last started by PlayOneShot, until Stop.</summary>
        public AudioClip playing;
        public void PlayOneShot(AudioClip clip) => playing = clip;
        public void Stop() => playing = null;
    }

    public static class AudioListener { public static float volume = 1; }
    public static class RenderSettings { public static Material skybox; }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    /// <summary>A stand-in display: its modes, in the order a display lists them.</summary>
    public static class Screen
    {
        public static Resolution[] resolutions = {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 75 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 144 },
            new Resolution { width = 1280, height = 720, refreshRate = 144 },
        };
        public static Resolution currentResolution;
        public static int width => currentResolution.width;
        public static int height => currentResolution.height;
        public static bool fullScreen = true;
        internal static void Reset() { currentResolution = resolutions[2]; fullScreen = true; QualitySettings.SetQualityLevel(0); }
        public static void SetResolution(int w, int h, bool full)
        {
            currentResolution = new Resolution { width = w, height = h, refreshRate = currentResolution.refreshRate };
            fullScreen = full;
        }
    }

    /// <summary>Whole numbers by key, kept in a small file so that a save outlives the run.</summary>
    public static class PlayerPrefs
    {
        static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "solarium", "player.prefs");
        static Dictionary<string, int> values;

        public static string path { get => file; set { file = value; values = null; } }

        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            // Each SetInt writes the whole file straight away, unlike Unity, which writes its
            // preferences on Save or on quit.
            Values()[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }

        static Dictionary<string, int> Values() => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its object straight toward the destination at its speed, facing the way it goes.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        public bool hasPath;

        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }

        void Update()
        {
            if (!hasPath) return;
            Vector3 to = destination - transform.position;
            float step = speed * Time.deltaTime;
            if (to.magnitude <= step) { transform.position = destination; hasPath = false; return; }
            // The agent faces the target at once, unlike Unity's agent, which turns at its
            // angularSpeed and speeds up by its acceleration.
            transform.rotation = Quaternion.LookRotation(to);
            transform.position += to.normalized * step;
        }
    }
}
