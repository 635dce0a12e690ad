// Stand-in for the video-playback sample script of the AR SDK: it keeps the path it is given and
// plays it through a VideoPlayer while its object is active.
using UnityEngine;
using UnityEngine.Video;

public class VideoPlaybackBehaviour : MonoBehaviour
{
    string mPath;

    public void getPath(string path)
    {
        mPath = path;
    }

    void OnEnable()
    {
        VideoPlayer player = GetComponent<VideoPlayer>();
        if (!player)
        {
            player = gameObject.AddComponent<VideoPlayer>();
        }
        player.url = mPath;
        player.Play();
    }

    void OnDisable()
    {
        GetComponent<VideoPlayer>().Stop();
    }
}
