/*
 * Shows or hides one object when virtual buttons on the same target are pressed. Start registers
 * this handler with every VirtualButtonBehaviour among its children. Presses on "red" or "blue"
 * activate mTeapot, presses on "yellow" or "green" deactivate it, and other names leave it
 * unchanged.
 */
using UnityEngine;
using Vuforia;
using System.Collections.Generic;

public class TestVirtualButtonEventHandler : MonoBehaviour, IVirtualButtonEventHandler
{
	public GameObject mTeapot;
	private List<Material> mActiveMaterials = null;
	// Use this for initialization
	void Start ()
	{
		// Register with the virtual buttons TrackableBehaviour
		VirtualButtonBehaviour[] vbs = GetComponentsInChildren<VirtualButtonBehaviour>();
		for (int i = 0; i < vbs.Length; ++i)
		{
			vbs[i].RegisterEventHandler(this);
		}

	}
	
	#region IVirtualButtonEventHandler Implementation
	
	public void OnButtonPressed(VirtualButtonAbstractBehaviour vb)
	{
		Debug.Log ("OnButtonPressed::" + vb.VirtualButtonName);	
		switch (vb.VirtualButtonName)
		{
		case "red":
			mTeapot.SetActive (true);
			break;
		case "blue":
			mTeapot.SetActive (true);
			break;
			case "yellow":
			mTeapot.SetActive (false);
			break;
			case "green":
			mTeapot.SetActive (false);
			break;
		}
	}
	
	/// <summary>
	/// Releasing a button changes nothing, so the object keeps the state set by the last press.
	/// </summary>
	public void OnButtonReleased(VirtualButtonAbstractBehaviour vb)
	{
	}
	
	#endregion // IVirtualButtonEventHandler Implementation
}
