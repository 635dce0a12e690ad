using UnityEngine;

public class SilentModelDeal : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Needs an Animation component with a clip named health_youxian on this object.
        GetComponent<Animation>().Play("health_youxian");
        GetComponent<Animation>().wrapMode = WrapMode.Loop;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
