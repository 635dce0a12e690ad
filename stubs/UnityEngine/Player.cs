// Stand-in for the Unity engine's player loop, with Time, Application and Debug. Player is the
// host's side: it runs frames (Start, Update, coroutines, OnGUI) and resets the scene for a test.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using cn.sharerec;

namespace UnityEngine
{
    public static class Player
    {
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Runs one frame of game time.</summary>
        public static void Frame()
        {
            if (Application.quit)
            {
                return;
            }
            Time.frameCount++;
            MonoBehaviour[] behaviours = GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.live && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.live && b.started))
            {
                Send(behaviour, "Update");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.StepCoroutines();
            }
            GUI.drawn.Clear();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.live && b.started))
            {
                Send(behaviour, "OnGUI");
            }
            GUI.clicks.Clear();
            Input.Clear();
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>Empties the scene and the host's state, for a new test.</summary>
        public static void Reset()
        {
            GameObject.scene.Clear();
            Time.frameCount = 0;
            Application.quit = false;
            Debug.lines.Clear();
            AndroidJavaObject.activity.calls.Clear();
            GUI.drawn.Clear();
            GUI.clicks.Clear();
            GUI.color = GUI.backgroundColor = Color.white;
            Input.Clear();
            WWW.cache.Clear();
            ShareREC.Reset();
        }

        /// <summary>Calls a script method by name, passing the value where it takes one; false when there is none.</summary>
        internal static bool Send(MonoBehaviour behaviour, string methodName, object value = null)
        {
            MethodInfo method = Method(behaviour.GetType(), methodName);
            if (method == null)
            {
                return false;
            }
            try
            {
                object result = method.Invoke(behaviour, method.GetParameters().Length == 1 ? new[] { value } : null);
                if (result is System.Collections.IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static MethodInfo Method(Type type, string methodName)
        {
            string key = type.FullName + "." + methodName;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName);
                }
                methods[key] = method;
            }
            return method;
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 0.02f; } }

        public static float time { get { return (float)now; } }

        public static int frameCount { get; internal set; }

        internal static double now { get { return frameCount * (double)deltaTime; } }
    }

    public enum RuntimePlatform
    {
        Android
    }

    public static class Application
    {
        /// <summary>Set once the app has asked to quit; the player then runs no more frames.</summary>
        public static bool quit;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void Quit()
        {
            quit = true;
        }
    }

    public static class Debug
    {
        /// <summary>Every line logged, for the host to read.</summary>
        public static readonly List<string> lines = new List<string>();

        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            lines.Add(line);
            Console.WriteLine(line);
        }

        public static void LogException(Exception exception)
        {
            Log(exception.GetType().Name + ": " + exception.Message);
        }
    }
}
