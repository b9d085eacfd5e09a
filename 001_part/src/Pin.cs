using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Contains all the functionalities of a normal bowling pin for 
/// </summary>
public class Pin : MonoBehaviour
{
	//=========================================================================
	// CONSTANTS
	//=========================================================================
	protected const string PIN_SOUL_ANIMATION = "gfx_pinsoul_anim";	// Animation when pin is hit and a soul is added

	//=========================================================================
	// VARIABLES
	//=========================================================================
	public bool customWeight = false;		//Pins are not going to all have the same weight, so this is to override the weight set in DebugPanel

	protected bool _physicsStarted;			//are the physics started in this pin? (can be deactivated initially)
	protected bool _down = false;			//is the pin down? This variable is used to know the result of a rooll
	protected bool _shooted;				//is this pin shooted by a SnowBall?
	protected bool _testPinDown;				//is the pin ready to test down?	

	protected AudioSource _snowBallCollisionSound;		//the sound the pin is going to play when hit by snowball
	protected AudioSource _characterCollisionSound;	//the sound the pin is going to play when hit with the character
	
	protected int _pinId;					//the id of this pin in the pin system (used to find which pins are down) for the table standing in the UI
	protected Vector3 _idlePosition;		//the original position of this pin in the pin machine
	//The gameobjects all the pins collides with. Used to get point bonus for hiting all the pins
	protected List<GameObject> _listOfCollisions;
	//Starts the timer when the pins is hit to calculate bonus
	protected bool _startTimer;
	protected float _fallingTime;
	/// On Screen HUD Controls
	protected HudControlsScreen _controller = null;

	//=========================================================================
	// PROPERTIES
	//=========================================================================
	public bool IsDown
	{
		get { return _down; }
		set { _down = value; }
	}
	
	public bool Shooted
	{
		get { return _shooted; }
		set { _shooted = value; }
	}
	
	public int PinId
	{
		get { return _pinId; }
		set { _pinId = value; }
	}
	
	public Vector3 IdlePosition
	{
		get { return _idlePosition; }
		set { _idlePosition = value; }
	}
	
	public HudControlsScreen HudControls
	{
		get { return _controller; }
		set { _controller = value; }
	}
	
	//=========================================================================
	// METHODS
	//=========================================================================
	
	/// <summary>
	/// Awake this instance.
	/// Deactivates the physics of this pin. (useful when you wnat to spawn pins for a specific performance or animations)
	/// </summary>
	private void Awake ()
	{
		//Check if the rigidbody exists on the object
		if(rigidbody)
		{
			//No sleeps or gravity for pins, enter on physics on "StartsPhysics()"
			rigidbody.Sleep();
			rigidbody.useGravity = false;
		}
	}
		
	/// <summary>
	/// Start this instance.
	/// This will start gravity and save the initial position of the pin
	/// </summary>
	protected virtual void Start ()
	{			
		//Check if the rigidbody exists on the object
		if(rigidbody)
		{
			//Activate gravity
			rigidbody.useGravity = true;
			// "Freeze" the pins
			rigidbody.isKinematic = true;
		}
		//Sets the current weight of the pin in the DebugPanel
		UpdateWeight();
		_idlePosition = transform.position;		
		//Initialize the list		
		_listOfCollisions = new List<GameObject>();		
	}
	
	public void OnCollisionEnter(Collision pCol)
	{
		//Checks If the pin was hit by the SnowBall
		if(pCol.gameObject.tag==Definitions.SNOW_BALL_TAG)
		{				
			RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.AddPinHitByBoostBonus(Boost.POWER_TYPE.SNOW_BALL_THROW_TYPE, pCol.gameObject);
				
			_shooted = true;	
			if(_snowBallCollisionSound!=null)
			{			
			}
			
			OnCollisionWithCharacter(false);
		}	
		
		//Checks If the pin is hit by other pin
		if(pCol.gameObject.tag == Definitions.PIN_TAG)
		{
			//Counts how many pins where standing when the pin hits them
			if(_listOfCollisions!=null)
			{
				if(!_listOfCollisions.Contains(pCol.gameObject))
				{
					_listOfCollisions.Add(pCol.gameObject);
				}
			}		
		
			OnCollisionWithCharacter(true);
		}	
		
		//Checks If the pin was hit by an inflate
		if(pCol.gameObject.tag==Definitions.INFLATE_TAG)
		{
			if(pCol.transform.parent.GetComponent<BearTube>().IsInflate())
			{
				RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.AddPinHitByBoostBonus(Boost.POWER_TYPE.INFLATE_TYPE, pCol.gameObject);
			}
		}
	}

