// Stand-in for the Unity engine's audio: AudioSource plays an AudioClip for the clip's length in
// game time; AudioClip reads its length from a WAV file; Resources.Load reads Resources/<name>.wav
// beside the program.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A clip whose length comes from the WAV data's format and data chunks.</summary>
        internal static AudioClip FromWav(string name, byte[] wav)
        {
            int channels = 1, rate = 1, bits = 8;
            float length = 0;
            for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
            {
                string id = Encoding.ASCII.GetString(wav, i, 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(wav, i + 10);
                    rate = BitConverter.ToInt32(wav, i + 12);
                    bits = BitConverter.ToInt16(wav, i + 22);
                }
                else if (id == "data")
                {
                    length = BitConverter.ToInt32(wav, i + 4) / (float)(rate * channels * bits / 8);
                }
            }
            return new AudioClip { name = name, length = length };
        }
    }

    public class AudioSource : Behaviour
    {
        AudioClip mClip;
        float mVolume = 1f;
        bool mPlaying;
        double mStart;

        /// <summary>Setting a clip stops what was playing.</summary>
        public AudioClip clip { get { return mClip; } set { mClip = value; mPlaying = false; } }

        public float volume { get { return mVolume; } set { mVolume = Math.Clamp(value, 0f, 1f); } }

        public bool isPlaying { get { return mPlaying && mClip != null && Time.now - mStart < mClip.length; } }

        public void Play()
        {
            mPlaying = true;
            mStart = Time.now;
        }

        public void Stop()
        {
            mPlaying = false;
        }
    }

    public static class Resources
    {
        /// <summary>An AudioClip from Resources/&lt;path&gt;.wav, or null where there is none.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (systemTypeInstance != typeof(AudioClip) || !File.Exists(file))
            {
                return null;
            }
            return AudioClip.FromWav(path, File.ReadAllBytes(file));
        }
    }
}
