// Stand-in for the Unity engine's VideoPlayer: the URL it plays and whether it plays; no picture.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = url != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
