using UnityEngine;

/// <summary>
/// Restarts "bainian" every frame, so it keeps playing without a wrap mode.
/// </summary>
public class BainianAnimateControl : MonoBehaviour {

        // Use this for initialization
        void Start () {
		
         }
	
	// Update is called once per frame
      void Update () {
            gameObject.GetComponent<Animation>().Play("bainian");
	}

}
