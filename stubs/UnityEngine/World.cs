// Stand-in for the Unity engine (not Unity itself): the scene, the frame loop, messages,
// serialized-field defaults and Instantiate, plus the small Host API that the example and the
// tests use in the editor's and the player's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Object> ToDestroy = new List<Object>();
        internal static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        internal static readonly HashSet<UI.LayoutGroup> Layouts = new HashSet<UI.LayoutGroup>();
        internal static int Frame;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static IEnumerable<T> Active<T>()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static IEnumerable<MonoBehaviour> Scripts(GameObject o)
        {
            return o.components.OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList();
        }

        internal static MethodInfo Method(Type type, string name)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(Members).FirstOrDefault(m => m.Name == name);
                if (method != null) return method;
            }
            return null;
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method = Method(target.GetType(), message);
            if (method == null || method.GetParameters().Length != args.Length) return;
            // An exception thrown in a message goes back to the caller of Step and stops the rest
            // of the frame, unlike Unity, which logs the exception and goes on to the other
            // scripts.
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>
        /// Disabled scripts are skipped, unlike Unity, which also sends its collision and trigger
        /// messages to disabled scripts.
        /// </summary>
        internal static void SendToObject(GameObject o, string message, params object[] args)
        {
            foreach (MonoBehaviour script in Scripts(o))
                if (script.enabled && o.activeInHierarchy) Send(script, message, args);
        }

        internal static void Wake(Component component)
        {
            if (!(component is Behaviour behaviour) || !component.gameObject.activeInHierarchy) return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                FillDefaults(behaviour);
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && component.gameObject.activeInHierarchy) Send(behaviour, "OnEnable");
        }

        internal static void Activate(GameObject o)
        {
            foreach (Component component in o.components.ToList())
                if (o.activeInHierarchy) Wake(component);
            foreach (Transform child in o.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject o)
        {
            foreach (MonoBehaviour script in Scripts(o))
            {
                Coroutines.ForEach(c => { if (c.owner == script) c.done = true; });
                if (script.awoken && script.enabled) Send(script, "OnDisable");
            }
            foreach (Transform child in o.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(object) && type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(Members))
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        if (!field.IsDefined(typeof(NonSerializedAttribute))) yield return field;
        }

        static bool IsSerializableClass(Type type)
        {
            return type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type)
                && type.GetConstructor(Type.EmptyTypes) != null;
        }

        static object EmptyValue(Type type)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (IsSerializableClass(type)) return FillDefaults(Activator.CreateInstance(type));
            return null;
        }

        internal static object FillDefaults(object target)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                object value = field.GetValue(target);
                if (value == null) field.SetValue(target, EmptyValue(field.FieldType));
                else if (value is IList items)
                {
                    foreach (object item in items)
                        if (item != null && IsSerializableClass(item.GetType())) FillDefaults(item);
                }
                else if (IsSerializableClass(value.GetType())) FillDefaults(value);
            }
            return target;
        }

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.SetActive(false);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            if (source.transform.GetType() != typeof(Transform)) copy.AddComponent(source.transform.GetType());
            copy.transform.CopyLocal(source.transform);
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var added = (Component)Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                map[component] = added;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(World).Assembly;
            if (from is Behaviour behaviour) ((Behaviour)to).enabled = behaviour.enabled;
            for (Type type = from.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(Members))
                    if (engineType || field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object reference) return map.TryGetValue(reference, out Object copy) ? copy : reference;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value is Events.UnityEvent unityEvent) return unityEvent.Copy();
            if (value != null && IsSerializableClass(value.GetType()))
            {
                object copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            // A field whose type Unity does not serialize, such as a Dictionary, is handed over as
            // the same object, so the original and the copy share it. Unity's Instantiate instead
            // leaves such a field as the new instance's own initializers set it.
            return value;
        }

        /// <summary>
        /// Physics runs once per frame with the frame's delta and no FixedUpdate message is sent,
        /// unlike Unity, which sends FixedUpdate and steps physics on a fixed timestep, zero or
        /// more times per frame.
        /// </summary>
        internal static void Step(float delta)
        {
            Frame++;
            Time.Advance(delta);
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
                if (behaviour.enabled && !behaviour.started && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            Physics2D.Simulate();
            Physics.Simulate();
            Call("Update");
            foreach (Coroutine coroutine in Coroutines.ToList())
                if (!coroutine.done && coroutine.Ready) coroutine.Step();
            Coroutines.RemoveAll(c => c.done);
            Call("LateUpdate");
            Renderer.CheckVisibility();
            foreach (Object o in ToDestroy.ToList()) DestroyNow(o);
            ToDestroy.Clear();
            foreach (UI.LayoutGroup group in Layouts.Where(g => g).ToList()) group.Layout();
            Layouts.Clear();
            Input.EndFrame();
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour script in Active<MonoBehaviour>())
                if (script.started && script.enabled && script.gameObject.activeInHierarchy && !script.destroyed) Send(script, message);
        }

        /// <summary>
        /// Neither a component nor a whole object gets an OnDestroy message here, unlike Unity,
        /// which calls OnDestroy on each destroyed script that had been awoken.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Component component && !(o is Transform))
            {
                if (component is MonoBehaviour script && script.awoken && script.enabled && component.gameObject.activeInHierarchy)
                    Send(script, "OnDisable");
                Coroutines.ForEach(c => { if (c.owner == o) c.done = true; });
                component.gameObject.components.Remove(component);
                o.destroyed = true;
                return;
            }
            GameObject target = o is GameObject g ? g : ((Component)o).gameObject;
            if (target.activeInHierarchy) Deactivate(target);
            MarkDestroyed(target);
            target.transform.SetParent(null, true);
        }

        static void MarkDestroyed(GameObject o)
        {
            foreach (Transform child in o.transform.children.ToList()) MarkDestroyed(child.gameObject);
            Coroutines.ForEach(c => { if (c.owner.gameObject == o) c.done = true; });
            o.components.ForEach(c => c.destroyed = true);
            o.destroyed = true;
            Objects.Remove(o);
        }

        internal static void Reset()
        {
            foreach (GameObject o in Objects.Where(o => o.transform.parent == null).ToList())
                if (!o.isAsset)
                    try { DestroyNow(o); }
                    catch (Exception e) { Debug.Log(e.Message); }
            foreach (GameObject o in Objects.ToList()) MarkDestroyed(o);
            Objects.Clear();
            Coroutines.Clear();
            ToDestroy.Clear();
            Resources.Clear();
            Layouts.Clear();
            Frame = 0;
        }

        internal static FieldInfo Field(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Members);
                if (field != null) return field;
            }
            throw new MissingFieldException(name);
        }
    }

    /// <summary>
    /// The host's part, for the example and the tests: frames, the world's reset, input, the
    /// Inspector's field values, prefab assets and Resources paths.
    /// </summary>
    public static class Host
    {
        public static string OpenedUrl { get; internal set; }

        public static void Step(float deltaTime = 0.02f) { World.Step(deltaTime); }

        public static void Steps(int frames, float deltaTime = 0.02f)
        {
            for (int i = 0; i < frames; i++) World.Step(deltaTime);
        }

        public static void Reset()
        {
            World.Reset();
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            SceneManagement.SceneManager.LoadScene("SampleScene");
            Screen.width = 1920;
            Screen.height = 1080;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            OpenedUrl = null;
        }

        /// <summary>Sets a field by name as the Inspector does, base classes included.</summary>
        public static T Set<T>(this T target, string field, object value)
        {
            FieldInfo info = World.Field(target.GetType(), field);
            if (value is IConvertible && info.FieldType.IsPrimitive) value = Convert.ChangeType(value, info.FieldType);
            if (value is int mask && info.FieldType == typeof(LayerMask)) value = (LayerMask)mask;
            info.SetValue(target, value);
            return target;
        }

        public static object Get(this object target, string field)
        {
            return World.Field(target.GetType(), field).GetValue(target);
        }

        /// <summary>A GameObject kept as an asset: outside the scene, never woken or updated.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, true);
        }

        public static void AddResource(string path, Object asset) { World.Resources[path] = asset; }

        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }
        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
        public static void PressButton(string name) { Input.buttonsDown.Add(name); }
        public static void ReleaseButton(string name) { Input.buttonsUp.Add(name); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }
    }
}
