using UnityEngine;

/// <summary>
/// This will accel the character every frame that collides with the floor that is in.
/// It's named Times Two becauses was the name of the "original" functionality
/// </summary>
public class SpeedFloor : MonoBehaviour 
{
	//=========================================================================
	// VARIABLES
	//=========================================================================
	private Character _mainCharacter = null;	//reference to the character
	public SinglePath path;						//reference to the path to activate
	public bool available = true;				// is this collider available? can collide?
	
	//=========================================================================
	// METHODS
	//=========================================================================
	
	//=========================================================================
	private void Start () 
	{
		_mainCharacter = GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG).GetComponent<Character>();
	}
	
	//=========================================================================
	/// If the character is colliding here then we add a force every single frame
	/// that collides so the function was calls "OnTriggerStay"
	public void OnTriggerStay(Collider pCol)
	{
		//check it the collider is on the right layer
		if(available && 				//is available
		   pCol.gameObject.layer == LayerMask.NameToLayer("PinsPlayerCollider"))
		{
			Debug.Log("Collision Activated");
			//We apply an impulse forward
			_mainCharacter.GiveImpulse(this.transform.forward, 0.01f);
		}
	}
}