	/// <summary>
	/// Raises the collision with character event.
	/// </summary>
	public void OnCollisionWithCharacter(bool characterCollision)
	{	
		//This condition is here in case that multiple colliders hits the same pin
		if(!_down)
		{
			//Starts the test
			_testPinDown = true;
			_startTimer = true;
			
			
			bool playSound = true;
			//If a sound with priority highest is being played, the falling sound of the pin will not be played
			BELVONIASoundGroup sfxSoundGroup = BELVONIASoundManager.Instance.GetSoundGroupByName("SFXsGroup");
			foreach(BELVONIASoundChannel channel in sfxSoundGroup.Channels)
			{
				if(channel.Priority == BELVONIASoundChannel.Priorities.Highest) //a sound with highest priority is being played
				{
					playSound = false;					
					break;
				}
			}
			
			if(playSound)
			{
				//It's the same player pin the one that throw the snowball or any other object (teddy bear)
				if(characterCollision) //the pin was hit by the player himself (ball or bear)
				{
					BELVONIASoundManager.Instance.PlaySFX(Definitions.PINS_SINGLE_HIT, BELVONIASoundChannel.Priorities.Low);
				}
				else //the pin was hit by a snowball
				{
					BELVONIASoundManager.Instance.PlaySFX(Definitions.SNOWBALL_HIT, BELVONIASoundChannel.Priorities.Low);
				}
			}
		}
	}
	
	/// <summary>
	/// Determines whether this instance is ready to restore position 
	/// and rotation after a rool.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is ready to restore; otherwise, <c>false</c>.
	/// </returns>
	public bool IsReadyToRestore()
	{
		//If the pin went Down in a previous roll, we set the physic pin also down
		if(IsPinDown()) 
		{						
			IsDown = true; 			
		}
		
		//this two condition are used when a pins falls but its still not in a "Down" position
		return IsDown
		  	|| PolarBowlerUtils.EqualVectors(rigidbody.angularVelocity, Vector3.zero, 0.01f)
		    && PolarBowlerUtils.EqualVectors(rigidbody.velocity, Vector3.zero, 0.01f);
	}
	
	/// <summary>
	/// Updates the weight.
	/// </summary>
	public void UpdateWeight()
	{
		//Update the weight of the pin for the gameplay
		if(!customWeight && PlayerPrefs.HasKey(DebugPanel.PREF_KEY.PIN_WEIGHT.ToString()))		
		{		
			rigidbody.mass = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.PIN_WEIGHT.ToString());
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// This handles the test result for a roll of the pin.
	/// When a pin Test its value its quite difficult to know if the pin is down or not.(y axis can't be checked because the pin could stray latter for a strike or a spare)
	/// Fiest we need the dot product of Vector3.up and our pins up which is a value between
	/// -1 (pointing to the floor) and 1 (pointing to the sky) and tells us the difference of angle between the vector used as parameter
	/// and this up Vector3A
	/// Then we need the distance between the original position of the pin and the position that the pin has after a roll
	/// </summary>
	protected virtual void Update ()
	{				
		if(_testPinDown)
		{		
			if(IsPinDown())
			{
				//Here is the result of the pins are being tested, then the pins are counted
				//so we can calculate the points after the roll is done (STILL A PROBLEM WITH CASE WHERE A PIN STRAY AFTER HITTING THE FLOOR)
				if(_controller)
				{			
					_controller.PinDown();
					RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.AddPinHitByPinBonus(_listOfCollisions.Count);
				}			
				//Switch bool variables, to avoid perfoming the test over frames over the pins already down			
				_testPinDown = false;			
				_down = true;
				_startTimer = false;	
				//Bonus to rolls that hit pins immediately				
				RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.AddTipItBonus(_fallingTime,this.gameObject);
			}	
		}
		
		//The timer starts only when the pins was hit
		if(_startTimer)
		{
			//Little counter to get the falling time of the pin
			_fallingTime += Time.deltaTime;
		}		
	}
	
	/// <summary>
	/// Determines whether this pin is down.
	/// This is used to compare the original position of the pin with its state after a roll
	/// </summary>
	/// <returns>
	/// <c>true</c> if this pin is down; otherwise, <c>false</c>.
	/// </returns>
	protected bool IsPinDown()
	{
		//dot product of the Vector3.up and the pin
		float dot = Vector3.Dot(Vector3.up, transform.up);			
		//distance between the originak position of the pin and its position after a roll
		float dist = Vector3.Distance(transform.position, _idlePosition);	
		//if the pin is still upright and close to its original position
		//the pin is standing, otherwise it is considered down
		return !(dot > 0.9 && dist < 0.5);
	}	
	
	
	//=========================================================================
	// PHYSICS METHODS
	//=========================================================================
	/// <summary>
	/// Starts the physics for this pin.
	/// The physics are deactivated from the beginning so that an animation of deployment 
	/// is possible
	/// </summary>
	public void StartsPhysics()
	{		
		rigidbody.isKinematic = false;
	}
			
	/// <summary>
	/// Reset this instance.
	/// This will reset the position of the pin and all the rigidbody physics of this pin
	/// </summary>
	public void Reset()
	{
		//Reset rotation
		transform.localRotation = Quaternion.Euler(Vector3.zero);
		//Reset all physics		
		if(!rigidbody.isKinematic)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.isKinematic = true;
		}
	}
}
