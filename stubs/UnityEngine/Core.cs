// Stand-in for the Unity engine (not Unity itself): objects, game objects, components and the
// script lifecycle, written from what src/ calls. Host drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        /// <summary>
        /// Uses the bare type name, so the ground prints as Ground (GameObject), while Unity prints
        /// Ground (UnityEngine.GameObject).
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj)
        {
            if (obj) World.ToDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return World.Clone(original, null, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            Transform source = original is GameObject g ? g.transform : ((Component)(Object)original).transform;
            if (worldPositionStays) return World.Clone(original, parent, source.position, source.rotation);
            return World.Clone(original, parent, null, null);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            World.Objects.Add(this);
        }

        internal GameObject(string name, bool isAsset) : this(name)
        {
            this.isAsset = isAsset;
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed) return false;
                return transform.parent != null ? transform.parent.gameObject.activeInHierarchy : !isAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy) World.Activate(this);
            else if (wasActive && !activeInHierarchy) World.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                var replacement = (Transform)Activator.CreateInstance(type);
                replacement.gameObject = this;
                replacement.TakeOver(transform);
                components[components.IndexOf(transform)] = replacement;
                transform = replacement;
                return replacement;
            }
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour) World.FillDefaults(component);
            if (activeInHierarchy) World.Wake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy && transform.parent != null) return;
            found.AddRange(components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in transform.children) child.gameObject.Collect(found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// Any string is simply compared here, while Unity reports an error for a tag that isn't
        /// defined.
        /// </summary>
        public bool CompareTag(string value) { return tag == value; }

        public static GameObject Find(string name)
        {
            // Only whole names match here, while Unity's Find also reads a name containing '/' as
            // a path through the hierarchy.
            return World.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public virtual Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public bool CompareTag(string value) { return gameObject.CompareTag(value); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                World.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                // This is logged as a plain message here, while Unity logs this case as an error.
                Debug.Log("Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            World.Coroutines.Add(coroutine);
            coroutine.Step();
            // A routine that finishes on its first step gives null here, while Unity still returns
            // a Coroutine.
            return coroutine.done ? null : coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeAfter(methodName, time));
        }

        IEnumerator InvokeAfter(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            World.Send(this, methodName);
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        int readyFrame;
        double readyTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready { get { return World.Frame >= readyFrame && Time.exactTime >= readyTime - 1e-6; } }

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            readyFrame = World.Frame + 1;
            readyTime = routine.Current is WaitForSeconds wait ? Time.exactTime + wait.seconds : 0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// The text is dropped here, while Unity's attribute keeps it in a tooltip field, as Header and
    /// Range keep theirs.
    /// </summary>
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
