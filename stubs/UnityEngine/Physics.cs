// Stand-in for the game engine (UnityEngine), which can't be had here: boxes, bodies, contacts and
// rays in world-aligned boxes, the camera and sound, with only what the scripts and host/ use.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None, FreezeAll }
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// Adds the force straight to the velocity whatever the mode, and never divides by mass,
        /// whereas Unity's Impulse mode divides the impulse by the body's mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    // Axis-aligned in world space: the object's rotation is ignored.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal Vector3 Min => transform.position + center - size * 0.5f;
        internal Vector3 Max => transform.position + center + size * 0.5f;
    }

    public class Collision
    {
        internal Collision(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        internal static readonly List<(BoxCollider, BoxCollider)> contacts = new List<(BoxCollider, BoxCollider)>();

        static float[] Axes(Vector3 v) => new[] { v.x, v.y, v.z };

        // Moves the bodies by their velocity, then sends the contacts that began and ended.
        internal static void Step()
        {
            foreach (Rigidbody r in Engine.All<Rigidbody>())
                if (r.constraints != RigidbodyConstraints.FreezeAll) r.transform.position += r.velocity * 0.02f;
            List<BoxCollider> boxes = Engine.All<BoxCollider>();
            var now = new List<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // A pair with a trigger reports contacts here even when neither box has a
                    // Rigidbody, while Unity sends trigger messages only when one side has one.
                    if (a.gameObject != b.gameObject && Overlap(a, b) && (a.isTrigger || b.isTrigger
                        || a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null))
                        now.Add((a, b));
                }
            foreach (var pair in now.Except(contacts).ToList()) Contact(pair, "Enter");
            foreach (var pair in contacts.Except(now).ToList())
                if (!pair.Item1.destroyed && !pair.Item2.destroyed) Contact(pair, "Exit");
            contacts.Clear();
            contacts.AddRange(now);
        }
        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            float[] amin = Axes(a.Min), amax = Axes(a.Max), bmin = Axes(b.Min), bmax = Axes(b.Max);
            for (int k = 0; k < 3; k++)
                if (amin[k] >= bmax[k] || bmin[k] >= amax[k]) return false;
            return true;
        }
        static void Contact((BoxCollider a, BoxCollider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Tell(pair.a.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? pair.b : new Collision(pair.b.gameObject));
            Tell(pair.b.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? pair.a : new Collision(pair.a.gameObject));
        }
        static void Tell(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, message, arg);
        }

        // Hits the nearest box that the ray enters ahead of its origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default;
            float best = float.MaxValue;
            float[] o = Axes(origin), d = Axes(direction);
            foreach (BoxCollider box in Engine.All<BoxCollider>())
            {
                float[] min = Axes(box.Min), max = Axes(box.Max);
                float enter = float.MinValue, leave = float.MaxValue;
                for (int k = 0; k < 3; k++)
                {
                    if (d[k] == 0)
                    {
                        if (o[k] <= min[k] || o[k] >= max[k]) leave = float.MinValue;
                        continue;
                    }
                    float t1 = (min[k] - o[k]) / d[k], t2 = (max[k] - o[k]) / d[k];
                    enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                    leave = System.Math.Min(leave, System.Math.Max(t1, t2));
                }
                if (enter > 0 && enter <= leave && enter < best)
                {
                    best = enter;
                    // Only transform is filled, while Unity's hit also gives the point, normal,
                    // distance and collider.
                    hit.transform = box.transform;
                }
            }
            return best < float.MaxValue;
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        double end;
        public AudioClip clip;
        public bool isPlaying => Engine.realtime < end;
        public void Play()
        {
            end = Engine.realtime + clip.length;
            Debug.Log("sound: " + clip.name);
        }
    }
}
