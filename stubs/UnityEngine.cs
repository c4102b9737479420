// Stand-in for the Unity engine (UnityEngine), which can't run here: the members that src/ calls,
// and Host, the part the engine does itself (frames, messages, the scene's objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.ActiveComponents().OfType<T>().FirstOrDefault();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeInHierarchy);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in original.components)
            {
                // Each component is a shallow copy, so its reference fields still point where the
                // original's did. Unity instead points references inside the copied object at the
                // copy's own parts.
                copy.Attach((Component)c.MemberwiseClone());
            }
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Only a GameObject is removed; a component passed here stays. Removal waits for the
            // timers at the end of a later Step, so even with t of 0 the object runs that frame's
            // Update. In Unity it would be gone by the end of the current frame.
            Host.Schedule(t, () => Host.objects.Remove(obj as GameObject));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => active;
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Null when T is a Rigidbody and one is there already: an object holds one Rigidbody.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            if (typeof(T) == typeof(Rigidbody) && GetComponent<Rigidbody>() != null) return null;
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            // Awake runs on attach even when the object is inactive. Unity waits until the object
            // is first active.
            Host.Message(component, "Awake", null);
        }

        /// <summary>Calls the named method, private too, on each MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no behaviour has is silently ignored. Unity's default SendMessage
            // logs an error when nothing receives it.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                Host.Message(behaviour, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 up => rotation * Vector3.up;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// The routine has no owner here. It keeps running after its object is deactivated or
        /// cleared away, which in Unity stops it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.Resume(routine);

        public void Invoke(string methodName, float time)
        {
            Host.Schedule(time, () => Host.Message(this, methodName, null));
        }
    }

    public class Camera : Behaviour { }
    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Nothing is played: the clip's name is printed and the volume is ignored.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine("sound: " + clip.name);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        public readonly SortedDictionary<string, bool> bools = new SortedDictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public enum CollisionDetectionMode { Discrete, Continuous }
    public enum ForceMode { Impulse }

    /// <summary>Keeps its velocity; nothing is simulated.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public CollisionDetectionMode collisionDetectionMode;

        /// <summary>An impulse on a body of mass 1.</summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public Collider collider;
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject;
        public Vector3 moveDirection;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled collider of an active object whose axis-aligned box the ray crosses
        /// within maxDistance; a box that holds the origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (Collider collider in Host.ActiveComponents().OfType<Collider>().Where(c => c.enabled))
            {
                BoxCollider box = collider as BoxCollider;
                Vector3 center = collider.transform.position + (box != null ? box.center : Vector3.zero);
                Vector3 half = (box != null ? box.size : Vector3.one) * 0.5f;
                float enter = 0, exit = nearest;
                bool inside = true;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    float min = center[i] - half[i], max = center[i] + half[i];
                    inside &= origin[i] >= min && origin[i] <= max;
                    if (Math.Abs(direction[i]) < 1e-6f)
                    {
                        if (origin[i] < min || origin[i] > max) exit = -1;
                        continue;
                    }
                    float t1 = (min - origin[i]) / direction[i], t2 = (max - origin[i]) / direction[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (!inside && enter <= exit)
                {
                    nearest = enter;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static int frameCount;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        /// <summary>The rotation whose forward is <paramref name="forward"/> and whose up leans to Vector3.up.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude < 1e-6f) return identity;
            Vector3 f = forward.normalized;
            Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
            Vector3 u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z;
            if (trace > 0)
            {
                float s = (float)Math.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float s3 = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / s3, (f.y + u.z) / s3, s3 / 4, (r.y - u.x) / s3);
        }

        /// <summary>Spherical interpolation along the shorter arc, t clamped to [0, 1].</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            float sign = dot < 0 ? -1 : 1;
            dot *= sign;
            float wa = 1 - t, wb = t * sign;
            if (dot < 0.9995f)
            {
                double angle = Math.Acos(dot), sin = Math.Sin(angle);
                wa = (float)(Math.Sin(wa * angle) / sin);
                wb = (float)(Math.Sin(t * angle) / sin) * sign;
            }
            Quaternion q = new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
            float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }
    }

    /// <summary>
    /// The host's part, which the engine does itself: the scene's objects, frames, messages and
    /// what is due after a time.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(IEnumerator routine, double at, int frame)> routines = new List<(IEnumerator, double, int)>();
        static readonly List<(double at, Action act)> timers = new List<(double, Action)>();
        static double time;

        /// <summary>One frame of <paramref name="deltaTime"/> seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            time += deltaTime;
            GameObject[] frame = objects.ToArray();
            foreach (bool update in new[] { false, true })
            {
                foreach (GameObject go in frame)
                {
                    foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                    {
                        if (!objects.Contains(go) || !go.activeInHierarchy || !behaviour.enabled || behaviour.started != update) continue;
                        behaviour.started = true;
                        Message(behaviour, update ? "Update" : "Start", null);
                    }
                }
            }
            foreach (AI.NavMeshAgent agent in ActiveComponents().OfType<AI.NavMeshAgent>())
            {
                Vector3 way = agent.destination - agent.transform.position;
                float step = agent.speed * deltaTime;
                agent.transform.position = way.magnitude <= step ? agent.destination : agent.transform.position + way.normalized * step;
            }
            foreach (var routine in routines.ToArray())
            {
                if (routine.frame < Time.frameCount && time >= routine.at - 1e-4 && routines.Remove(routine)) Resume(routine.routine);
            }
            foreach (var timer in timers.ToArray())
            {
                if (time >= timer.at - 1e-4 && timers.Remove(timer)) timer.act();
            }
        }

        internal static IEnumerable<Component> ActiveComponents() => objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components);

        /// <summary>The scene's object of that name, active or not.</summary>
        public static GameObject Find(string name) => objects.Find(go => go.name == name);

        /// <summary>An object kept out of the scene, for Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
            timers.Clear();
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                routines.Add((routine, time + wait, Time.frameCount));
            }
        }

        internal static void Schedule(float delay, Action act) => timers.Add((time + delay, act));

        internal static void Message(Component component, string name, object value)
        {
            MethodInfo method = component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] args = method?.GetParameters().Length == 1 ? new[] { value } : null;
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
