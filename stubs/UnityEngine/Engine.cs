// A stand-in for the Unity engine: objects, components, behaviours and the frame that runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal float destroyAt = float.PositiveInfinity;

        public virtual string name { get; set; }

        // Unity's null: a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || a.destroyed;
            bool bGone = (object)b == null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// An active copy of original at position, each component copied field by field with its
        /// engine state fresh; references to the original's own components point at the copy's.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy starts active and gets OnEnable even when the original is inactive, as the
            // Scenes prefabs are. In Unity a clone keeps the original's active state.
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.components.Clear();
            foreach (Component c in original.components)
            {
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is MonoBehaviour m)
                {
                    m.started = false;
                }
                copy.components.Add(k);
            }
            foreach (Component k in copy.components)
            {
                foreach (FieldInfo f in k.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.GetValue(k) is Component r && (object)r.gameObject == original)
                    {
                        f.SetValue(k, copy.components[original.components.IndexOf(r)]);
                    }
                }
            }
            copy.transform.position = position;
            copy.Send("OnEnable");
            return copy;
        }

        // Takes effect at the end of the frame, or t seconds of game time later.
        public static void Destroy(Object obj, float t = 0f)
        {
            // Engine.Frame checks destroyAt only on GameObjects, so destroying a component leaves
            // it in place here, unlike Unity, which removes the component.
            obj.destroyAt = Math.Min(obj.destroyAt, Time.time + t);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            // Only OnEnable is sent. Unity calls Awake on a newly added component first, which
            // this never does.
            if (activeSelf)
            {
                (c as MonoBehaviour)?.Send("OnEnable");
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            // Deactivating sends no OnDisable, and activating sends OnEnable even to disabled
            // behaviours, unlike Unity.
            bool wakes = value && !activeSelf;
            activeSelf = value;
            if (wakes)
            {
                Send("OnEnable");
            }
        }

        internal void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
            {
                m.Send(message, args);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs the routine at once up to its first yield.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(c);
            c.Resume();
            return c;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Send(methodName));

        // Message methods are found by name, private or public.
        internal object Send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(this, args);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal bool done;

        internal bool Ready => frame < Engine.frame && (routine.Current is WaitForSeconds w ? Time.time >= w.until
            : !(routine.Current is WaitUntil u) || u.predicate());

        internal void Resume()
        {
            frame = Engine.frame;
            done = !routine.MoveNext();
        }
    }

    public class WaitForSeconds
    {
        internal float until;
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    public class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    /// <summary>
    /// The frame, as the engine runs it: time, trigger contacts, Start, Update, coroutines, the
    /// destroyed objects, then the frame's keys are cleared.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static int frame;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Frame(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            Contacts();
            foreach (MonoBehaviour m in live.Where(m => !m.started && Runs(m)))
            {
                m.started = true;
                m.Send("Start");
            }
            foreach (MonoBehaviour m in live.Where(m => m.started && Runs(m)))
            {
                m.Send("Update");
            }
            foreach (Coroutine c in routines.ToList())
            {
                // A coroutine keeps running while its owner's object is inactive, whereas Unity
                // stops coroutines when the object is deactivated.
                if (!c.done && c.owner != null && c.Ready)
                {
                    c.Resume();
                }
            }
            foreach (GameObject g in objects.Where(g => g.destroyAt <= Time.time).ToList())
            {
                Remove(g);
            }
            routines.RemoveAll(c => c.done || c.owner == null);
            Input.keys.Clear();
        }

        static bool Runs(MonoBehaviour m) => m != null && m.enabled && m.gameObject.activeSelf;

        // Enabled colliders on active objects touch when their unit squares overlap.
        static void Contacts()
        {
            List<Collider2D> colliders = objects.Where(g => g.activeSelf)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    // Only entry is reported. Unlike Unity, no OnTriggerStay2D or OnTriggerExit2D
                    // is sent, and neither a Rigidbody2D nor a trigger flag is needed.
                    if (Math.Abs(d.x) < 1 && Math.Abs(d.y) < 1 && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        a.gameObject.Send("OnTriggerEnter2D", b);
                        b.gameObject.Send("OnTriggerEnter2D", a);
                    }
                }
            }
            touching = now;
        }

        internal static void Remove(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
        }
    }
}
