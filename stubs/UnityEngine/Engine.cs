// Stand-in for the Unity engine (not Unity itself): time, input, camera, screen, saving, JSON,
// resources, scenes and the renderer-side components, which keep what they are told so that the
// host can read it back. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        internal static double exactTime;

        public static float deltaTime { get; private set; }
        public static float time { get { return (float)exactTime; } }
        public static float timeScale { get; set; } = 1;

        internal static void Advance(float delta)
        {
            deltaTime = delta * timeScale;
            exactTime += deltaTime;
        }

        internal static void Reset()
        {
            exactTime = 0;
            deltaTime = 0;
            timeScale = 1;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { A, D, LeftArrow, RightArrow, Mouse0 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    /// <summary>What the host set for the frame; touches, downs and ups last that one frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || buttonsDown.Count > 0; } }

        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0; }
        /// <summary>
        /// Returns the host's value unchanged, just as GetAxis does, while Unity smooths keyboard
        /// input in GetAxis and gives it unsmoothed only through GetAxisRaw.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        internal static void EndFrame()
        {
            touches = new Touch[0];
            keysDown.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>An orthographic camera over Screen.width x Screen.height pixels.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return World.Active<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position, viewport = ScreenToViewportPoint(position);
            return new Vector3(center.x + (viewport.x - 0.5f) * 2 * HalfWidth, center.y + (viewport.y - 0.5f) * 2 * orthographicSize, center.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
        }

        internal bool Sees(Vector3 point)
        {
            Vector3 center = transform.position;
            return Math.Abs(point.x - center.x) <= HalfWidth && Math.Abs(point.y - center.y) <= orthographicSize;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        /// <summary>
        /// Only logs the URL and records it for the host, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            Host.OpenedUrl = url;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        /// <summary>
        /// Draws nothing, while Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    /// <summary>
    /// Values live in memory for the run only, while Unity writes them to disk.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue)
        {
            return values.TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void DeleteAll() { values.Clear(); }
    }

    /// <summary>The public and [SerializeField] fields, objects left out; Json.NET does the work.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }

        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Fields holding an engine Object are left out entirely, while Unity writes them
                // as an instance ID.
                return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
                    .Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return World.Resources.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public readonly List<AudioClip> playedClips = new List<AudioClip>();

        /// <summary>
        /// Only records the clip, so nothing is heard.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { playedClips.Add(clip); }
    }

    public class Renderer : Behaviour
    {
        bool wasVisible;

        /// <summary>Sends OnBecameInvisible when a renderer that the main camera saw leaves its view.</summary>
        internal static void CheckVisibility()
        {
            Camera camera = Camera.main;
            foreach (Renderer renderer in World.Active<Renderer>())
            {
                // Visibility here means the transform's position is inside the main camera's view,
                // while Unity tests the renderer's bounds against every camera.
                bool visible = camera && renderer.enabled && camera.Sees(renderer.transform.position);
                if (renderer.wasVisible && !visible) World.SendToObject(renderer.gameObject, "OnBecameInvisible");
                renderer.wasVisible = visible;
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public bool flipX, flipY;
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        public void SetPositions(Vector3[] newPositions) { Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length)); }

        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public string playedState { get; private set; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0; }
        public void Play(string stateName) { playedState = stateName; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>There are no scene files: loading a scene makes its name the active one.</summary>
    public static class SceneManager
    {
        static Scene active = new Scene { name = "SampleScene" };

        public static Scene GetActiveScene() { return active; }

        /// <summary>
        /// The name switches at once and no objects are destroyed, while Unity loads the scene
        /// later in the frame and unloads the old scene's objects.
        /// </summary>
        public static void LoadScene(string sceneName) { active = new Scene { name = sceneName }; }
    }
}
