// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only
// what the scripts use, and a frame loop that the host and the tests drive on simulated time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the components that [RequireComponent] names first; a MonoBehaviour joins the scene.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.m_Type0.IsInstanceOfType))
                    AddComponent(required.m_Type0);
            // Unity sends Awake and OnEnable as soon as a component is added. This stub sends
            // neither, and Start waits for the frame loop.
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                FrameLoop.Scene.Add(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        class Invocation
        {
            public string Method;
            public double Due;
            public float Rate;
        }

        readonly List<Invocation> invocations = new List<Invocation>();
        internal bool started;

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invocations.Add(new Invocation { Method = methodName, Due = FrameLoop.Now + time, Rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            invocations.RemoveAll(invocation => invocation.Method == methodName);
        }

        /// <summary>
        /// Calls a message method (Start, Update, an invoked one) by name, private ones included.
        /// </summary>
        internal void Send(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        internal void RunDueInvocations()
        {
            foreach (Invocation invocation in invocations.ToArray())
                for (; invocation.Due <= FrameLoop.Now; invocation.Due += invocation.Rate)
                    Send(invocation.Method);
        }
    }

    /// <summary>
    /// Unity's player loop on simulated time: Start once per component, then each frame of 1/64 s
    /// Update with Time.deltaTime, then the repeating invokes that are due.
    /// </summary>
    public static class FrameLoop
    {
        const float FrameSeconds = 1f / 64;
        internal static readonly List<MonoBehaviour> Scene = new List<MonoBehaviour>();
        internal static double Now;

        public static void Start()
        {
            foreach (MonoBehaviour behaviour in Scene.ToArray())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
        }

        public static void Run(float seconds)
        {
            for (float run = 0; run < seconds; run += FrameSeconds)
            {
                Start();
                // Time.deltaTime is always 1/64 s here, whereas Unity gives each frame's real
                // duration. A Run of 1 second is exactly 64 frames, and a Run of 0.5 seconds is
                // 32.
                Time.deltaTime = FrameSeconds;
                Now += FrameSeconds;
                foreach (MonoBehaviour behaviour in Scene.ToArray())
                    if (behaviour.enabled)
                        behaviour.Send("Update");
                foreach (MonoBehaviour behaviour in Scene.ToArray())
                    behaviour.RunDueInvocations();
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            // Prints the clip's name where Unity would play its sound.
            Console.WriteLine("[audio] " + clip?.name);
        }
    }

    public record struct Color(float r, float g, float b, float a = 1f);

    public struct Vector3
    {
    }

    public static class Mathf
    {
        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    /// <summary>
    /// The device's stored preferences, here in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out string value) ? value : "";
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
        public Color color { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Records the scene loaded; the scene left behind stops getting frames, as its objects are
        /// destroyed.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("[scene] loaded " + sceneName);
            // Clears the list at once and adds nothing, whereas Unity loads the named scene, with
            // its objects, in the next frame.
            FrameLoop.Scene.Clear();
        }
    }
}
