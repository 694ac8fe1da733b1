// Stand-in for the Unity engine (UnityEngine), not Unity itself: only the members that src/ calls, and the
// few that the host (example/, tests/) needs, keeping the engine rules that the game relies on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        // Only objects active in the hierarchy are seen.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        // The current scene's objects.
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Awake is not called when a component is added here; it waits for LoadScene or SetActive.
        /// Unity, by contrast, wakes a component added to an active object at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            // Matches the exact name only; Unity also accepts a path with slashes.
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy && !SceneManager.loading)
            {
                Awaken();
            }
        }

        // Awake, once a component, for this object and its active children.
        internal void Awaken()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                behaviour.Message("Awake");
            }
            foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf).ToList())
            {
                child.gameObject.Awaken();
            }
        }

        // For the host: a message (OnCollisionEnter, OnTriggerEnter, ...) to every script on this object.
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Message(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        internal List<Transform> children = new List<Transform>();

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            // Unlike Unity, the old parent keeps this transform among its children, and a null
            // parent throws instead of making the object a root.
            this.parent = parent;
            parent.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // The messages are private methods found by name.
        internal void Message(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
        }

        // Runs the routine at once up to its first yield.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            SceneManager.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                SceneManager.coroutines.Remove(this);
                return;
            }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeAt = SceneManager.time + (wait != null ? wait.seconds : 0);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        internal string sceneName;
    }

    // In memory.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;

        // Frames are 1/60 s.
        public static float deltaTime
        {
            // Fixed here, while Unity measures each frame.
            get { return timeScale / 60f; }
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        static List<KeyCode> pressed = new List<KeyCode>(), down = new List<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        // For the host: the key is down during the next frame.
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new List<KeyCode>();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // Only prints the address; Unity opens it.
            Console.WriteLine("open URL " + url);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // Only prints; Unity vibrates the device.
            Console.WriteLine("vibrate");
        }
    }

    public class AudioSource : Behaviour
    {
        public void Play()
        {
            // Prints the object's name instead of playing sound as Unity does.
            Console.WriteLine("play " + name);
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class Collision
    {
        public Collider collider;
    }
}
