/*
 * Cross-fades mHealth into health_zhufu when Click or AniPlay is called, then waits that clip's
 * length and cross-fades into health_hudongshuohua.
 */
using UnityEngine;
using System.Collections;

public class AutoPalyAnimation : MonoBehaviour {
      public GameObject mHealth;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
     public void Click(){
            Debug.Log ("Button Clicked");
            Debug.Log ("123465789");
            AniPlay();
      }
      public void AniPlay(){
            mHealth.GetComponent<Animation>().CrossFade("health_zhufu");
            StartCoroutine(AniEnd());
      }
      
      IEnumerator AniEnd(){
            // The wait is the clip length in seconds, so a 3 s clip switches 3 s after the fade
            // starts.
            yield return new WaitForSeconds(mHealth.transform.GetComponent<Animation>()["health_zhufu"].length);
            mHealth.transform.GetComponent<Animation>().CrossFade("health_hudongshuohua");
      }
      
      
}
