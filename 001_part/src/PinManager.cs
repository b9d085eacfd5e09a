using UnityEngine;

/// <summary>
/// Controls the pins and its animation in a pin machine.
/// The pins are going to be an inmutable part of the game.
/// All the deploying of the pins will be controled here.
/// All the numbers for all the pins will be managed here as well.
/// The original raw game used only the first ten pins so only work for 10 pins
/// </summary>
public class PinManager : MonoBehaviour {
	//============================================================================
	// VARIABLES
	//============================================================================
	public bool setPinsOnStart = true;
	private const int _maxPins = 10;
	private const float _pinDistanceX = 1.2f;
	private const float _pinDistanceZ = 2f;
	private readonly int[] _pinsPerRow = new int[] {1,2,3,4};
	//The minimal distance between two positions of a pin in the animation
	//This has to be 0.01 because the calculation of the animation depends on it
	//if we set it to a very low value, the distance the pins travel each step will be very
	//close to 0, generating an infinite loop for the animation
	private const float _minimalPinDistance = 0.01f; 
	private const float _initialXPosition = 0f;
	private const float _initialYPosition = -0.2361068f;
	private const float _initialZPosition = 10f;
	
	//Distance of between the pins and its animation start position
	//Then the animation will be an upwards "deployment" of every pin
	private const float _animationDistance = 15.0f;

	//The name of the animation in the pin machine
	private const string MACHINE_DOWN_ANIMATION_NAME = "10pin_rack_down_anim";
	private const string MACHINE_UP_ANIMATION_NAME = "10pin_rack_up_anim";

	//Pin game object to instantiate
	public GameObject PinPrefab = null;

	/// <summary>
	/// The pin machine prefab.
	/// </summary>
	public Animation pinMachine;	
	
	//This variable sets the center of the pin deployment
	public Transform centerPoint;
		
	//This array references the datafile representation for the Idle position of all the pins
	//NOT READONLY
	protected Vector3[] _pinIdlePosition;
	//This array references the datafile representation for the positions of all the pins Before The Animation
	//NOT READONLY
	protected Vector3[] _pinPositionBeforeAnimation;
	
	//Array of the pins that contains all the references of all pins on the level
	protected Pin[] _pins;
	//houses a boolean flag of which pins where down when counting the pins
	protected bool[] _pinIsDown;

	//is the pin machine playing its animation
	protected bool _isPlayingPinAnimation;

	protected bool _pinsDestroyed;

	//should the pin machine play its up animation when the pins arrive
	private bool _playUpAnimation;

	public HudControlsScreen HudControls = null;
	//Was the pins destroyed?
	public bool PinsDestroyed { get; set; }

	//=========================================================================
	// PROPERTIES
	//=========================================================================
	protected Pin[] Pins
	{
		get
		{
			if(_pins==null)
			{
				_pins = new Pin[_maxPins];
			}
			
			return _pins;
		}
		set
		{
			_pins = value;
		}
	}
	
	protected Vector3[] PinIdlePosition
	{
		get
		{
			if(_pinIdlePosition==null)
			{
				_pinIdlePosition = new Vector3[_maxPins];
				for(int i = 0; i < _maxPins; i++)
				{
					_pinIdlePosition[i] = new Vector3();
				}	
			}
			return _pinIdlePosition;
		}
		set
		{
			_pinIdlePosition = value;
		}
	}
	
