// Stand-in for Unity's engine (UnityEngine), not Unity itself: only the members that the game's scripts call,
// and Engine, the host's side of Unity's player loop: the scene's objects and its frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = ReferenceEquals(a, null) || a.destroyed;
            bool bGone = ReferenceEquals(b, null) || b.destroyed;
            return aGone || bGone ? aGone == bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            // Marks the object gone at once, whereas Unity waits until the end of the frame;
            // children are not marked here, while Unity destroys them with their parent.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                gameObject.components.ForEach(component => component.destroyed = true);
            }
        }

        // Copies the objects and components under original with their field values; references to objects
        // inside original point at the copy's own. The copy's scripts get Awake and OnEnable at once.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            foreach (var pair in copies.Where(pair => pair.Key is Component))
            {
                for (Type type = pair.Key.GetType(); type != typeof(object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object inside && copies.ContainsKey(inside) ? copies[inside] : value);
                    }
                }
            }
            // The rotation argument is ignored.
            copy.transform.position = position;
            copies.Values.OfType<MonoBehaviour>().ToList().ForEach(Engine.Wake);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (GameObject child in original.children)
            {
                Copy(child, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal List<GameObject> children = new List<GameObject>();

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        // Every object carries a RectTransform, as Unity's UI objects do.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            // Only sets the flag: unlike Unity, no OnEnable or OnDisable is called.
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake;
        internal bool started;

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        public Transform parent;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored.
            if (this.parent != null)
            {
                this.parent.gameObject.children.Remove(gameObject);
            }
            this.parent = parent;
            parent.gameObject.children.Add(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public struct Rect
    {
        public float height;
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    // There is no sound device: a one-shot writes one line naming its clip.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, whereas in Unity it turns false when a clip that
            // does not loop ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("(sound: " + clip.name + ")");
        }
    }

    public static class Resources
    {
        // An asset of that name when a file for it is under Assets/Resources, else null.
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.GetDirectoryName(Application.dataPath + "/Resources/" + path);
            bool found = Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length > 0;
            return found ? new T { name = Path.GetFileName(path) } : null;
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    // As in the editor, the working folder is the Unity project (src/).
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        static string persistentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "IdleMusic");

        internal static string dataPath
        {
            get { return Path.GetFullPath("Assets"); }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(persistentPath).FullName; }
            // Unity's persistentDataPath and platform are read-only, but here a test can set both.
            set { persistentPath = value; }
        }
    }

    // Kept in memory only.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return ints.GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are written as well, which Unity's JsonUtility leaves out, and private
        /// fields marked SerializeField are not written, which Unity writes.
        /// </summary>
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }
    }

    public class WWW
    {
        public bool isDone = true;
        public string text;

        public WWW(string url)
        {
            // The url is read at once as a local file path, so isDone is true from the start,
            // whereas Unity's WWW loads in the background.
            text = File.ReadAllText(url);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Clamp(value, min, max);
        }

        public static float Pow(float f, float p)
        {
            return MathF.Pow(f, p);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    // The host's side of the player loop. Every GameObject made is in the scene, but a prefab's.
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();

        // Takes root and all under it out of the scene: a prefab is an asset, its own scripts don't run.
        public static GameObject MakePrefab(GameObject root)
        {
            objects.Remove(root);
            root.children.ForEach(child => MakePrefab(child));
            return root;
        }

        public static void Clear()
        {
            objects.ForEach(Object.Destroy);
            objects.Clear();
        }

        // Awake and OnEnable for every new script, then Start for each before its first Update.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Scripts().Where(script => !script.awake).ToList().ForEach(Wake);
            Scripts().ForEach(Begin);
            foreach (MonoBehaviour script in Scripts())
            {
                Begin(script);
                Call(script, "Update");
            }
        }

        internal static void Wake(MonoBehaviour script)
        {
            script.awake = true;
            Call(script, "Awake");
            Call(script, "OnEnable");
        }

        static void Begin(MonoBehaviour script)
        {
            if (!script.started)
            {
                script.started = true;
                Call(script, "Start");
            }
        }

        static List<MonoBehaviour> Scripts()
        {
            // Only activeSelf is checked, so scripts under an inactive parent still run, unlike
            // Unity, which goes by activeInHierarchy.
            return objects.Where(gameObject => gameObject != null && gameObject.activeSelf).SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();
        }

        // Scripts of an inactive or destroyed object don't run.
        static void Call(MonoBehaviour script, string method)
        {
            if (script != null && script.gameObject.activeSelf)
            {
                script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
