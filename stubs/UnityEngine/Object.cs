// Stand-in for Unity (UnityEngine): the objects of a scene, their components and the attributes that the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj)
        {
            // Destruction is immediate here and sends only OnDisable, whereas Unity destroys later
            // in the frame and also sends OnDestroy. A component destroyed on its own is only
            // flagged here and stays on its GameObject, while Unity would remove it.
            if (obj is GameObject gameObject)
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is Behaviour behaviour && behaviour.enabled && gameObject.activeSelf)
                    {
                        PlayerLoop.Send(component, "OnDisable");
                    }
                    component.destroyed = true;
                }
                PlayerLoop.objects.Remove(gameObject);
            }
            obj.destroyed = true;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object obj && this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public Transform transform
        {
            get { return GetComponent<Transform>(); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also sends OnEnable or OnDisable, and Awake on the
            // first activation.
            activeSelf = value;
        }

        public static GameObject Find(string name)
        {
            return PlayerLoop.objects.Find(o => o.activeSelf && o.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            // Unity wakes a component added to an inactive GameObject only once that object
            // activates; here it wakes at once unless a scene is loading.
            if (!PlayerLoop.loading)
            {
                PlayerLoop.Awake(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Vector3 up
        {
            get
            {
                float angle = rotation.eulerAngles.z * Mathf.Deg2Rad;
                return new Vector3(-MathF.Sin(angle), MathF.Cos(angle), 0);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value != isEnabled)
                {
                    isEnabled = value;
                    // The message is sent here even when the GameObject is inactive, which Unity
                    // does not do.
                    PlayerLoop.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            PlayerLoop.Resume(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float time;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
