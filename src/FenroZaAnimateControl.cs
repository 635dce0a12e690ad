/*
 * Plays the legacy Animation clip named on whichever of five stacked GUI buttons is pressed, and
 * quits the app on Escape or Home.
 */
using UnityEngine;

public class FenroZaAnimateControl : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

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
        // This changes the shared skin, so every later GUI.Button drawn with it also gets the
        // larger font.
        GUI.skin.button.fontSize = 35;

        // Buttons step down the left edge by 210 pixels (160 tall plus a 50 gap), and Play
        // switches to the named clip.
        if (GUI.Button(new Rect(0, 0, 200, 160), "bian"))
        {
            GetComponent<Animation>().Play("bian");
        }

        if (GUI.Button(new Rect(0, 210, 200, 160), "daiji"))
        {
            GetComponent<Animation>().Play("daiji");
        }

        if (GUI.Button(new Rect(0, 420, 200, 160), "fumo"))
        {
            GetComponent<Animation>().Play("fumo");
        }

        if (GUI.Button(new Rect(0, 630, 200, 160), "hudongshuohua"))
        {
            GetComponent<Animation>().Play("hudongshuohua");
        }

        if (GUI.Button(new Rect(0, 840, 200, 160), "youxian"))
        {
            GetComponent<Animation>().Play("youxian");
        }
    }
}
