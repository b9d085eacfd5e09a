using UnityEngine;

/// <summary>
/// This will activate the x2 or x3 lanes.
/// Its a bit simple but works.
/// </summary>
public class PathActivator : MonoBehaviour 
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
	// If the player collides with the collider of the path and the collider
	// is still available
	public void OnTriggerEnter(Collider pCol)
	{
		//check it the collider is on the right layer
		if(available &&				//is available
		   pCol.gameObject.layer == LayerMask.NameToLayer("PinsPlayerCollider"))
		{
			Debug.Log("Collision Activated");
			//We tell the character the path to activate
			_mainCharacter.AddPath(path);
			available = false;
		}
	}
}
