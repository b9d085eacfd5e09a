/*
 * Uses iTween to move the assigned hand 10 units down and back, half a second each way, looping at
 * constant speed.
 */
using UnityEngine;

public class HandAnimation : MonoBehaviour {
	
	public GameObject handAnimation;
	
	void Start () {
		Vector3 destinationPosition = new Vector3(handAnimation.transform.position.x, handAnimation.transform.position.y-10, handAnimation.transform.position.z);	
		iTween.MoveTo(handAnimation,iTween.Hash("position",destinationPosition,"time",0.5f,"easetype","linear","looptype","pingPong","oncompletetarget",handAnimation));	
	}
}
