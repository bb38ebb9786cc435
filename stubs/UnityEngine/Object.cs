// Stand-in for the Unity engine (UnityEngine): the object model. Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with Unity's rules kept plain; the frame loop that drives them is in Engine.cs.
// Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u && this == u;
        public override int GetHashCode() => id;

        /// <summary>
        /// Only a GameObject can be copied here: passing a component fails the cast with an
        /// InvalidCastException. Unity instead copies the component's whole object and returns the
        /// copy's component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original, null, true);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            GameObject copy = Engine.Clone((GameObject)(Object)original, parent, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Sync(copy);
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj, float t = 0) { if (obj) Engine.doomed.Add((obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) => Engine.Kill(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.Root(((target as Component)?.gameObject ?? (GameObject)target)).keep = true;
        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, inScene = true, keep;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Engine.Attach(this, new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Engine.Attach(this, new T());
            Engine.Refresh(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (!c.destroyed && c is T found) return found;
            return default;
        }
        public T GetComponentInChildren<T>() => Engine.Tree(this, true).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// Inactive objects are left out, as in Unity.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live<Transform>().Select(t => t.gameObject).Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, on, started;
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { isEnabled = value; Engine.Refresh(this); }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal float wake;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(new Coroutine { owner = this, routine = routine });
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Engine.Method(GetType(), methodName, -1);
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.Run(new Coroutine { owner = this, routine = routine, name = methodName });
        }
        public void StopCoroutine(string methodName) => Engine.routines.Where(r => r.owner == this && r.name == methodName).ToList().ForEach(r => r.done = true);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.method == methodName);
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
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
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
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }
}
