/*
 * Base of the player bear (RegularCharacter, ArcadeCharacter). It holds the slingshot drag state,
 * launches the bear through its CharacterMotor, slows it by the friction of the surface it rolls
 * on, steers it with the selected control scheme, and keeps the visual bear on the bear. It also
 * runs the power-ups, the special lanes (paths), the crates and the game events read by the
 * achievements.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Requires a CharacterMotor on the same object. Start fetches it and every movement method uses
/// _motor without a null check.
/// </summary>
public abstract class Character : MonoBehaviour
{
	/// <summary>
	/// Only UpdateAnimation reads this state, and Restore returns it to IDLE.
	/// </summary>
	protected enum CHARACTER_STATE
	{
		IDLE,
		DRAGGING,
		COVER_EYES
	}

	/// <summary>
	/// Events go in through AddEvent and are checked with HasDoneEvent. The list keeps duplicates
	/// and is emptied only by ClearEvents, which Restart calls.
	/// </summary>
	public enum GameEvent
	{
		FALL_IN_GUTTER,
		BALLOON_POP_BOOST_USED,
		SNOWBALL_BOOST_USED,
		SPLIT_7_10
	}

	public enum POWERUPS_TYPE
	{
		BALLOON_POP,
		SNOW_BALL_TRHOW,
		SPEED_POWERUP
	}

	/// <summary>
	/// These defaults are also the fallbacks when the DebugPanel preferences are missing.
	/// </summary>
	private const float DEFAULT_FRICTION = 10f;
	private const float DEFAULT_SLINGSHOOT_POWER = 3.5f;
	private const float DEFAULT_BEAR_MAX_SPEED = 40f;
	private const float DEFAULT_JET_MAX_SPEED = 60f;
	/// <summary>
	/// Half-angle in degrees of the cone in GetPinInFront; a pin 30 degrees or more off the bear's
	/// forward is not counted.
	/// </summary>
	private const float PIN_IN_FRONT_ANGLE = 30f;
	/// <summary>
	/// Degrees per second the visual bear spins on surfaces that rotate the player.
	/// </summary>
	private const float SPIN_SPEED = 720f;
	/// <summary>
	/// Seconds during which UpdateAnimation leaves a power-up animation in place.
	/// </summary>
	private const float POWER_UP_ANIMATION_TIME = 1f;

	// Scene references
	public CameraParent cameraPrefab;
	public BearTube polarBearPrefab;
	public SlingShoot slingShootPrefab;
	public CameraParent cameraParent;
	public BearTube visualBear;
	public SlingShoot slingShootInstance;
	public FollowBall followBallCamera;
	public Camera mainCamera;
	public Transform ballJoint;
	public Transform sprintJoint;
	public Transform parentTransform;
	public Transform dynamicComponents;
	public Transform bearTrasnform;
	public Transform lookPoint;
	public Transform limiZReference;
	public Transform gunPosition;
	public Transform platformReference;
	public Transform activeDragArea;
	public Transform pivotDragArea;
	public Transform inactiveBottonDragArea;
	public Transform inactiveLeftDragArea;
	public Transform inactiveRightDragArea;
	public Transform dragTransformation;
	public CratesController cratesController;
	public bool levelDone;

	protected CharacterMotor _motor;
	protected HudControlsScreen _controls;
	protected CHARACTER_STATE _currentState = CHARACTER_STATE.IDLE;
	protected List<GameEvent> _gameEvents = new List<GameEvent>();

	// Slingshot
	protected bool _dragBall;
	protected bool _dragPivot;
	protected bool _shooted;
	protected bool _shoot;
	protected float _acceleration;
	protected float _slingShootForceMultiplier = DEFAULT_SLINGSHOOT_POWER;
	protected float _slingShootAngleOfView = 0.5f;
	protected Vector3 _fingerLastPosition;
	protected Vector3 _initialPosition;
	protected Vector3 _initialBearPos;
	protected bool _enabledSlingshootAnimation;

	// Roll
	protected Vector3 _moveSpeed;
	/// <summary>
	/// Speed lost per second while rolling. CalculateFriction refreshes it every physics step.
	/// </summary>
	protected float _friction = DEFAULT_FRICTION;
	protected bool _crash;
	protected bool _rotate;
	protected bool _doneRotating = true;
	protected bool _steeringAllowed = true;
	protected bool _isOnPath;
	protected bool _powerUpSpecialCamera;
	protected bool _balloonPopBoostPowerActive;
	/// <summary>
	/// Set from the current surface in CalculateFriction; the jet power-up widens the camera to the
	/// maximum.
	/// </summary>
	protected float _minFieldOfView = 48f;
	protected float _maxFieldOfView = 60f;
	/// <summary>
	/// Walls hit since the last Shoot.
	/// </summary>
	protected int _bumperHits;

	// Turn
	protected bool _readyToPlay;
	protected bool _readyToRestore;
	protected bool _strikeRestore;
	protected bool _didCollectCrater;
	protected bool _isFirstGameTurn = true;
	protected int _shootsTaken;
	protected float _startTime;
	/// <summary>
	/// Seconds after _startTime before CheckIfRestoreNeeded restores the bear.
	/// </summary>
	protected float _restoreWaitTime = 2f;

	private PinManager _pinManager;
	/// <summary>
	/// Friction when the bear is on no FrictionTerrain, loaded by UpdateFriction().
	/// </summary>
	private float _baseFriction = DEFAULT_FRICTION;
	private float _maxSpeed = DEFAULT_BEAR_MAX_SPEED;
	private float _jetMaxSpeed = DEFAULT_JET_MAX_SPEED;
	private bool _speedPowerUpActive;
	private bool _boostActivated;
	private float _shootTime;
	private float _powerUpAnimationEnd;
	private BearTube.BEAR_ANIMATION _currentAnimation = BearTube.BEAR_ANIMATION.IDLE;
	private Vector3 _impulse;
	private FrictionTerrain _terrain;
	/// <summary>
	/// Reset to the lowest value after each step, so the first surface hit in the next step always
	/// wins.
	/// </summary>
	private int _terrainPriority = int.MinValue;
	private SinglePath _path;
	private float _pathLength;
	/// <summary>
	/// Progress along the path from 0 to 1.
	/// </summary>
	private float _pathPercentage;
	/// <summary>
	/// Speed on entering the path, kept along it and restored on leaving.
	/// </summary>
	private float _pathSpeed;

	#region PROPERTIES
	public PinManager MyPinManager
	{
		get
		{
			if (_pinManager == null)
			{
				// Found once by tag and cached. If no object has the tag, the lookup returns null
				// and GetComponent throws.
				_pinManager = GameObject.FindGameObjectWithTag(Definitions.PIN_MANAGER_TAG).GetComponent<PinManager>();
			}
			return _pinManager;
		}
	}

	public int ShootsTaken
	{
		get { return _shootsTaken; }
		set { _shootsTaken = value; }
	}

	public int BumperHits
	{
		get { return _bumperHits; }
	}
	#endregion

	#region UNITY_CALLBACKS
	public virtual void Start()
	{
		_motor = GetComponent<CharacterMotor>();

		// References left empty in the inspector are made from their prefabs. This must happen
		// before the camera and joint assignments below, which read these instances.
		if (!cameraParent)
		{
			cameraParent = ((GameObject)Instantiate(cameraPrefab.gameObject)).GetComponent<CameraParent>();
		}
		if (!visualBear)
		{
			visualBear = ((GameObject)Instantiate(polarBearPrefab.gameObject)).GetComponent<BearTube>();
		}
		if (!slingShootInstance)
		{
			slingShootInstance = ((GameObject)Instantiate(slingShootPrefab.gameObject)).GetComponent<SlingShoot>();
		}
		if (!cratesController)
		{
			cratesController = GameObject.FindGameObjectWithTag(Definitions.CRATE_CONTROLLER_TAG).GetComponent<CratesController>();
		}

		followBallCamera = cameraParent.followBallCamera;
		followBallCamera.limitZTransform = limiZReference;
		followBallCamera.target = transform;
		followBallCamera.targetCameraTransform = lookPoint;
		followBallCamera.newParent = transform;
		mainCamera = followBallCamera.camera;
		ballJoint = slingShootInstance.ballJoint;
		sprintJoint = slingShootInstance.springJoint;

		// Recorded after the visual bear exists, as positions of the objects at start.
		_initialPosition = transform.position;
		_initialBearPos = visualBear.transform.position;
	}

	public virtual void FixedUpdate()
	{
		// Motion runs only while shot, with the round not done and the bear off a path. Order:
		// impulse first, then speed change, then steering, then friction. CalculateAcceleration
		// therefore uses the friction read by the previous step.
		if (_shoot && !levelDone && !_isOnPath)
		{
			ApplyImpulse();
			CalculateAcceleration();
			// Steering is skipped while a surface spins the bear and until it has turned back.
			if (!_rotate && _doneRotating)
			{
				SteeringMechanic();
			}
			CalculateFriction();
		}
		UpdateAnimation();
	}

	// The visual bear (which carries the pin collider) rides on the bear, leaning with the steering.
	private void LateUpdate()
	{
		// The path is followed per frame with Time.deltaTime, outside the physics step.
		if (_isOnPath)
		{
			FollowPath();
		}

		// The visual bear copies the bear's position every frame.
		visualBear.transform.position = bearTrasnform.position;
		if (!_rotate && _doneRotating)
		{
			float lean = 0f;
			if (_shoot && _controls && _steeringAllowed)
			{
				// The lean is orientation times the control's angle: orientation 0.5 with a 20
				// degree angle turns the visual bear 10 degrees.
				lean = _controls.GetOrientation() * _controls.GetBearAngleRotation();
			}
			visualBear.transform.rotation = bearTrasnform.rotation * Quaternion.Euler(0f, lean, 0f);
		}
	}

	public virtual void OnTriggerEnter(Collider pCol)
	{
		// A crate is counted three ways: the gameplay counter, the flag for this turn and a
		// lifetime total in PlayerPrefs.
		if (pCol.gameObject.tag == Definitions.CRATER_TAG)
		{
			RegularGameplayManager.Singleton.CratePickedUp++;
			visualBear.PlayCollectAnimation();
			_didCollectCrater = true;
			PlayerPrefs.SetInt(Definitions.COLLECTED_CRATES_KEY, PlayerPrefs.GetInt(Definitions.COLLECTED_CRATES_KEY, 0) + 1);

			if (pCol.gameObject.GetComponent<Collectable>())
			{
				pCol.gameObject.GetComponent<Collectable>().OnCollisionWithCharacter();
			}
		}
	}

	public virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// Within one physics step the surface with the highest priority wins.
		FrictionTerrain terrain = hit.gameObject.GetComponent<FrictionTerrain>();
		// With >=, a later hit of equal priority replaces the earlier surface.
		if (terrain && terrain.priority >= _terrainPriority)
		{
			_terrain = terrain;
			_terrainPriority = terrain.priority;
		}

		if (hit.gameObject.tag == Definitions.WALL_TAG)
		{
			// The reflected velocity is stored in _moveSpeed, not written to the motor here.
			// Velocity (3,0,10) against normal (-1,0,0) gives (-3,0,10).
			_moveSpeed = Vector3.Reflect(_motor.movement.velocity, hit.normal);
			_moveSpeed.y = 0f;
			_crash = true;
			_bumperHits++;
		}
	}
	#endregion

	#region SLINGSHOT
	protected virtual void ApplyShootMechanic()
	{
	}

	// Launches the bear down the lane at the slingshot's acceleration, capped by the bear's top speed.
	protected virtual void Shoot(float pAcceleration)
	{
		// The launch uses the flattened forward direction; an acceleration of 55 with the default
		// top speed of 40 gives 40.
		Vector3 direction = dynamicComponents.forward;
		direction.y = 0f;
		_moveSpeed = direction.normalized * Mathf.Min(pAcceleration, _maxSpeed);
		_motor.movement.velocity = _moveSpeed;

		// Resets the per-shot counters; clearing _boostActivated lets CheckForBoostActivation fire
		// once for this shot.
		_bumperHits = 0;
		_isFirstGameTurn = false;
		_boostActivated = false;
		_shootTime = Time.time;

		if (_controls)
		{
			_controls.DisableBoostButton();
		}
		// Set last; the next FixedUpdate starts the rolling physics.
		_shoot = true;
	}

	// The released ball then follows the bear until it passes the spring (see the subclasses).
	protected void CreateSlingShootAnimation(float pAcceleration)
	{
		// Only a positive pull enables the animation.
		_enabledSlingshootAnimation = pAcceleration > 0f;
		_initialBearPos = visualBear.transform.position;
	}
	#endregion

	#region ROLL
	// Speed changes along the current direction: the jet power-up multiplies it up to the jet's top
	// speed, otherwise the surface friction takes it down to zero.
	protected void CalculateAcceleration()
	{
		Vector3 velocity = _motor.movement.velocity;
		float speed = velocity.magnitude;

		if (_speedPowerUpActive)
		{
			// The jet multiplies speed once per physics step, so growth compounds per step, not
			// per second, up to the jet cap.
			speed = Mathf.Min(speed * SpeedPoweUp.ACCELERATION, _jetMaxSpeed);
		}
		else
		{
			// Friction takes speed down linearly: speed 20, friction 10 and a 0.02 s step give
			// 19.8.
			speed = Mathf.Max(0f, speed - _friction * Time.deltaTime);
		}

		// Zero speed gives a zero vector rather than normalizing zero; any vertical part of the
		// direction is kept.
		_motor.movement.velocity = speed > 0f ? velocity.normalized * speed : Vector3.zero;
	}

	// Turns the velocity by the control's multiplier in degrees per second and faces the bear along it.
	protected void SteeringMechanic()
	{
		if (!_controls || !_steeringAllowed)
		{
			return;
		}

		float orientation = _controls.GetOrientation();
		// Turns by orientation times multiplier times deltaTime degrees: orientation 1, multiplier
		// 90 and a 0.02 s step give 1.8 degrees.
		Vector3 velocity = Quaternion.AngleAxis(orientation * _controls.GetMultiplier() * Time.deltaTime, Vector3.up) * _motor.movement.velocity;
		_motor.movement.velocity = velocity;
		// Height is dropped only for facing; the motor keeps the full velocity.
		velocity.y = 0f;
		if (velocity.sqrMagnitude > 0f)
		{
			transform.rotation = Quaternion.LookRotation(velocity, Vector3.up);
		}

		if (orientation > 0f)
		{
			followBallCamera.SteerRight(_controls.GetBasicMultiplier());
		}
		else if (orientation < 0f)
		{
			followBallCamera.SteerLeft(_controls.GetBasicMultiplier());
		}
		else
		{
			followBallCamera.NoSteer();
		}
	}

	// Reads the surface the bear rolls on; off any surface the lane counts as pure ice.
	protected virtual void CalculateFriction()
	{
		// _terrain is not cleared, so the last surface stays in effect until another is hit; only
		// its priority resets.
		_friction = _terrain ? _terrain.friction : _baseFriction;
		_terrainPriority = int.MinValue;
		if (!_terrain)
		{
			return;
		}

		_steeringAllowed = _terrain.allowStearing;
		_minFieldOfView = _terrain.cameraFieldOfView;

		// Entering a spinning surface sets _rotate. Leaving one starts the visual bear turning
		// back, and steering waits until IsDoneRotatingBack reports true.
		if (_terrain.rotatePlayer != _rotate)
		{
			_rotate = _terrain.rotatePlayer;
			if (!_rotate)
			{
				_doneRotating = false;
				visualBear.RotateTo(bearTrasnform.eulerAngles);
			}
		}
		else if (!_doneRotating)
		{
			_doneRotating = visualBear.IsDoneRotatingBack();
		}

		if (_rotate)
		{
			// The spin adds to the current rotation; LateUpdate leaves the rotation alone while
			// _rotate is set.
			visualBear.transform.rotation = Quaternion.Euler(0f, SPIN_SPEED * Time.deltaTime, 0f) * visualBear.transform.rotation;
		}
	}

	public virtual void UpdateFriction()
	{
		_baseFriction = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.PURE_ICE_KEY.ToString(), DEFAULT_FRICTION);
	}

	public virtual void UpdateFriction(GameObject pLevel)
	{
		if (pLevel)
		{
			// Passing true includes inactive children.
			foreach (FrictionTerrain terrain in pLevel.GetComponentsInChildren<FrictionTerrain>(true))
			{
				terrain.UpdateFriction();
			}
		}
	}

	public void UpdateSettings()
	{
		_slingShootForceMultiplier = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.SLINGSHOOT_POWER.ToString(), DEFAULT_SLINGSHOOT_POWER);
		_maxSpeed = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.BEAR_MAX_SPEED.ToString(), DEFAULT_BEAR_MAX_SPEED);
		_jetMaxSpeed = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.JET_MAX_SPEED.ToString(), DEFAULT_JET_MAX_SPEED);
	}

	// Speed floors push a share of the current speed in their direction, applied on the next step.
	public void GiveImpulse(Vector3 pDirection, float pForce)
	{
		// Impulses add up until the next ApplyImpulse.
		_impulse += pDirection.normalized * pForce;
	}

	protected void ApplyImpulse()
	{
		// The impulse scales with current speed: direction (0,0,2) with force 0.5 at speed 20 adds
		// (0,0,10). It is then cleared so it applies once.
		_motor.movement.velocity += _impulse * _motor.movement.velocity.magnitude;
		_impulse = Vector3.zero;
	}

	protected void UpdateAnimation()
	{
		// A power-up animation holds until its end time.
		if (Time.time < _powerUpAnimationEnd)
		{
			return;
		}

		BearTube.BEAR_ANIMATION animation = BearTube.BEAR_ANIMATION.IDLE;
		if (_currentState == CHARACTER_STATE.COVER_EYES)
		{
			animation = BearTube.BEAR_ANIMATION.COVER_EYES;
		}
		else if (_currentState == CHARACTER_STATE.DRAGGING)
		{
			animation = BearTube.BEAR_ANIMATION.SCOOCH_BACK;
		}
		else if (_shoot && !levelDone && _controls)
		{
			// Left is checked before right, so left wins when both report true.
			animation = _controls.IsSteeringLeft() ? BearTube.BEAR_ANIMATION.STEER_LEFT :
				_controls.IsSteeringRight() ? BearTube.BEAR_ANIMATION.STEER_RIGHT : BearTube.BEAR_ANIMATION.LEAN_FORWARD;
		}

		// ChangeAnimation is only called when the choice differs from the current one.
		if (animation != _currentAnimation)
		{
			_currentAnimation = animation;
			visualBear.ChangeAnimation(animation);
		}
	}
	#endregion

	#region PATHS
	// A special lane carries the bear along its move points at the speed it entered with.
	public void AddPath(SinglePath pPath)
	{
		// The motor stops and FollowPath moves the transform directly; FixedUpdate skips the
		// rolling physics while _isOnPath is set.
		_path = pPath;
		_pathLength = pPath.CalculateDistance();
		_pathPercentage = 0f;
		_pathSpeed = _motor.movement.velocity.magnitude;
		_motor.movement.velocity = Vector3.zero;
		_isOnPath = true;
		followBallCamera.StartFollowPath();
	}

	public void RemovePath(Vector3 pExitDirection)
	{
		// The exit direction is flattened, and RemovePath then relaunches along it at the entry
		// speed.
		transform.rotation = Quaternion.LookRotation(new Vector3(pExitDirection.x, 0f, pExitDirection.z), Vector3.up);
		RemovePath();
	}

	public void RemovePath()
	{
		_isOnPath = false;
		_path = null;
		_motor.movement.velocity = transform.forward * _pathSpeed;
	}

	private void FollowPath()
	{
		// Progress grows by distance over length: speed 10, length 50 and a 0.02 s frame add
		// 0.004, so the path takes 5 seconds. A zero-length path jumps to the end.
		_pathPercentage = _pathLength > 0f ? _pathPercentage + _pathSpeed * Time.deltaTime / _pathLength : 1f;
		Vector3 next = iTween.PointOnPath(_path.movePath, Mathf.Min(_pathPercentage, 1f));
		next.y = transform.position.y;
		// Avoids LookRotation on a zero vector when the point has not moved.
		if (next != transform.position)
		{
			transform.rotation = Quaternion.LookRotation(next - transform.position, Vector3.up);
		}
		transform.position = next;

		// At the end, RemovePath relaunches the bear along its last facing.
		if (_pathPercentage >= 1f)
		{
			RemovePath();
		}
	}
	#endregion

	#region TURN
	public virtual void CheckIfRestoreNeeded()
	{
		// With _startTime 12 and a wait of 2, the first call after 14 restores.
		if (_readyToRestore && _startTime + _restoreWaitTime < Time.time)
		{
			Restore();
		}
	}

	public virtual void Restore()
	{
		// Stops the bear and clears the turn flags without moving it.
		_motor.movement.velocity = Vector3.zero;
		levelDone = false;
		_shoot = false;
		_readyToRestore = false;
		_currentState = CHARACTER_STATE.IDLE;
	}

	public virtual void Restart()
	{
		_isFirstGameTurn = true;
		_shootsTaken = 0;
		_didCollectCrater = false;
		ClearEvents();
		Restore();
	}

	public virtual void SetReadyToPlay(bool pValue)
	{
		_readyToPlay = pValue;
	}

	public void SetControls(HudControlsScreen pControls)
	{
		_controls = pControls;
	}

	public void PauseGame()
	{
		// Only the motor is disabled; FixedUpdate and LateUpdate keep running.
		_motor.enabled = false;
	}

	public void UnpauseGame()
	{
		_motor.enabled = true;
	}

	public bool IsShooting()
	{
		return _shoot;
	}

	public bool IsDragging()
	{
		return _dragBall;
	}

	public bool BearWasShoot()
	{
		return _shooted;
	}

	public bool IsFirstTimeGame()
	{
		return _isFirstGameTurn;
	}

	public BearTube GetBear()
	{
		return visualBear;
	}
	#endregion

	#region POWER_UPS
	// Without the tap trigger, the boost chosen for this shot fires by itself once the roll has
	// lasted its activation delay, and is taken from the player's inventory.
	protected void CheckForBoostActivation()
	{
		if (_boostActivated || !_shoot || levelDone || !_controls || ControlScheme.tapTriggerMechanic)
		{
			return;
		}

		// Tap is the default scheme, replaced when tilt or slide is selected.
		ControlScheme scheme = _controls._tapControl;
		if (HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.TILT)
		{
			scheme = _controls._tiltControl;
		}
		else if (HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.SLIDE)
		{
			scheme = _controls.SliderControl;
		}

		Boost boost = scheme.selectedBoost;
		// Fires once the delay since the shot has passed: shot at 10.0 with a 1.5 delay fires on
		// the first check at or after 11.5.
		if (boost && boost.boostID != Boost.POWER_TYPE.NONE && _shootTime + boost.waitTimeToActivate <= Time.time)
		{
			_boostActivated = true;
			if (boost.isKinematicBoost)
			{
				visualBear.PlayKinematicAnimation(boost.previousAnimation, boost.completeKinematicTime);
			}
			boost.ActivatePower();
			// The boost is taken from the player's inventory and counted for the game's
			// statistics.
			RegularGameplayManager.Singleton.CurrentPlayer.UseBoost(boost.boostID);
			RegularGameplayManager.Singleton.NumberOfBoostUsed++;
		}
	}

	public void ActivatePowerUp(POWERUPS_TYPE pType)
	{
		switch (pType)
		{
		case POWERUPS_TYPE.BALLOON_POP:
			_balloonPopBoostPowerActive = true;
			visualBear.StartBalloonPopAnimation();
			PlayPowerUpAnimation(BearTube.BEAR_ANIMATION.BALLOON_POP);
			break;
		case POWERUPS_TYPE.SNOW_BALL_TRHOW:
			visualBear.StartSnowBallThrowAnimation();
			PlayPowerUpAnimation(BearTube.BEAR_ANIMATION.SNOW_BALL_THROW);
			break;
		case POWERUPS_TYPE.SPEED_POWERUP:
			_speedPowerUpActive = true;
			_powerUpSpecialCamera = true;
			visualBear.StartJetBoostAnimation();
			followBallCamera.SetNormalFieldOfView(_maxFieldOfView);
			break;
		}
	}

	public void DeactivatePowerUp()
	{
		_speedPowerUpActive = false;
		_powerUpSpecialCamera = false;
		visualBear.StopJetBoostAnimation();
	}

	private void PlayPowerUpAnimation(BearTube.BEAR_ANIMATION pAnimation)
	{
		_currentAnimation = pAnimation;
		visualBear.ChangeAnimation(pAnimation);
		// Holds the power-up animation for one second, during which UpdateAnimation changes
		// nothing.
		_powerUpAnimationEnd = Time.time + POWER_UP_ANIMATION_TIME;
	}

	// One crate per round that was dealt a crate.
	protected void GenerateRandomCrater()
	{
		// A crate is made only on rounds marked with a boost.
		if (RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.IsRoundWithBoost())
		{
			cratesController.CreateRandomCrater();
		}
	}
	#endregion

	#region PINS_AND_EVENTS
	protected bool ArePinInFront()
	{
		return GetPinInFront() > 0;
	}

	// Standing pins within the cone ahead of the bear.
	protected int GetPinInFront()
	{
		int count = 0;
		// Each call scans every tagged pin, measuring the angle on the flattened direction, so
		// height differences are ignored.
		foreach (GameObject pinObject in GameObject.FindGameObjectsWithTag(Definitions.PIN_TAG))
		{
			Pin pin = pinObject.GetComponent<Pin>();
			Vector3 direction = pinObject.transform.position - transform.position;
			direction.y = 0f;
			if (pin && !pin.IsDown && Vector3.Angle(transform.forward, direction) < PIN_IN_FRONT_ANGLE)
			{
				count++;
			}
		}
		return count;
	}

	public void AddEvent(GameEvent pEvent)
	{
		// Duplicates are kept, so repeated events stay in the list.
		_gameEvents.Add(pEvent);
	}

	public bool HasDoneEvent(GameEvent pEvent)
	{
		return _gameEvents.Contains(pEvent);
	}

	public void ClearEvents()
	{
		_gameEvents.Clear();
	}
	#endregion
}
