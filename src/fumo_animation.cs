/*
 * Writes to the Canvas's Text child every frame, showing whether a collider is inside this
 * object's trigger. A flag set on enter and cleared on exit decides the text.
 */
using UnityEngine;
using UnityEngine.UI;


public class fumo_animation : MonoBehaviour
{

    GameObject mText;
    bool Triggered;
    // Use this for initialization
    void Start()
    {
        GameObject canvas;
        // The leading slash matches only a root-level Canvas, and Start throws if it or its Text
        // child is missing.
        canvas = GameObject.Find("/Canvas");
        Transform textTransform = canvas.transform.Find("Text");
        mText = textTransform.gameObject;
        mText.GetComponent<Text>().text = "test";
    }

    // Update is called once per frame
    void Update()
    {
        if (Triggered)
        {
            mText.GetComponent<Text>().text = "响应了事件";
        }
        else if (!Triggered)
        {
            mText.GetComponent<Text>().text = "没有";
        }
    }

    void OnTriggerEnter(Collider mCollider)
    {
        Debug.Log(mCollider.gameObject.tag);
        Triggered = true;
    }
    void OnTriggerExit(Collider mCollider)
    {
        Triggered = false;
    }
}
