// Stand-in for the Unity engine, which can't be had on these machines. It is not Unity: it holds
// only what the game's scripts, the example host and the tests call, written from those callers,
// so that the scripts build and run. Positions have no rotation, and a parent's scale is not
// applied to its children; the screen is 800 x 600 pixels, 60 pixels to a world unit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static Object Live(Object o) => o is null || o.destroyed ? null : o;

        // Unity's null rule: a destroyed object equals null and converts to false.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Live(o) is not null;

        public static void Destroy(Object obj, float t = 0f) => Engine.destroyQueue.Add((obj, Time.time + t));

        /// <summary>
        /// The rotation argument is ignored here; Unity applies it to the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = source.Copy(null, map);
            // Field values are copied once the whole tree exists, so that a field pointing into the
            // original points at the same place in the clone.
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                    }
                }
            }
            clone.name = source.name + "(Clone)";
            // Here every clone is made active, whereas Unity's clone keeps the original's active
            // state, so an inactive original gives an inactive clone in Unity.
            clone.SetActive(true);
            clone.transform.position = position;
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is called here.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Unlike Unity, Awake isn't called when the component is added.
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        /// <summary>Calls the named method, with value if it takes one, on each behaviour here.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // In this stub, a method that no behaviour has is skipped silently; Unity by default
            // logs an error when nothing receives the message.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, transform.GetType()) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component component in components)
            {
                map[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform, map);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>Setting the parent keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    public class MonoBehaviour : Component
    {
        class Routine
        {
            public IEnumerator body;
            public int frame;
            public float until;
        }

        internal bool started;
        readonly List<Routine> routines = new List<Routine>();

        /// <summary>Runs the routine to its first yield, then resumes it after Update.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0f;
                routines.Add(new Routine { body = routine, frame = Time.frameCount, until = Time.time + wait });
            }
        }

        public void StopAllCoroutines() => routines.Clear();

        internal void ResumeCoroutines()
        {
            foreach (Routine r in routines.ToList())
            {
                bool waiting = r.frame == Time.frameCount || Time.time < r.until || r.body.Current is AsyncOperation { isDone: false };
                if (!waiting && routines.Remove(r))
                {
                    StartCoroutine(r.body);
                }
            }
        }

        internal void Call(string method, object argument = null)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { argument }, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The host's side of the engine: the frame loop and a plain text renderer.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();

        /// <summary>
        /// Runs one frame: Start for behaviours not yet started, FixedUpdate unless time is
        /// stopped, OnMouseDown on a clicked collider, Update, coroutines, then input, destroys
        /// and scene loads at the frame's end.
        /// </summary>
        public static void Frame()
        {
            List<MonoBehaviour> behaviours = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            Each(behaviours, b =>
            {
                if (!b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
            });
            if (Time.timeScale != 0)
            {
                // Here FixedUpdate runs once per frame; Unity runs it once for each fixed step
                // that fits in the elapsed time, which may be none or several.
                Each(behaviours, b => b.Call("FixedUpdate"));
            }
            Camera camera = Camera.main;
            if (Input.GetMouseButtonDown(0) && camera)
            {
                Vector3 mouse = camera.ScreenToWorldPoint(Input.mousePosition);
                objects.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<BoxCollider2D>() is BoxCollider2D box
                    && box.bounds.min.x < mouse.x && mouse.x < box.bounds.max.x && box.bounds.min.y < mouse.y && mouse.y < box.bounds.max.y)?.SendMessage("OnMouseDown");
            }
            Each(behaviours, b => b.Call("Update"));
            Each(behaviours, b => b.ResumeCoroutines());

            Time.time += Time.deltaTime;
            Time.frameCount++;
            Input.EndFrame();
            foreach ((Object target, float time) due in destroyQueue.Where(d => d.time <= Time.time).ToList())
            {
                destroyQueue.Remove(due);
                Remove(due.target);
            }
            SceneManager.EndFrame();
        }

        static void Each(List<MonoBehaviour> behaviours, Action<MonoBehaviour> action)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    action(behaviour);
                }
            }
        }

        internal static void Remove(Object target)
        {
            target.destroyed = true;
            if (target is GameObject g)
            {
                objects.Remove(g);
                g.transform.destroyed = true;
                g.transform.parent?.children.Remove(g.transform);
                g.components.ForEach(c => c.destroyed = true);
                g.transform.children.ToList().ForEach(child => Remove(child.gameObject));
            }
            else if (target is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>The renderer's stand-in: one line for each active object.</summary>
        public static string Render()
        {
            var text = new StringBuilder();
            foreach (GameObject g in objects.Where(g => g.activeInHierarchy))
            {
                text.Append($"{g.name} at {g.transform.position} scale {g.transform.localScale}");
                SpriteRenderer r = g.GetComponent<SpriteRenderer>();
                if (r)
                {
                    text.Append($" sprite {(r.sprite ? r.sprite.name : "none")} order {r.sortingOrder}");
                }
                TMPro.TextMeshPro t = g.GetComponent<TMPro.TextMeshPro>();
                if (t)
                {
                    text.Append($" text \"{t.text}\"");
                }
                text.AppendLine();
            }
            return text.ToString();
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime => timeScale / 60f;
        /// <summary>
        /// Unity's default fixed step is 0.02 seconds; here it is one sixtieth, and the frame loop
        /// never reads it.
        /// </summary>
        public static float fixedDeltaTime = 1f / 60f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { E, Escape }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown, mouseUp;

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        /// <summary>For the host: the key is down for the next frame only.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        /// <summary>For the host: the left button goes down in the next frame and up in the one after.</summary>
        public static void PressMouseButton() => mouseDown = true;

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseUp = mouseDown;
            mouseDown = false;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
        public static int Range(int min, int max) => min < max ? generator.Next(min, max) : min;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 min, max;
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Interpolates linearly between its keys and holds the end values outside them.</summary>
    public class AnimationCurve
    {
        readonly Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        /// <summary>
        /// Unity's curves follow the keys' tangents; this stub draws straight lines between the
        /// keys.
        /// </summary>
        public float Evaluate(float time)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    return i == 0 ? keys[0].value : keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class Texture2D : Object
    {
        public readonly int width, height;
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(Color[] colors) => colors.CopyTo(pixels, 0);
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect, textureRect;
        /// <summary>
        /// The pivot is dropped here, while Unity's sprite keeps it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, textureRect = rect };
    }

    public class AudioClip : Object { }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Canvas : Component
    {
        public bool enabled = true;
    }

    public class ParticleSystem : Component { }

    /// <summary>The sound device's stand-in: each sound is a line on standard output.</summary>
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"(sound) {clip.name}");
    }

    public class Animator : Component
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values[name];
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal readonly HashSet<BoxCollider2D> touching = new HashSet<BoxCollider2D>();

        public Bounds bounds
        {
            get
            {
                Vector3 half = new Vector3(size.x / 2, size.y / 2);
                return new Bounds { min = transform.position - half, max = transform.position + half };
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position => transform.position;

        /// <summary>Moves there; a new overlap with another box sends OnCollisionEnter2D to both.</summary>
        public void MovePosition(Vector2 target)
        {
            // The body moves at once and may be left overlapping another collider; Unity moves it
            // during the next physics step and resolves the contact.
            transform.position = new Vector3(target.x, target.y, transform.position.z);
            BoxCollider2D own = GetComponent<BoxCollider2D>();
            if (!own)
            {
                return;
            }
            foreach (BoxCollider2D other in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider2D>()).Where(c => c && c != own).ToList())
            {
                Bounds a = own.bounds, b = other.bounds;
                if (!(a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y))
                {
                    own.touching.Remove(other);
                }
                else if (own.touching.Add(other))
                {
                    gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
                    other.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = gameObject });
                }
            }
        }
    }

    /// <summary>An orthographic camera on an 800 x 600 pixel screen, 60 pixels to a unit.</summary>
    public class Camera : Component
    {
        const float PixelsPerUnit = 60f;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - 400) / PixelsPerUnit, (p.y - 300) / PixelsPerUnit, p.z) + transform.position;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x * PixelsPerUnit + 400, d.y * PixelsPerUnit + 300, d.z);
        }
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Unlike Unity, the required component isn't added to the object.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component { }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;
        static string requested;
        static AsyncOperation operation;

        /// <summary>Raised when a scene has loaded, so that the host builds its objects.</summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            requested = sceneName;
            return operation = new AsyncOperation();
        }

        internal static void EndFrame()
        {
            if (requested == null)
            {
                return;
            }
            Engine.objects.ToList().ForEach(Engine.Remove);
            active = new Scene { name = requested };
            requested = null;
            operation.isDone = true;
            sceneLoaded?.Invoke(active);
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text;
    }

    /// <summary>A real GET, done when sent: http and https through HttpClient, file:// from disk.</summary>
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        public string url;
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public AsyncOperation SendWebRequest()
        {
            try
            {
                var uri = new Uri(url);
                downloadHandler.text = uri.IsFile ? File.ReadAllText(uri.LocalPath) : client.GetStringAsync(uri).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            // The request finishes, blocking, before this returns; in Unity it completes over
            // later frames.
            return new AsyncOperation { isDone = true };
        }

        public void Dispose() { }
    }
}
