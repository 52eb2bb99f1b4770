// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and
// MonoBehaviour. A plain stand-in, not a rebuild; Engine.cs runs their lifecycle and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's object model kept small. GameObjects, components and transforms live in Engine's
    /// lists, and a destroyed object reads as null, as in Unity.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        internal Object Copy() => (Object)MemberwiseClone();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = Engine.Clone(original, null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Refresh(clone);
            return clone;
        }

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        public static void DestroyObject(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.Kill(obj);
        public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).keep = true;

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();

        /// <summary>The array is made with the asked element type, so it casts to T[].</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            var array = (Object[])Array.CreateInstance(type, found.Length);
            found.CopyTo(array, 0);
            return array;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, asset;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent ? transform.parent.gameObject.activeInHierarchy : !asset);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            // Unlike Unity, every change of active state is also printed as a line naming the
            // object.
            Engine.Print((value ? "[shown] " : "[hidden] ") + name);
            Engine.Refresh(this);
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
                Engine.Refresh(b);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component, new() => Attach(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponentInChildren<T>() => Children<T>(false).FirstOrDefault();

        /// <summary>As in Unity: nothing from an object that is inactive in the hierarchy, unless includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => includeInactive || activeInHierarchy ? Children<T>(includeInactive).ToArray() : new T[0];

        /// <summary>The object itself always, then its children that are active themselves (all of them with includeInactive).</summary>
        List<T> Children<T>(bool includeInactive)
        {
            var found = components.OfType<T>().ToList();
            foreach (var child in transform.children)
                if (includeInactive || child.gameObject.activeSelf)
                    found.AddRange(child.gameObject.Children<T>(includeInactive));
            return found;
        }

        /// <summary>
        /// The tag is compared as a plain string. Unity reports an error when the tag is not
        /// defined, while here any differing string simply gives false.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(this, methodName, value, options);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void StopAllCoroutines() => Engine.Stop(this);
        public void Invoke(string methodName, float time) => Engine.After(time, this, () => Engine.Call(this, methodName));
    }

    /// <summary>A running coroutine and what it waits for.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame { }

    /// <summary>The world pose; a child keeps its pose relative to its parent.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform up;
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Parent scale is not modelled: the world position is the parent's position plus its
        /// rotated local offset, whereas Unity also scales that offset by the parent's scale.
        /// </summary>
        public Vector3 position
        {
            get => up ? up.position + up.rotation * localPosition : localPosition;
            set => localPosition = up ? Quaternion.Inverse(up.rotation) * (value - up.position) : value;
        }

        public Quaternion rotation
        {
            get => up ? up.rotation * localRotation : localRotation;
            set => localRotation = up ? Quaternion.Inverse(up.rotation) * value : value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Transform parent
        {
            get => up;
            set
            {
                var p = position;
                var r = rotation;
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform root => up ? up.root : this;
        public Transform GetChild(int index) => children[index];

        public void DetachChildren()
        {
            foreach (var child in children.ToArray())
                child.parent = null;
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class RectTransform : Component
    {
        public Vector2 anchorMax;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
