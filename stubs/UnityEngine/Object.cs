// Stand-in for the game engine (UnityEngine), which can't be had here: objects, components and
// transforms, with only the members that the scripts and the start program (host/) call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b ? this == b : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        internal Object Clone() => (Object)MemberwiseClone();

        /// <summary>
        /// Only a GameObject can be copied here. Unity also accepts a component, copying its object
        /// and returning the matching component of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = (GameObject)(Object)original;
            return (T)(Object)Engine.Copy(source, source.transform.position, source.transform.rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)(Object)Engine.Copy((GameObject)(Object)original, position, rotation);
        public static void Destroy(Object obj)
        {
            if (!Dead(obj)) Engine.doomed.Add(obj);
        }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.Active())
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type t in types)
                if (t != typeof(RectTransform)) Attach((Component)Activator.CreateInstance(t));
        }
        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        /// <summary>
        /// No Awake is sent on AddComponent here, while Unity sends it at once to a component added
        /// to an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
        public GameObject gameObject => this;
        public bool active => activeSelf;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }
        /// <summary>
        /// The whole name is matched as given; Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Active())
                if (go.name == name) return go;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.Active())
                if (go.tag == tag) return go;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool started;

        public Coroutine StartCoroutine(string methodName)
            => StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.Any).Invoke(this, null));
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            c.Step();
            if (!c.done) Engine.coroutines.Add(c);
            return c;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // The local position is kept, so the world position changes. Unity's parent setter
                // keeps the world position instead.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are searched by exact name; Unity also accepts a path.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
    }

    public class RectTransform : Transform { }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        internal readonly MonoBehaviour owner;
        internal bool done;
        object wait;
        double until;
        long frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
        internal bool Ready => frame < Engine.frame
            && (wait is WaitForSeconds ? Engine.time >= until - 1e-6 : !(wait is Coroutine c) || c.done);
        internal void Step()
        {
            done = !routine.MoveNext();
            wait = routine.Current;
            frame = Engine.frame;
            if (wait is WaitForSeconds w) until = Engine.time + w.seconds;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class HideInInspector : Attribute { }
}
