// Stand-in for the Unity engine's immediate-mode GUI: buttons the host clicks by their text,
// windows with labels, the shared skin and colours. What the last frame drew stays listed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        /// <summary>What the last frame drew: "[text]" for a button, "window: title" and label texts.</summary>
        public static readonly List<string> drawn = new List<string>();

        /// <summary>Texts of the buttons the host clicks; their Button calls return true in the next frame.</summary>
        public static readonly HashSet<string> clicks = new HashSet<string>();

        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;

        public static bool Button(Rect position, string text)
        {
            drawn.Add("[" + text + "]");
            return clicks.Contains(text);
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            drawn.Add("window: " + text);
            func(id);
            return clientRect;
        }
    }

    public static class GUILayout
    {
        public static void Label(string text)
        {
            GUI.drawn.Add(text);
        }
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    public class GUIStyle
    {
        public int fontSize;
    }
}
