using UnityEngine;
using cn.sharerec;

/// <summary>
/// Test screen with buttons for three animation clips and for starting and stopping screen
/// recording.
/// </summary>
public class AnimateControl : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
              // On Android the back button arrives as Escape, so it closes the app.
              if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
                {
                        Application.Quit();
                }
	}

    void OnGUI() 
    {
        // Buttons are laid out in fixed pixel rectangles 210 apart vertically, e.g. the fifth
        // starts at y 840.
        GUI.skin.button.fontSize=35;
        if(GUI.Button(new Rect(00f, 0f, 200f, 160f), "idle")) 
        {
            gameObject.GetComponent<Animation>().Play("idle");
        }
        if(GUI.Button(new Rect(00f, 210f, 200f, 160f), "run")) 
        {
          	GetComponent<Animation>().Play("run");
        }
        // Each clip name must exist on this object's Animation component or Play does nothing.
        if(GUI.Button(new Rect(0f, 420f, 200f, 160f), "attack")) 
        {
        	GetComponent<Animation>().Play("attack");
        }

        //if btn 打开录屏功能
        if (GUI.Button(new Rect(0f, 630f, 200f, 160f), "StartRecorder"))
        {
            // Start screen recorder without microphone.
            if (ShareREC.IsAvailable())
                ShareREC.StartRecorder();
        }
        //if btn 结束录屏功能
        if (GUI.Button(new Rect(0f, 840f, 200f, 160f), "StopRecorder"))
        {
            // Stop screen recorder without microphone.
            ShareREC.StopRecorder();

            // Set share description.
            ShareREC.SetText("视频描述");
			

            // Show sharing menu.
            ShareREC.ShowShare();
        }
    }
}
