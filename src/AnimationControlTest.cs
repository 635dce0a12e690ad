/*
 * Waits for a GUI button press, then hands a fixed video address to the VideoPlaybackBehaviour on
 * the WisdomVideo child of the WisdomFuka scene object and activates that child together with its
 * MMChickWisdow sibling.
 */
using UnityEngine;

public class AnimationControlTest : MonoBehaviour
{
      GameObject root;
      GameObject mWisdomVideo;
      GameObject mMMChickWisdow;


      void Start () {
            root=GameObject.Find("WisdomFuka");
            // transform.Find searches only direct children, by name.
            mWisdomVideo=root.transform.Find("WisdomVideo").gameObject;
            mMMChickWisdow=root.transform.Find("MMChickWisdow").gameObject;
      }
        // Update is called once per frame
      void Update () {
      }
      void Awake () {
      }
      void OnGUI() 
      {
            if(GUI.Button(new Rect(00f, 0f, 200f, 190f), "完整动画")) 
            {
				mWisdomVideo.GetComponent<VideoPlaybackBehaviour>().getPath("http://videos.example/201608291033.mp4");
				mWisdomVideo.SetActive(true);
				Debug.Log("tiaoshi"+mWisdomVideo.name);
				mMMChickWisdow.SetActive(true);
            }
      }
}
