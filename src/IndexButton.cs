using UnityEngine;
using UnityEngine.UI;

public class IndexButton : MonoBehaviour
{
    public bool WindowShow;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    /// <summary>
    /// 按钮点击事件
    /// </summary>
    public void Click()
    {
        Debug.Log("Button Clicked");
        // Each click flips WindowShow, so one button both opens and closes the window.
        if (WindowShow)
        {
            WindowShow = false;
        }
        else
        {
            WindowShow = true;
        }
    }
    //窗口控件
    void MyWindow(int WindowID)
    {
        GUILayout.Label("你需要写入的内容");
    }
    void OnGUI()
    {
        // The window is redrawn on every GUI event and shows only while WindowShow stays true.
        if (WindowShow)
        {
            //创建窗口
            GUI.Window(0, new Rect(30, 30, 200, 100), MyWindow, "窗口");
        }
    }
}
