/*
 * Plays a body-part animation on one prefab when a virtual button under this target is pressed.
 * Start registers this handler with each child VirtualButtonBehaviour. OnButtonPressed then
 * activates the prefab and picks the clip from the button's name.
 */
using UnityEngine;
using Vuforia;

public class VirtualButtonEventHandler : MonoBehaviour, IVirtualButtonEventHandler
{
	public GameObject ValentineBaseAnimationDealPrefab;

	void Start ()
	{
		VirtualButtonBehaviour[] vbs = GetComponentsInChildren<VirtualButtonBehaviour>();
		for (int i = 0; i < vbs.Length; ++i)
		{
			vbs[i].RegisterEventHandler(this);
		}
	}

	public void OnButtonPressed(VirtualButtonAbstractBehaviour vb)
	{
        
            // Activation comes before the switch so Play runs on an active object; an unknown
            // button name reverses it in the default case and leaves the prefab hidden.
            ValentineBaseAnimationDealPrefab.SetActive(true);
		switch (vb.VirtualButtonName)
        {
            case "ValentineVBLeftHand":
                // Play stops other clips on the same layer and starts the named one at once,
                // without blending.
                ValentineBaseAnimationDealPrefab.GetComponent<Animation>().Play("fumo_left_hand");
                break;
            case "ValentineVBRightHand":
                     ValentineBaseAnimationDealPrefab.GetComponent<Animation>().Play("fumo_right_hand");
                break;
            case "ValentineVBLeftFoot":
                     ValentineBaseAnimationDealPrefab.GetComponent<Animation>().Play("fumo_left_foot");
                break;
            case "ValentineVBRightFoot":
                     ValentineBaseAnimationDealPrefab.GetComponent<Animation>().Play("fumo_right_foot");
                break;
            default:
                ValentineBaseAnimationDealPrefab.SetActive(false);
                break;
        }
	}

	/// <summary>
	/// Release is ignored, so the last clip keeps running after the button is released.
	/// </summary>
	public void OnButtonReleased(VirtualButtonAbstractBehaviour vb)	{
	}			
}
