/*
 * Animates a pickup with iTween. It can spin continuously, and on contact with the character it is
 * hidden, moved to height 5 over three seconds and then destroyed.
 */
using UnityEngine;
using System.Collections;

public class Collectable : MonoBehaviour {
	public bool	rotate;
	
	// Use this for initialization
	public virtual void Start () {
		if (rotate) {
			Rotate();
		}
	}

    void OnRotationEnded() {
		Rotate();
	}
	
	/// <summary>
	/// Adds 360 degrees about Y over 2 seconds with linear easing; the oncomplete callback calls
	/// Rotate again, so the spin repeats indefinitely.
	/// </summary>
	void Rotate() {
		Hashtable itweenAttr = new Hashtable();
		itweenAttr.Add("amount", new Vector3(0,360,0));
		itweenAttr.Add("time", 2f);
		itweenAttr.Add("easetype", "linear");
		itweenAttr.Add("oncomplete", "OnRotationEnded");
		itweenAttr.Add("oncompletetarget", this.gameObject);
		itweenAttr.Add("oncompleteparams", this);
		
		iTween.RotateAdd(this.gameObject, itweenAttr);
	}

    void AnimationEnded() {
		Object.Destroy(this.gameObject);
	}
	
	public void OnCollisionWithCharacter() {
		PolarBowlerUtils.SetVisible(this.gameObject, false);

        Hashtable itweenAttr = new Hashtable();
		itweenAttr.Add("x", this.transform.position.x);
		itweenAttr.Add("y", 5f);
		itweenAttr.Add("z", this.transform.position.z);
		itweenAttr.Add("time", 3f);
		itweenAttr.Add("easetype", "linear");
		itweenAttr.Add("oncomplete", "AnimationEnded");
		itweenAttr.Add("oncompletetarget", this.gameObject);
		itweenAttr.Add("oncompleteparams", this);
		
		iTween.MoveTo(this.gameObject, itweenAttr);
	}
}
