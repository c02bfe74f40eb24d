// Stand-in for Unity's engine API (UnityEngine), written from this game's callers and its start; not
// Unity. The transform hierarchy, the frame loop, time, input, screen, application, resources, JSON
// and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            if (gameObject.activeSelf && wasActive != gameObject.activeInHierarchy)
            {
                gameObject.HierarchyActiveChanged(!wasActive);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }
    }

    /// <summary>
    /// The engine's player loop, driven by the start (and the tests) one frame a call.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static IEnumerable<Component> Components()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray();
        }

        static MonoBehaviour[] Running()
        {
            return Components().OfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
        }

        static void SendAll(string message)
        {
            foreach (var b in Running())
            {
                if (b.isActiveAndEnabled)
                {
                    b.Send(message);
                }
            }
        }

        /// <summary>
        /// One frame: Start, FixedUpdate with the physics step, mouse messages, Update, coroutines,
        /// LateUpdate; game time advances by one frame at Application.targetFrameRate.
        /// </summary>
        public static void RunFrame()
        {
            Time.frameCount++;
            // Each frame advances game time by a fixed 1/targetFrameRate (1/30 when unset),
            // however much real time has passed, while Unity measures the real time of each frame.
            Time.frameDeltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Time.time += Time.frameDeltaTime;

            foreach (var b in Running())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }

            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                SendAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }

            RaycastHit hit;
            if (Input.GetKeyDown(KeyCode.Mouse0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                hit.transform.gameObject.Send("OnMouseDown", null, true);
            }

            SendAll("Update");
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.Ready)
                {
                    coroutine.Step();
                }
            }
            SendAll("LateUpdate");
            Input.EndFrame();
        }

        /// <summary>
        /// Unloads the scene: every object is destroyed without messages and time starts again.
        /// </summary>
        public static void Reset()
        {
            foreach (var o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            Time.time = Time.fixedTime = 0;
            Time.frameCount = 0;
            Input.Clear();
            Application.targetFrameRate = -1;
            Application.quitRequested = false;
            AudioListener.volume = 1;
        }
    }

    public static class Time
    {
        internal static float frameDeltaTime = 1f / 30;
        internal static bool inFixedStep;

        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; } }
        public static float timeSinceLevelLoad { get { return time; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080, while Unity reports the actual resolution of
        /// the device.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public enum KeyCode
    {
        None,
        Escape = 27,
        Mouse0 = 323,
        Mouse1 = 324
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Fed by the start: the mouse (the finger) and keys, held, pressed and released this frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        /// <summary>
        /// mousePosition and touches are set from outside in this stub, while in Unity they are
        /// read-only and come from the device.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return released.Contains(key);
        }

        public static void PressKey(KeyCode key)
        {
            held.Add(key);
            pressed.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            held.Remove(key);
            released.Add(key);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            released.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
            touches = new Touch[0];
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always Android in this stub, while Unity reports the platform that the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>
        /// Set by Quit; the start ends its run when it sees it.
        /// </summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only prints the URL to the console, while Unity hands it to the device to open.
            Console.WriteLine("open: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float value { get { return (float)random.NextDouble(); } }

        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }

        /// <summary>
        /// Ints: max exclusive (min when max is not above it). Floats: both ends inclusive.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max > min ? random.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            return min + value * (max - min);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads the file of that path, any extension, under Resources/ beside the running assembly
        /// as a TextAsset; a type that no file can hold (a prefab) is never found.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            // System.Text.Json also writes public properties and skips private fields marked
            // [SerializeField], unlike Unity's JsonUtility, which serializes fields and not
            // properties.
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly object target;

        internal AndroidJavaObject(object target)
        {
            this.target = target;
        }

        public void Call(string methodName, params object[] args)
        {
            // Calls a method of the handed-in .NET object found by reflection, the first whose
            // name and parameter count match, while on a phone Unity calls a Java method through
            // JNI.
            target.GetType().GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length).Invoke(target, args);
        }

        // No Java reference is held off the phone, so there is nothing to release.
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The host app's Java class, here the object that the start hands in as the current activity;
    /// with none handed in, the constructor throws as it does off the phone.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public static object currentActivity;

        public AndroidJavaClass(string className) : base(null)
        {
            if (currentActivity == null)
            {
                throw new UnityException("AndroidJavaClass " + className + ": no Java VM off the phone");
            }
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName != "currentActivity")
            {
                throw new UnityException("No static field " + fieldName);
            }
            return (T)(object)new AndroidJavaObject(currentActivity);
        }
    }
}
