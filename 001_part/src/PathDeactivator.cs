using UnityEngine;
/// <summary>
/// Disables the walls that flag when a special lane is being left.
/// </summary>
public class PathDeactivator : MonoBehaviour 
{
	//=========================================================================
	// VARIABLES
	//=========================================================================
	private Character _mainCharacter = null;			//reference to the Character
	public Vector3 exitDirection;						//Exit direction in case the Deactivator is just a wall and not a exit deactivator
	public bool useDirection = true;					//true if it's a exit deactivator, false if it's a wall deactivator
	public bool available = true;						//sets to false when itś collided once
	
	//=========================================================================
	// METHODS
	//=========================================================================
	
	//=========================================================================
	private void Start () 
	{
		_mainCharacter = GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG).GetComponent<Character>();
	}
	
	//=========================================================================
	// If the player collides with the collider of the path and the collider
	// is still available
	public void OnTriggerEnter(Collider pCol)
	{
		//check it the collider is on the right layer
		if(available &&				//is available
		   pCol.gameObject.layer == LayerMask.NameToLayer("PinsPlayerCollider"))
		{
			available = false;
			
			if(useDirection)
			{
				_mainCharacter.RemovePath(exitDirection);
			}
			else
			{
				_mainCharacter.RemovePath();
			}
		}
	}
}
