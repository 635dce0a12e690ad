/*
 * Makes this object trail the player at its starting offset, easing its position and rotation
 * toward it.
 */
using UnityEngine;

public class gensui : MonoBehaviour {
    
    public Transform player;

    private Vector3 offset;

	// Use this for initialization
	void Start () {
        offset = player.position - transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        // With a factor of deltaTime*5 at 60 fps, it closes about a twelfth of the gap each frame.
        transform.position = Vector3.Lerp(transform.position, player.position - offset, Time.deltaTime * 5);

        //面向相对位置过去        
        Quaternion rotation = Quaternion.LookRotation(player.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 3);

    }
}
