// Stand-in for the Unity engine (namespace UnityEngine), the host that the game's scripts run in.
// Plain: a scene of GameObjects with their components, the engine's messages, frames and time, and
// the values the scripts use; no rendering, physics, audio or Android device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Only flags the object: it stays in the scene list and its scripts keep getting Update,
        /// unlike Unity, which removes a destroyed object at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => obj.destroyed = true;

        public override string ToString() => name;

        public static GameObject Instantiate(GameObject original) => original.Copy();

        public static T[] FindObjectsOfType<T>(bool includeInactive) => GameObject.all
            .Where(g => includeInactive || g.activeInHierarchy)
            .SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            Add(new Transform());
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Matches the exact name only; Unity's Find also accepts a path such as Parent/Child.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity, which sends OnDisable to the
        /// object's enabled scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Activate();
        }

        void Activate()
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Enable();
            foreach (var child in Children()) if (child.active) child.Activate();
        }

        List<GameObject> Children() => all.Where(g => g.transform.parent == transform).ToList();

        // An added Transform (a RectTransform) takes the place of the one the object had.
        internal Component Add(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                if (transform)
                {
                    t.position = transform.position;
                    t.parent = transform.parent;
                    foreach (var child in Children()) child.transform.parent = t;
                    components.Remove(transform);
                }
                transform = t;
            }
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = (T)Add(new T());
            if (c is MonoBehaviour b && activeInHierarchy) b.Enable();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            var c = GetComponent<T>();
            return c != null || !transform.parent ? c : transform.parent.gameObject.GetComponentInParent<T>();
        }

        /// <summary>
        /// Does nothing when no script has the method; Unity's default SendMessage logs an error
        /// for a missing receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
        }

        // Copies the tree with every component's fields, pointing references inside it at the copies.
        internal GameObject Copy()
        {
            // Copies every instance field, private ones too, unlike Unity's Instantiate, which
            // copies only serialized fields. MonoBehaviour's own fields are skipped, so each copy
            // wakes and starts afresh.
            var map = new Dictionary<Object, Object>();
            var copy = Clone(map);
            foreach (var pair in map.Where(p => p.Key is Component))
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                    if (type != typeof(MonoBehaviour))
                        foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            var value = f.GetValue(pair.Key);
                            f.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                        }
            copy.name = name + "(Clone)";
            copy.transform.parent = null;
            if (copy.activeInHierarchy) copy.Activate();
            return copy;
        }

        GameObject Clone(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, active = active };
            map[this] = copy;
            foreach (var c in components)
                map[c] = c.GetType() == typeof(Transform) ? copy.transform : copy.Add((Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in Children()) child.Clone(map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field not tied to the parent: moving a parent leaves its children in place,
        /// unlike Unity, where children follow.
        /// </summary>
        public Vector3 position;
        public Transform parent;

        public void Translate(Vector3 translation) => position = position + translation;
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, rate;
        }

        bool awake;
        internal bool started;

        internal bool Live => enabled && gameObject.activeInHierarchy;

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);

        internal void Enable()
        {
            if (!awake)
            {
                awake = true;
                Call("Awake");
            }
            if (enabled) Call("OnEnable");
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invocations.Add(new Invocation { target = this, method = methodName, due = Time.time + time, rate = repeatRate });

        public void CancelInvoke() => Engine.invocations.RemoveAll(i => i.target == this);

        public void CancelInvoke(string methodName) => Engine.invocations.RemoveAll(i => i.target == this && i.method == methodName);

        /// <summary>
        /// The routine runs apart from this script and nothing is returned; Unity returns a
        /// Coroutine and stops it when the object is deactivated or destroyed.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Start(routine);
    }

    // Not Unity's API: the host's clock, which runs the game in frames of 1/60 s.
    public static class Engine
    {
        internal static readonly List<MonoBehaviour.Invocation> invocations = new List<MonoBehaviour.Invocation>();
        static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        // Runs a coroutine to its first yield; it resumes a frame later.
        internal static void Start(IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines.Add(routine);
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            var resuming = coroutines.ToList();
            var behaviours = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.started && b.Live))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in behaviours.Where(b => b.started && b.Live)) b.Call("Update");
            foreach (var i in invocations.ToList().Where(i => i.due <= Time.time && invocations.Contains(i)))
            {
                if (i.rate > 0) i.due += i.rate;
                else invocations.Remove(i);
                i.target.Call(i.method);
            }
            foreach (var routine in resuming) if (!routine.MoveNext()) coroutines.Remove(routine);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Frame();
        }

        // Clears the scene for a fresh start.
        public static void Reset()
        {
            GameObject.all.Clear();
            invocations.Clear();
            coroutines.Clear();
            Time.time = 0;
            Time.timeScale = 1;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        /// <summary>
        /// A fixed 1/60 s scaled by timeScale; Unity's deltaTime is the measured frame time.
        /// </summary>
        public static float deltaTime => timeScale / 60f;
    }

    public class WaitForEndOfFrame { }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color clear => new Color(0, 0, 0, 0);

        public static Color Lerp(Color a, Color b, float t) => new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => name == state;
        public override string ToString() => state;
    }

    // No controller graph: a trigger moves straight to the state of its name.
    public class Animator : Behaviour
    {
        string state;

        public void Play(string stateName) => state = stateName;
        public void SetTrigger(string name) => state = name;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;
        /// <summary>
        /// The first active Camera; Unity's Camera.main is the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>(false).FirstOrDefault();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color;
    }

    public class Sprite : Object { }

    public class Collider2D : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;

        // No sound device: says what would be heard.
        public void Play() => Console.WriteLine($"play {gameObject.name} pitch {pitch}");
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath;
        public static bool isEditor => false;

        public static NetworkReachability internetReachability => NetworkInterface.GetIsNetworkAvailable()
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        // No browser: prints the address.
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public static class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size; Unity reports the actual screen or window size.
        /// </summary>
        public static int width => 480;
        public static int height => 800;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        // The stand-in's screen is blank (black), so the read pixels are zeros.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int rows = Math.Min((int)source.height, height - destY), bytes = Math.Min((int)source.width, width - destX) * 3;
            for (int row = 0; row < rows; row++) Array.Clear(pixels, ((destY + row) * width + destX) * 3, bytes);
        }

        // No graphics device to upload to.
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }

    // The Android device's Java classes: each call is printed; calls that return an object give a
    // new stand-in object, named after the call.
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) => this.className = className;

        public override string ToString() => className;

        public void Call(string methodName, params object[] args) => Print(methodName, args);

        public T Call<T>(string methodName, params object[] args) => Result<T>(Print(methodName, args));

        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(Print(methodName, args));

        public T GetStatic<T>(string fieldName) => Result<T>(fieldName);

        string Print(string methodName, object[] args)
        {
            Console.WriteLine($"{className}.{methodName}({string.Join(", ", args)})");
            return methodName;
        }

        static T Result<T>(string name) => (T)(typeof(T) == typeof(string) ? name : (object)new AndroidJavaObject(name));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
