using UnityEngine;

/// <summary>
/// Pin collider.
/// This is necessary to reset the mode of collision detection to continuous so that the pin is being hit
/// by fast objects
/// </summary>
public class PinCollider : MonoBehaviour 
{
	//=========================================================================
	// VARIABLES
	//=========================================================================
	public CharacterMotor motor;
	//=========================================================================
	// METHODS
	//=========================================================================
	
	/// <summary>
	/// Start this instance.
	/// Create a reference for the character.
	/// </summary>
	private void Start ()
	{
		motor = GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG).GetComponent<CharacterMotor>();
	}
	
	/// <summary>
	/// Raises the collision enter event.
	/// This is necessary for detecting if a the bear will hit a pin.
	/// And then if so apply a force in the direction of the speed of the bear
	/// to get more realistic results.
	/// </summary>
	/// <param name='pCol'>
	/// P col.
	/// </param>
	public void OnCollisionEnter(Collision pCol)
	{
		//If the bear is on the rigth layer
		if(pCol.gameObject.tag==Definitions.PIN_TAG)
		{		
			pCol.gameObject.GetComponent<Pin>().OnCollisionWithCharacter(true);
			//We apply the force on every contact point of the collision
			foreach (ContactPoint contact in pCol.contacts)
			{											
				pCol.rigidbody.AddForceAtPosition(contact.normal*motor.movement.velocity.magnitude*this.rigidbody.mass*-1,contact.point);
				//Re-enable gravity
				pCol.rigidbody.useGravity = true;
			}				
		}
	}
	
	
}
