// Stand-in for the ShareREC screen-recorder SDK: it records nothing, but keeps whether it records,
// tells the recorded length in game time when stopped, and prints the share text on ShowShare.
using UnityEngine;

namespace cn.sharerec
{
    public class ShareREC : MonoBehaviour
    {
        /// <summary>The device's answer to IsAvailable; the host's setup may set it to false.</summary>
        public static bool deviceSupported = true;

        /// <summary>Whether a recording runs.</summary>
        public static bool recording { get; private set; }

        static float sStart;
        static string sText;

        public static bool IsAvailable()
        {
            return deviceSupported;
        }

        public static void StartRecorder()
        {
            recording = true;
            sStart = Time.time;
        }

        public static void StopRecorder()
        {
            if (recording)
            {
                recording = false;
                Debug.Log("ShareREC: recorded " + (Time.time - sStart).ToString("0.0") + " s");
            }
        }

        public static void SetText(string text)
        {
            sText = text;
        }

        public static void ShowShare()
        {
            Debug.Log("ShareREC share menu: " + sText);
        }

        internal static void Reset()
        {
            deviceSupported = true;
            recording = false;
            sText = null;
        }
    }
}
