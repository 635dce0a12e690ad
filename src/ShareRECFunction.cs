/*
 * Bridges screen-recording control between the ShareREC base class and the Android activity.
 * unityRecord takes a status string. "start" begins recording when IsAvailable reports support and
 * otherwise reports no support, while "stop" ends recording and asks for the local file. Each
 * outcome is sent as a ToPreviewAcitvity call with a key and "true". Separately, onClick toggles a
 * flag that OnGUI checks on every GUI pass to draw a small notice window.
 */
using UnityEngine;
using cn.sharerec;
using System;

public class ShareRECFunction : ShareREC
{
    public AudioSource music;
    private int count = 0;
    public bool WindowShow = false;

    // Use this for initialization
    void Start()
    {
        // This fixes the GameObject name so calls addressed to "ShareRECFunction" find it.
        name = "ShareRECFunction";
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void unityRecord(string status)
    {
        Debug.Log("status" + status);
        // Only the exact values "start" and "stop" act; any other status is logged and then
        // ignored.
        if (status.Equals("start"))
        {
            if (IsAvailable())
            {
                StartRecorder();
                string className = "com.unity3d.player.UnityPlayer";

                using (AndroidJavaClass jc = new AndroidJavaClass(className))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("ToPreviewAcitvity", "isrecording", "true");
                    }
                }
            }
            else
            {
                Debug.Log("手机硬件不支持");
                string className = "com.unity3d.player.UnityPlayer";

                using (AndroidJavaClass jc = new AndroidJavaClass(className))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("ToPreviewAcitvity", "isnosupport", "true");
                    }
                }
            }
        }
        else if (status.Equals("stop"))
        {
            // The recorder is stopped before the activity receives the getlocalUrl request.
            StopRecorder();
            string className = "com.unity3d.player.UnityPlayer";

            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ToPreviewAcitvity", "getlocalUrl", "true");
                }
            }
            
        }
    }

    void MyWindow(int WindowID)
    {
        GUILayout.Label("您录制的视频已经保存，请到本地相册查看" + WindowID);
    }

    void OnGUI()
    {
        if (WindowShow)
        {
            // Window id 0 comes back as WindowID, so the label ends with "0"; GUI.Window has to
            // run on every OnGUI pass for the window to stay on screen.
            GUI.Window(0, new Rect(200, 200, 200, 100), this.MyWindow, "提示");
        }
    }

    public void onClick()
    {
        // Each click flips visibility, so a second click hides the notice again.
        WindowShow = !WindowShow;
    }

}