	protected Vector3[] PinPositionBeforeAnimation
	{
		get
		{
			if(_pinPositionBeforeAnimation==null)
			{
				_pinPositionBeforeAnimation = new Vector3[_maxPins];
				
				for(int i = 0; i < _maxPins; i++)
				{
					_pinPositionBeforeAnimation[i] = new Vector3();
				}								
			}
			
			return _pinPositionBeforeAnimation;
		}
		set
		{
			_pinPositionBeforeAnimation = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this instance is playing pin animation.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is playing pin animation; otherwise, <c>false</c>.
	/// </value>
	protected bool IsPlayingPinAnimation
	{
		get
		{
			return _isPlayingPinAnimation;
		}
		set
		{
			_isPlayingPinAnimation = value;
		}
	}
	
	//Array of boolean flags corresponding to the pins
	//Used for the calculation of the pins
	protected bool[] PinIsDown
	{
		get
		{
			if(_pinIsDown==null)
			{
				_pinIsDown = new bool[_maxPins];				
			}
			
			
			return _pinIsDown;
		}
		set
		{
			_pinIsDown = value;
		}
	}
	
	//=========================================================================
	// CONSTRUCTORS
	//=========================================================================
	public PinManager()
	{
		int counter = 0;
		float startX = 0f;
		float startZ = 0f;
		//Iterate through the array to get the idle position of a pin in the animation
		//It positions the pin 
		for(int i = 0; i < _pinsPerRow.Length; i++)
		{
			//start distance on the X axis is always the same
			startX = _initialXPosition + (_pinsPerRow[i]-1)*_pinDistanceX;
			//start distance on the Z axis is always the same
			startZ = _initialZPosition + (_pinsPerRow[i]-1)*_pinDistanceZ;
			
			//set the position of the pins for each row
			for(int j = 0; j < _pinsPerRow[i]; j++)
			{
				//this is the result of the start was set before
				PinIdlePosition[counter][0] = startX;
				PinIdlePosition[counter][1] = _initialYPosition;
				PinIdlePosition[counter][2] = startZ;
							
				//then the position of the animation is the idle position of the pin increased by
				//some quantity in the Y axis
				PinPositionBeforeAnimation[counter][0] = PinIdlePosition[counter][0];
				PinPositionBeforeAnimation[counter][1] = PinIdlePosition[counter][1] + _animationDistance;
				PinPositionBeforeAnimation[counter][2] = PinIdlePosition[counter][2];
									
				//move the X axis distance
				startX -= _pinDistanceX + _pinDistanceX;
				
				//Move the array to the next pin
				counter++;				
			}
		}	
	}
	
	//=========================================================================
	// INITIALIZATION METHODS
	//=========================================================================

	private void Update()
	{
		if(IsPlayingPinAnimation)
		{
			PlayStepOfPinAnimation();
		}
	}

	/// <summary>
	/// Start this instance.
	/// Creates all the pins for the level
	/// </summary>
	private void Start ()
	{		
		//Sets up the pins in their initial(Idle) position
		//At this point the pins are not rigidbodies yet.
		//They will be "Deployed" and given their rigidbodies
		//with the method "StartPhysics" in this class.
		if(setPinsOnStart)
		{
			SetUpPins(PinIsDown);
		}
	}							
	
	/// <summary>
	/// Sets up pins.
	/// Creates all the pins in the manager for the round
	/// </summary>
	/// <param name='pDontCreatePin'>
	/// P dont create pin.
	/// In case that you don't want to create a pin in its position.
	/// Used for example when prepairing the pins for the bonus ball, we only
	/// recreate the pins that are not down.
	/// </param>
	public void SetUpPins(bool[] pDontCreatePin)
	{
		//This will be reused to get a reference of the pin
		GameObject pinGameobject = null;
				
		//creates the pins with a pin ID and the idle position of the pin
		for(int i = 0; (i < _maxPins); i++) 
		{									
			//Only creates the pins that are NOT down
			if(!pDontCreatePin[i])
			{
				//This will be discarded after the first step of the pins.
				//The center of the pins will be centered on its position down in the "PlayPinsAnimation" Method
				pinGameobject = (GameObject)Instantiate(PinPrefab);

				if(pinGameobject)
				{
					if(Pins[i])
					{
						DestroyImmediate(Pins[i].gameObject);
					}
					//Get the reference for the pin
					Pins[i] = pinGameobject.GetComponent<Pin>();
					//Set the idle(resetted) position of the pin.
					Pins[i].IdlePosition = PinIdlePosition[i];
					Pins[i].PinId = i+1;
					
					//Rename the pin and set the parent of the pin to the PinManager
					Pins[i].name = "PB Pin #" + (i+1);
					Pins[i].HudControls = HudControls; //Pass PropplerView to Pin
					Pins[i].GetComponent<Rigidbody>().isKinematic = false;
					pinGameobject.transform.parent = this.gameObject.transform;
					pinGameobject.transform.localPosition = PinIdlePosition[i];					
				}
				else
				{
					Debug.LogWarning("Could not instantiate pin prefab for pin #" + i + " in PinManager.");
				}
			}			
		}		
	}
	
	//=========================================================================
	// ANIMATION METHODS
	//=========================================================================

	/// <summary>
	/// Plays the pin animation.
	/// </summary>
	public void PlayPinAnimation()
	{		
		//Starts the approximation to the original position of the pin by stepwise animation in the Update Method
		IsPlayingPinAnimation = true;
		_playUpAnimation = true;
		//Play the pin machine animation
		pinMachine.Play(MACHINE_DOWN_ANIMATION_NAME);
		//Before the Stepwise animation the pins are "Teleported", or repositioned in order for them to not collide with anything
		HideCurrentPins();
	}

	/// <summary>
	/// Hides the current pins.
	/// Sets all the pins in their position before the animation.
	/// This is important if we want to create new pins and deploy them with a smooth animation
	/// </summary>
	public void HideCurrentPins()
	{	
		//Check every pin in the manager
		for(int i = 0; i < _maxPins; i++)
		{
			//But avoid the pins that are down, so they won't have the animation
			if(Pins[i] && !Pins[i].IsDown)
			{
				Pins[i].transform.localPosition = PinPositionBeforeAnimation[i];
			}
		}
	}
	
	//=========================================================================
	public void PlayStepOfPinAnimation()
	{
		bool isAnimationRunning = false;
		
		for(int i = 0; i < _maxPins; i++)
		{
			if(Pins[i] && !PinIsDown[i])
			{
				if(Vector3.Distance(Pins[i].transform.localPosition, PinIdlePosition[i]) >= _minimalPinDistance)
				{
					//Animate the pin position towards the Idle position
					Pins[i].transform.localPosition = Vector3.Lerp(Pins[i].transform.localPosition, PinIdlePosition[i], Time.deltaTime);
					isAnimationRunning = true; //yes the animation is still running
				}
				else
				{
					Pins[i].transform.localPosition = PinIdlePosition[i];
				}
			}
		}
		
		//if the the stepwise animation is not playing anymore
		//update the position of the pins for future calculations
		IsPlayingPinAnimation = isAnimationRunning;
		if(!IsPlayingPinAnimation)
		{
			//if is the first step
			if(_playUpAnimation){
				pinMachine.Play (MACHINE_UP_ANIMATION_NAME);				
				_playUpAnimation = false;
			}
			//update the position of the pins
			for(int i = 0; i < _maxPins; i++)
			{
				if(Pins[i] && !PinIsDown[i]){
					Pins[i].IdlePosition = Pins[i].transform.position;
				}
			}
		}
	}
	
	//=========================================================================
	// PIN INITIAL STATES
	//=========================================================================

	/// <summary>
	/// Restarts all the pins.
	/// Destroys own pins and re-creates all by default
	/// </summary>
	public void RestartAllPins()
	{
		//Sets all the pins down.
		if(PinsDestroyed)
		{ 
			//Restart var and array before setting up pins.
			PinsDestroyed = false;
			
			for(int i = 0; i < _maxPins; i++)
			{
				PinIsDown[i] = false;
			}
			
			SetUpPins(PinIsDown);			
		}
	}
	
	/// <summary>
	/// Restarts the current pins.
	/// Destroys only the pins that are down so that the pins that are still standing
	/// are still the same as before
	/// </summary>
	public void RestartCurrentPins()
	{
		DestroyDownPins();
		SetUpPins(PinIsDown);
	}
	
	/// <summary>
	/// Destroys the down pins.
	/// Destroys only the pins that are down
	/// </summary>
	public void DestroyDownPins()
	{
		for(int i = 0; i < _maxPins; i++)
		{
			//Destroy all the pins that are down
			if(Pins[i] && PinIsDown[i])
			{			
				DestroyImmediate(Pins[i].gameObject);
				Pins[i] = null;
			}
		}
	}
	
	/// <summary>
	/// Downs all the pins.
	/// Sets an arbitrary rotation for all the pins to be down but not destroyed
	/// </summary>
	public void DownAllPins()
	{
		for(int i = 0; i < _maxPins; i++)
		{
			//rotate all the pins
			if(Pins[i])
			{	
				//An arbitrary rotation that doesn't make the pin fall from up
				Pins[i].gameObject.transform.rotation = Quaternion.Euler(new Vector3(657, 4, 567));	
			}
		}		
	}
	
	/// <summary>
	/// Destroys all the pins.
	/// </summary>
	public void DestroyAllPins()
	{
		//Flags all pins destroyed,2nd strike is reset
		PinsDestroyed = true;
				
		for(int i = 0; i < _maxPins; i++)
		{
			//destroy all the pins
			if(Pins[i])
			{		
				//Important to prevent some pins from being destroyed with the pinMachine parent
				Pins[i].transform.parent = null;				
				DestroyImmediate(Pins[i].gameObject);
				Pins[i] = null;			
			}
		}
	}
	
	/// <summary>
	/// Starts the pins physics.
	/// This is important to start the physics only when a roll has started
	/// so all the pins in the manager have its properties (Rigidbody, gravity, mass)
	/// </summary>
	public void StartPinsPhysics()
	{
		for(int i = 0; i < _maxPins; i++)
		{
			//Starts the physics for all the pins
			if(Pins[i])
			{
				Pins[i].StartsPhysics();
			}		
		}
	}
	
	/// <summary>
	/// Determines whether this instance is a 7-10 split.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is 7-10 split; otherwise, <c>false</c>.
	/// </returns>
	public bool IsSplit7_10()
	{
		bool isSplit = false;
		int downPins = 0;
		
		for(int i = 0; i < _maxPins; i++)
		{
			if(Pins[i]) // If the pin has not been already destroyed
			{
				if(Pins[i].IsDown) // if its already down	
				{
					//we add one to the count of down pins
					downPins++;
				}	
			}
			else // if the pin has been destroyed in a previous roll but not in the last roll
			{
				//we count it as a down pin
				downPins++;
			}			
		}		
		
		//if there are 8 pins the state is possibly a split 7 10
		if(downPins==8)
		{
			//we check on the index of the pins in the manager for the 7 and the 10 pin
			//the indexes are 6 and 9!!
			if(Pins[6] != null && Pins[9] != null	//if the pins are not destroyed
				//and the pins are not down from a previous roll				
				&& !Pins[6].IsDown && !Pins[9].IsDown)
			{
				isSplit = true;
			}
		}
		
		return isSplit;
	}
	
	/// <summary>
	/// Counts the number of down pins at the moment the Roll is done.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the result is a strike; otherwise, <c>false</c>.
	/// </returns>
	public bool CalculatePins()
	{		
		if(Pins!=null)
		{
			int count = 0;						
			for(int i = 0; i < _maxPins; i++)
			{				
				if(Pins[i]) // If the pin is not destroyed
				{				
					//we save the state of the pin
					PinIsDown[i] = Pins[i].IsDown;
				
					if(Pins[i].IsDown) //if the pin went down
					{
						count++;
					}				
					else
					{
						//Reset the pin rigidbody and rotation so it becomes a calm standing pin
						Pins[i].Reset();				
					}
					
				}
			}
			
			RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.AddSpareDifficultBonus(_pins);
			RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.CalculateAllBonus(count);
			
			ScoreboardManager.Singleton.CalculateScore(count, RegularGameplayManager.Singleton.CurrentPlayer);
			
			if(count == _maxPins)
			{
				return true;
			}
			else
			{			
				return false;	
			}
		}
		else
		{
			return false;
		}	
	}
	
	/// <summary>
	/// Determines whether the pins are ready to set the next requisites for reseting the pins
	/// </summary>
	/// <returns>
	/// <c>true</c> if the pins are ready to restore; otherwise, <c>false</c>.
	/// </returns>
	public bool ArePinsReadyToRestore()
	{
		//Check all the pins if all are ready to restore
		//which means that the velocity and angular velocity are close to 0
		for(int i = 0; i < _maxPins; i++)
		{
			if(Pins[i])
			{
				if(!Pins[i].IsReadyToRestore())
				{
					return false;
				}
			}	
		}
		return true;		
	}
	
	/// <summary>
	/// Gets the number of pins dropped.
	/// </summary>
	/// <returns>
	/// The number of pins dropped.
	/// </returns>
	public int GetNumberOfPinsDropped()
	{
		//Shows the state of the last roll of pins
		int count = 0;
		for(int i = 0; i < _maxPins; i++)
		{				
			if(Pins[i]) // If the pin is not destroyed
			{					
				//we save the state of the pin
				PinIsDown[i] = Pins[i].IsDown;	
				if(Pins[i].IsDown) //if the pin went down
				{
					count++;
				}					
			}
		}
		return count;		
	}
}
