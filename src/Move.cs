/*
 * Lets touch input move and scale the object this component is attached to. Start gives the object
 * a fixed starting tilt and, if it has a Rigidbody, freezes its physics rotation. On each Update
 * while input is held, one moving finger translates the object by the pointer axes. Two fingers
 * form a pinch, and the current finger spacing is compared with the previous frame's to grow or
 * shrink a uniform scale. oldPosition1 and oldPosition2 carry the finger pair between frames and
 * are seeded when the second finger lands.
 */
using System;
using UnityEngine;

public class Move : MonoBehaviour
{
    private float distance = 30.0f;
    private float xSpeed = 150.0f;
    private float ySpeed = 150.0f;

    private float yMinLimit = -180f;
    private float yMaxLimit = 180f;

    float x, y;

    Vector2 oldPosition1;
    Vector2 oldPosition2;

    private DateTime oldTime;
    private DateTime nowTime;
    private bool flag_Roable = true;

    void Start()
    {

        // Zeroing first makes the two 25° turns absolute instead of adding to whatever rotation
        // the scene gave the object.
        transform.eulerAngles = new Vector3(0, 0, 0);
        transform.Rotate(25, 25, 0);

        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
        oldTime = DateTime.Now;
    }

    void Update()
    {
        nowTime = DateTime.Now;

        // Duration() keeps the span non-negative even if the system clock moved backwards.
        TimeSpan ts = nowTime.Subtract(oldTime).Duration();

        // TimeSpan.Seconds is only the seconds component (0–59), not the total, so this test looks
        // at that part of the elapsed time alone.
        if (ts.Seconds > 8 && !Input.anyKey)
        {
            flag_Roable = true;
            oldTime = DateTime.Now;
        }
        if (Input.anyKey)
        {
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
                    y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

                    x = Input.GetAxis("Mouse X") * xSpeed;
                    y = Input.GetAxis("Mouse Y") * ySpeed;
                    // This moves the object in local space by the pointer deltas, with X negated
                    // so horizontal movement runs opposite to the axis value.
                    transform.Translate(-Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0);
                 
                }
            }
            if (Input.touchCount > 1)
            {
                // A new pinch starts from its own finger pair.
                if (Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    oldPosition1 = Input.GetTouch(0).position;
                    oldPosition2 = Input.GetTouch(1).position;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    Vector2 tempPosition1 = Input.GetTouch(0).position;

                    Vector2 tempPosition2 = Input.GetTouch(1).position;
                    // Compares finger spacing with the pair stored on the last frame.
                    if (isEnlarge(oldPosition1, oldPosition2, tempPosition1, tempPosition2))
                    {

                        // Scale is read from x and written to all three axes, which keeps it
                        // uniform; for example, 1.0 grows to 1.025 on one moved frame and
                        // compounds to about 1.28 after 10 frames.
                        float ss = transform.localScale.x;
                        float temp = ss * 1.025f;
                        transform.localScale = new Vector3(temp, temp, temp);
                    }
                    else
                    {

                        float ss = transform.localScale.x;
                        // Dividing by the same factor undoes one growth step exactly, so 1.025
                        // returns to 1.0.
                        float temp = ss / 1.025f;
                        transform.localScale = new Vector3(temp, temp, temp);
                    }
                    // Storing this frame's pair makes each comparison frame-to-frame rather than
                    // measured against where the pinch started.
                    oldPosition1 = tempPosition1;
                    oldPosition2 = tempPosition2;
                    
                }
            }
        }
    }
  
    /// <summary>
    /// Compares the Euclidean finger spacing before and after the move; equal spacing counts as
    /// shrinking, so a pinch that moves without spreading still scales down by one step.
    /// </summary>
    bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        float length1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float length2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));

        if (length1 < length2)
        {
            Debug.Log("放大手势");
            return true;
        }
        else
        {
            Debug.Log("缩小手势");
            return false;
        }

    }
}
