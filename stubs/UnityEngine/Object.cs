// Stand-in for the Unity engine's objects, game objects and components: only what this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>
    /// Only the bool test sees destroyed objects here: == null stays false for them, unlike Unity,
    /// whose == treats a destroyed object as null.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // A missing object, or one of a scene that has ended, tests false.
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Only a GameObject can be copied in this stub; Unity also accepts a component, cloning
        /// its whole object.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)(Object)(original as GameObject).Clone(parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)(original as GameObject).Clone(null, position);
        }

        internal Object Copy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject") : this(name, false) { }

        // An asset (a loaded prefab) stays out of the scene.
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            transform = Attach(new Transform());
            if (!asset) PlayerLoop.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake is sent on activation here; Unity also sends OnEnable, and OnDisable on
        /// deactivation.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            if (activeInHierarchy) component.Wake();
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Awake for the components of this object and its children that are active and not yet awake.
        void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (var component in components.ToList()) component.Wake();
            foreach (var child in transform.children.ToList()) child.gameObject.Wake();
        }

        internal GameObject Clone(Transform parent, Vector3? position)
        {
            var copy = Build(parent);
            if (position.HasValue) copy.transform.position = position.Value;
            copy.Wake();
            return copy;
        }

        GameObject Build(Transform parent)
        {
            // The copy keeps the original's name, where Unity adds (Clone).
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            copy.transform.localScale = transform.localScale;
            foreach (var component in components.Skip(1))
            {
                var c = (Component)component.Copy();
                c.woken = c.started = false;
                copy.Attach(c);
            }
            foreach (var child in transform.children) child.gameObject.Build(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool woken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal void Wake()
        {
            if (woken) return;
            woken = true;
            Call("Awake");
        }

        // The engine calls its messages by name, private ones too.
        internal void Call(string method)
        {
            // An exception in a message escapes and stops the run here; Unity logs it and goes on
            // with the other scripts.
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        // The parent's rotation and scale are left out.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Transform GetChild(int index) => children[index];
    }
}
