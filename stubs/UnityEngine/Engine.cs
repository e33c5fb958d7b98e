// Stands in for the Unity engine, which can't be had here: the frame loop, time, input, resources
// and the engine's small helpers. Engine is the stand-in's own door for the host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static readonly List<(IEnumerator routine, float until, int frame)> routines = new List<(IEnumerator, float, int)>();

        /// <summary>
        /// Starts an empty scene, as a new play session does.
        /// </summary>
        public static void NewScene()
        {
            scene.Clear();
            destroyed.Clear();
            routines.Clear();
            Resources.templates.Clear();
            Input.held.Clear();
            Input.pressed.Clear();
            Time.time = 0;
            Time.frameCount = 0;
        }

        /// <summary>
        /// One frame: Start where due, Update, the coroutines, then the objects destroyed during
        /// the frame are removed and the input is spent.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.Call("Update");
            }
            foreach (var waiting in routines.ToArray())
            {
                if (waiting.frame < Time.frameCount && Time.time >= waiting.until)
                {
                    routines.Remove(waiting);
                    Resume(waiting.routine);
                }
            }
            foreach (GameObject obj in destroyed)
            {
                obj.transform.parent = null;
                Unload(obj);
            }
            destroyed.Clear();
            Input.held.Clear();
            Input.pressed.Clear();
        }

        // Runs a coroutine to its next yield: null waits one frame, WaitForSeconds its seconds.
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                routines.Add((routine, Time.time + (wait == null ? 0 : wait.seconds), Time.frameCount));
            }
        }

        // Takes an object and its children out of the scene.
        internal static void Unload(GameObject obj)
        {
            scene.Remove(obj);
            foreach (Transform child in obj.transform.children)
            {
                Unload(child.gameObject);
            }
        }
    }

    public static class Time
    {
        // A fixed step of 1/64 s, which adds up to whole seconds without rounding.
        public static float deltaTime
        {
            get { return 1f / 64; }
        }

        internal static float time;
        internal static int frameCount;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode { Alpha1 = 49, Alpha2, Alpha3, Mouse0 = 323 }

    /// <summary>
    /// Answers from the state that the host sets before each frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }
    }

    public static class Screen
    {
        public static int width = 400;
        public static int height = 400;
    }

    /// <summary>
    /// Templates that the host registers under their path; they are not in the scene.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

        public static void Register(string path, GameObject template)
        {
            Engine.Unload(template);
            templates[path] = template;
        }

        public static T Load<T>(string path) where T : Object
        {
            return templates.TryGetValue(path, out GameObject template) ? template as T : null;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // The maximum is excluded, as in Unity.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Mathf
    {
        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }

        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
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
}
