using UnityEngine;

/// <summary>
/// It's kind of ambiguous to went trough the teddy bear functionality. This its the script used by the attachment
/// for the Teddy Bear object.
/// One thing, it could be possible that two values of the same object can be different
/// as an example, we have a sling shot object and inside another object, with the prefab
/// of the jointed ball, with a reference to a spring and a reference to the sling shot,
/// both of them, are the same object, instanced in runtime but the "last child"
/// has at least one different reference. The sling shot. Mostly the jointed ball won't be seeing.
/// This is because one, is referencing globally the other instance but not locally.
/// Local variables.
/// Try to know whats the difference of gameobjects in the hierarchy.
/// </summary>
public class SlingShoot : MonoBehaviour 
{
	public Transform ballJoint;			//Reference to the ball mesh
	public Transform springJoint;		//Reference to the spring mesh
}

/// <summary>
/// Class to get the velocity in the speedometer
/// </summary>
public class SlingShootJoin : MonoBehaviour 
{
	//=========================================================================
	// VARIABLES
	//=========================================================================
	private Rigidbody _rigidBody;		//Reference to the rigidbody that will be counted in the speedometer
	public bool startPrinting = false;	//to start the "printing" (getting) of the velocity
	
	//=========================================================================
	// METHODS
	//=========================================================================
	
	//=========================================================================
	private void Start()
	{
		_rigidBody = this.gameObject.GetComponent<Rigidbody>();
	}
	
	//=========================================================================
	// Get the current velocity in the rigidbody every step
	public Vector3 GetForce()
	{
		return _rigidBody.velocity;
	}
}
