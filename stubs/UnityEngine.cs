// Stand-in for the Unity engine (UnityEngine), which no registry serves and which cannot run here.
// Not the engine: only the members that the game's scripts, the example host and the tests call,
// each doing its small real work. Frames, coroutines, scenes and physics are in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates a slice of UnityEngine in two dimensions: a Transform keeps a parent-relative
    /// position and a z angle, and object lookup, destruction, prefabs and time go through Host.
    /// Unlike Unity, screen size and data path are plain static fields that can be set, and
    /// preferences live only in memory.
    /// </summary>
    public class SerializeField : Attribute { }

    public class Object
    {
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject can be cloned here; a component passed in fails the cast, while
            // Unity clones that component's GameObject and returns the matching component.
            return Host.Clone((GameObject)original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = (GameObject)Instantiate(original);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>Done at the end of the frame; the game destroys only GameObjects.</summary>
        public static void Destroy(Object obj) { Host.destroyQueue.Add((GameObject)obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform root = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (root.parent != null) root = root.parent;
            root.gameObject.kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset, kept, destroyed;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.go = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Matches the whole name only; Unity also reads a name containing a slash as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Host.Active().FirstOrDefault(g => g.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        /// <summary>
        /// A tag that was never defined just finds nothing and gives null, unlike Unity, which
        /// throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Host.Active().FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.Active().Where(g => g.tag == tag).ToArray(); }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                received |= Host.Call(behaviour, methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>Position and z rotation, both kept relative to the parent.</summary>
    public class Transform : Component
    {
        internal Vector3 local;
        internal float angle;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                float worldAngle = rotation.eulerAngles.z;
                if (parentTransform != null) parentTransform.children.Remove(this);
                else Host.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else if (!gameObject.asset) Host.roots.Add(gameObject);
                position = world;
                rotation = new Quaternion(worldAngle);
            }
        }

        public Vector3 localPosition { get { return local; } set { local = value; } }

        public Vector3 position
        {
            get { return parent == null ? local : parent.position + Turn(local, parent.rotation.eulerAngles.z); }
            set { local = parent == null ? value : Turn(value - parent.position, -parent.rotation.eulerAngles.z); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion(parent == null ? angle : parent.rotation.eulerAngles.z + angle); }
            set { angle = parent == null ? value.eulerAngles.z : value.eulerAngles.z - parent.rotation.eulerAngles.z; }
        }

        /// <summary>
        /// Only the z turn is applied and x and y are ignored, unlike Unity, which rotates about
        /// all three axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) { angle += zAngle; }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Looks only at direct children by exact name, while Unity's lookup also follows
        /// slash-separated paths.
        /// </summary>
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
        }
    }

    public struct Quaternion
    {
        readonly float z;
        internal Quaternion(float zDegrees) { z = zDegrees; }
        public Vector3 eulerAngles { get { return new Vector3(0, 0, ((z % 360) + 360) % 360); } }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static Vector2 left { get { return new Vector2(-1, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector2 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        /// <summary>The unsigned angle in degrees, 0 to 180.</summary>
        public static float Angle(Vector2 from, Vector2 to)
        {
            double denominator = from.magnitude * to.magnitude;
            if (denominator < 1e-15) return 0;
            double cos = Math.Clamp((from.x * to.x + from.y * to.y) / denominator, -1, 1);
            return (float)(Math.Acos(cos) * 180 / Math.PI);
        }

        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            if (distance <= maxDistanceDelta || distance == 0) return target;
            return current + toTarget / distance * maxDistanceDelta;
        }

        /// <summary>Turns a toward b by the fraction t of the angle between them; the length goes from a's to b's.</summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            float lengthA = a.magnitude, lengthB = b.magnitude;
            if (lengthA < 1e-6f || lengthB < 1e-6f) return a + (b - a) * t;
            Vector3 unitA = a / lengthA, unitB = b / lengthB;
            double theta = Math.Acos(Math.Clamp(unitA.x * unitB.x + unitA.y * unitB.y + unitA.z * unitB.z, -1, 1));
            float length = lengthA + (lengthB - lengthA) * t;
            if (Math.Sin(theta) < 1e-6) return (unitA + (unitB - unitA) * t) * length;
            float wa = (float)(Math.Sin((1 - t) * theta) / Math.Sin(theta)), wb = (float)(Math.Sin(t * theta) / Math.Sin(theta));
            return (unitA * wa + unitB * wb) * length;
        }

        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float rotation
        {
            get { return transform.rotation.eulerAngles.z; }
            set { transform.rotation = new Quaternion(value); }
        }
    }

    /// <summary>The stand-in's collision shape is a circle of this radius around the transform.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.25f;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Writes a console line instead of playing sound; the tests look for these lines in the
        /// output.
        /// </summary>
        public void Play() { Console.WriteLine("[sound] " + name + " plays " + (clip == null ? "its clip" : clip.name)); }
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("[sound] " + (clip == null ? "(missing clip)" : clip.name)); }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public static class Screen
    {
        /// <summary>
        /// Writable fields here, while Unity's Screen width and height are read-only properties, so
        /// a screen size can be set before a scene starts.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get { return Host.FrameSeconds * timeScale; } }
        public static float time { get { return (float)Host.time; } }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;
        internal int frame;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>A prefab that the host registered under the path; else a file under dataPath/Resources.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found = null;
            if (Host.prefabs.TryGetValue(path, out GameObject prefab)) found = prefab;
            else
            {
                string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
                string name = Path.GetFileName(path);
                string file = Directory.Exists(folder) && name != "" ? Directory.GetFiles(folder, name + ".*").FirstOrDefault() : null;
                switch (file == null ? "" : Path.GetExtension(file).ToLowerInvariant())
                {
                    case ".json": case ".txt": found = new TextAsset { name = name, text = File.ReadAllText(file) }; break;
                    case ".png": case ".jpg": found = new Sprite { name = name }; break;
                    case ".wav": case ".ogg": case ".mp3": found = new AudioClip { name = name }; break;
                }
            }
            return systemTypeInstance.IsInstanceOfType(found) ? found : null;
        }
    }

    /// <summary>Kept in memory for the life of the program.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        internal static readonly string programFolder = AppContext.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>
        /// A writable field that starts at the program's folder, unlike Unity's read-only property;
        /// Resources.Load searches its Resources subfolder.
        /// </summary>
        public static string dataPath = programFolder;
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return LitJson.JsonMapper.ToObject<T>(json); }
    }
}
