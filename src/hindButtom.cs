using UnityEngine;
using UnityEngine.UI;

public class hindButtom : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {

     }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    void OnGUI()
    {
       
        if (GUI.Button(new Rect(0, 1200, 200, 100), "钻石快线"))
        {

        }
        // These are set after the button is drawn, so they only affect GUI drawn later.
        GUI.color = Color.green;//设置前景色
        GUI.backgroundColor = Color.red;//设置背景色  
    }
}
