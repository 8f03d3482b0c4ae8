// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement,
// UnityEngine.SocialPlatforms) and TextMeshPro (TMPro): a plain engine loop that runs the game's
// scripts. Nothing is rendered, no physics is simulated and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// The engine loop: live objects, pending Starts, coroutines and timers, one fixed step a frame.
    /// </summary>
    public static class Engine
    {
        public const float step = 1f / 64;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> kept = new List<GameObject>();
        internal static List<MonoBehaviour> starting = new List<MonoBehaviour>();
        internal static List<Task> tasks = new List<Task>();
        internal static bool loading;

        internal class Task
        {
            public MonoBehaviour owner;
            public float at;
            public IEnumerator routine;
            public Action act;
        }

        /// <summary>
        /// One frame of dt seconds: Starts, FixedUpdate (while time runs), Update, then the
        /// coroutines, invokes and delayed destroys that are due.
        /// </summary>
        public static void Step(float dt)
        {
            List<Task> due = tasks.ToList();
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            while (starting.Count > 0)
            {
                MonoBehaviour behaviour = starting[0];
                starting.RemoveAt(0);
                if (!behaviour.destroyed) Send(behaviour, "Start");
            }
            // FixedUpdate runs exactly once per Step whenever deltaTime is positive, unlike Unity,
            // which runs it on its own fixed timestep, zero or more times a frame.
            if (Time.deltaTime > 0) SendAll("FixedUpdate");
            SendAll("Update");
            foreach (Task task in due)
            {
                if (task.owner != null && task.owner.destroyed) tasks.Remove(task);
                else if (task.at <= Time.time)
                {
                    if (task.act != null) { tasks.Remove(task); task.act(); }
                    else if (!Resume(task)) tasks.Remove(task);
                }
            }
        }

        static bool Resume(Task task)
        {
            if (!task.routine.MoveNext()) return false;
            // Any yield other than WaitForSeconds, including a nested IEnumerator, just waits
            // until the next Step here, unlike Unity, which runs a yielded IEnumerator as a nested
            // coroutine.
            task.at = Time.time + (task.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            return true;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            Task task = new Task { owner = owner, routine = routine };
            if (Resume(task)) tasks.Add(task);
        }

        static void SendAll(string message)
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                        if (!starting.Contains(behaviour)) Send(behaviour, message);
        }

        /// <summary>
        /// Calls a message by name, private ones too, as Unity does.
        /// </summary>
        internal static void Send(Component target, string message, object arg = null)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || target.destroyed) return;
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        /// <summary>
        /// Gives Awake and OnEnable to the scripts that have just become active, and queues Start.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            if (loading || go.destroyed || !go.activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.enabledNow) continue;
                behaviour.enabledNow = true;
                if (!behaviour.awoken) { behaviour.awoken = true; Send(behaviour, "Awake"); starting.Add(behaviour); }
                Send(behaviour, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            // Only clears the flag: no OnDisable is sent, unlike Unity.
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>()) behaviour.enabledNow = false;
            foreach (Transform child in go.transform.children) Deactivate(child.gameObject);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        /// <summary>
        /// A destroyed object equals null, as in Unity; its fields stay readable.
        /// </summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Dead(a) && Dead(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// With t at 0 the object dies at once, unlike Unity, which defers destruction until after
        /// the current Update loop.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (t > 0) Engine.tasks.Add(new Engine.Task { at = Time.time + t, act = () => obj.Kill() });
            else obj.Kill();
        }

        internal virtual void Kill() => destroyed = true;

        public static void DontDestroyOnLoad(Object target) => Engine.kept.Add((target as Component)?.gameObject ?? (GameObject)target);

        /// <summary>
        /// Clones a prefab's hierarchy and components; the copy is named name + "(Clone)".
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Components are copied with MemberwiseClone, so any reference a script holds to an
            // object inside the prefab still points at the prefab's object, unlike Unity, which
            // remaps such references to the clone's own objects.
            GameObject clone = Copy(original, null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Activate(clone);
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                if (component is Transform) continue;
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

        public static Object FindObjectOfType(Type type) => FindObjectsOfType<Component>().FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; internal set; } = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            // Adding a script sends neither Awake nor OnEnable, unlike Unity on an active object;
            // only Engine.Activate does. A script added at run time therefore gets Update without
            // Awake or Start.
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() =>
            GetComponent<T>() ?? transform.children.Where(c => c.gameObject.activeSelf).Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.Activate(this);
            else Engine.Deactivate(this);
        }

        public void SendMessage(string methodName, object value)
        {
            // A message that no script receives is silently ignored, unlike Unity's default, which
            // logs an error.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) Engine.Send(behaviour, methodName, value);
        }

        /// <summary>
        /// Finds an active object by name.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        internal override void Kill()
        {
            destroyed = true;
            foreach (Component component in components.ToList())
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken) Engine.Send(behaviour, "OnDestroy");
                component.destroyed = true;
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.Kill();
            transform.parent = null;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        /// <summary>
        /// Destroying a single component sends it no OnDestroy, unlike Unity.
        /// </summary>
        internal override void Kill()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Vector3 position
        {
            // Parent rotation and scale are ignored: the world position is just the sum of the
            // local positions up the chain.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>
        /// Setting a parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 keep = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keep;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => localPosition += translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledNow;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));

        public void Invoke(string methodName, float time) =>
            Engine.tasks.Add(new Engine.Task { owner = this, at = Time.time + time, act = () => Engine.Send(this, methodName) });
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(Vector3 euler) => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color();
            // Only #RRGGBB is accepted; Unity also takes #RGB, #RRGGBBAA and color names.
            if (htmlString.Length != 7 || htmlString[0] != '#' || !int.TryParse(htmlString.Substring(1), NumberStyles.HexNumber, null, out int rgb)) return false;
            color = new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, 1f);
            return true;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        /// <summary>
        /// Excludes the upper bound.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        /// <summary>
        /// The step times timeScale; with timeScale 0, FixedUpdate, waits and timers stop.
        /// </summary>
        public static float deltaTime, time, timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// The data folder: RUNNER_DATA, or a folder in the user's local application data.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("RUNNER_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>
    /// Kept in prefs.json in the data folder, so a later launch sees them.
    /// </summary>
    public static class PlayerPrefs
    {
        static string File => Path.Combine(Application.persistentDataPath, "prefs.json");

        static Dictionary<string, int> Load() =>
            System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            // Every SetInt writes the file at once, whereas Unity writes prefs to disk on quit or
            // on PlayerPrefs.Save.
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
        }
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// With IncludeFields, System.Text.Json writes public fields as well as public properties,
        /// whereas Unity's JsonUtility writes only fields.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Material : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>
    /// Keeps velocity and drag and moves nothing.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public void AddForce(Vector3 force, ForceMode mode) { }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Physics
    {
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
    }

    public class Animator : Component
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public void Play(string stateName) => parameters["state"] = stateName;
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;
    }

    public struct Rect
    {
        public float width, height;
    }

    public class RectTransform
    {
        public enum Axis { Horizontal, Vertical }
        public Rect rect;

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) rect.width = size;
            else rect.height = size;
        }
    }

    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color;
        public RectTransform rectTransform = new RectTransform();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene builds by name, registered by the start.
        /// </summary>
        public static Dictionary<string, Action> builds = new Dictionary<string, Action>();

        /// <summary>
        /// Destroys the loaded scene's objects but those kept, runs the build, then wakes its
        /// active objects.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            // The load finishes within this call, unlike Unity, which completes LoadScene in the
            // next frame; the old objects get OnDestroy right here.
            foreach (GameObject go in Engine.objects.ToList())
                if (go.transform.parent == null && !Engine.kept.Contains(go)) go.Kill();
            Engine.loading = true;
            builds[sceneName]();
            Engine.loading = false;
            foreach (GameObject go in Engine.objects.ToList())
                if (go.transform.parent == null) Engine.Activate(go);
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
