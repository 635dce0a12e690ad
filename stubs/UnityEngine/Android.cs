// Stand-in for the Unity engine's Android bridge: UnityPlayer's currentActivity is the host
// activity, which keeps and prints each call the scripts make on it, e.g. toActivity(fukaType, 1).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The host's activity, UnityPlayer.currentActivity.</summary>
        public static readonly AndroidJavaObject activity = new AndroidJavaObject();

        /// <summary>Each call made on this object, as "method(arg, arg)".</summary>
        public readonly List<string> calls = new List<string>();

        public void Call(string methodName, params object[] args)
        {
            string call = methodName + "(" + string.Join(", ", args.Select(Text)) + ")";
            calls.Add(call);
            Console.WriteLine("[activity] " + call);
        }

        public T GetStatic<T>(string fieldName)
        {
            return fieldName == "currentActivity" ? (T)(object)activity : default(T);
        }

        public void Dispose()
        {
        }

        static string Text(object arg)
        {
            return arg is bool b ? (b ? "true" : "false") : Convert.ToString(arg, CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
