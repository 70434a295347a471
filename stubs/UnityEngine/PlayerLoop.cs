// Stand-in for Unity (UnityEngine): the engine's loop, which loads a scene and plays it frame by frame, with its clock and its legacy input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int frameCount;

        // Destroys the scene that is there, lets build make the new one, then wakes it.
        public static void Load(Action build)
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                Object.Destroy(gameObject);
            }
            coroutines.Clear();
            loading = true;
            build();
            loading = false;
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.activeSelf)
                {
                    gameObject.components.ForEach(Awake);
                }
            }
            Start();
        }

        // One frame of Time.deltaTime.
        public static void Frame()
        {
            frameCount++;
            Time.time = frameCount * Time.deltaTime;
            Start();
            // Each frame here runs exactly one FixedUpdate and one physics step, both of
            // Time.deltaTime, whereas Unity runs as many fixed steps, zero or more, as the elapsed
            // time needs.
            SendAll("FixedUpdate");
            Physics2D.Simulate(Time.deltaTime);
            SendAll("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeSelf)
                {
                    coroutines.Remove(coroutine);
                }
                else if (frameCount >= coroutine.frame && Time.time + 0.001f >= coroutine.time)
                {
                    coroutines.Remove(coroutine);
                    Resume(coroutine);
                }
            }
            SendAll("LateUpdate");
            SendAll("OnGUI");
            Input.keys.Clear();
            Event.current = new Event();
        }

        public static void DrawGizmos()
        {
            foreach (GameObject gameObject in objects.Where(o => o.activeSelf).ToArray())
            {
                Send(gameObject, "OnDrawGizmos");
            }
        }

        // Start, before the first frame of each behaviour.
        static void Start()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
        }

        internal static void Awake(Component component)
        {
            Send(component, "Awake");
            if (component is Behaviour behaviour && behaviour.enabled)
            {
                Send(component, "OnEnable");
            }
        }

        internal static void Resume(Coroutine coroutine)
        {
            if (coroutine.routine.MoveNext())
            {
                WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
                coroutine.frame = frameCount + 1;
                coroutine.time = Time.time + (wait == null ? 0 : wait.seconds);
                coroutines.Add(coroutine);
            }
        }

        // A message reaches the method of that name, private ones too, as Unity's messages do.
        internal static void Send(Component component, string message, params object[] args)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // An exception from the method propagates out of the frame here, while Unity logs it
            // and goes on with the other scripts.
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Send(GameObject gameObject, string message, params object[] args)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                Send(component, message, args);
            }
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeSelf)
                {
                    Send(behaviour, message);
                }
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        }
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Every frame lasts a fixed 0.02 s here; in Unity, deltaTime is the measured time of the
        /// last frame.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    /// <summary>
    /// Only these four keys exist here, and their numeric values are not Unity's.
    /// </summary>
    public enum KeyCode
    {
        Space,
        E,
        F,
        R
    }

    public static class Input
    {
        // The keys that the host pressed for the next frame.
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }
    }

    public class Event
    {
        public static Event current = new Event();
        public bool isScrollWheel;
        public Vector2 delta;
    }
}
