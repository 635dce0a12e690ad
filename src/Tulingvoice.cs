/*
 * Links Unity with the Android host activity. A GUI button calls the activity's StartActivity Java
 * method. The public messgae method plays a walk, run or jump clip chosen by its string argument
 * and then calls that same Java method.
 */
using UnityEngine;

public class Tulingvoice : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Fixes the GameObject's name so it can be found by name, for example as the target of
        // Unity's message-sending calls.
        this.name = "TulingVoice";
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            Application.Quit();
        }
    }

    void OnGUI()
    {

        GUI.skin.button.fontSize = 35;
        if (GUI.Button(new Rect(200, 0, 200, 160), "Unity"))
        {
            // The using blocks dispose the Java object references once the call returns.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) //首先建立与Android的联系
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) //获取当前Activity
                {
                    jo.Call("StartActivity", "lihua"); //调用Android中的java函数
                }
            }

        }
    }

    public void messgae(string str)
    {
        if (str == "walk")
        {
            GetComponent<Animation>().Play("walk");
        }
        else if (str == "run")
        {
            GetComponent<Animation>().Play("run");
        }
        else
        {
            // Any other string, including null, falls through to jump.
            GetComponent<Animation>().Play("jump");
        }

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {

                jo.Call("StartActivity", "互传参数");
            }
        }
    }
}
