/*
 * Drives one arcade turn of a slingshot character. Update handles drag-and-launch input until a
 * shot fires, and FixedUpdate then moves, steers and slows the character. When its speed reaches
 * zero, FixedUpdate counts the shot and starts a wait timer. CheckIfRestoreNeeded then either
 * raises OnShootsFinished once the HUD shot limit is reached, or calls Restore. Restore zeroes
 * motion and resets transforms, rebuilds the camera rig, visual and slingshot from prefabs, then
 * rewires every cached reference before raising OnRestore. Crate triggers set a flag that Restore
 * reads to choose between ending the turn and changing the boost.
 */
using System;
using UnityEngine;

public class ArcadeCharacter : Character
{
public Transform rotatingPlatform;
/// <summary>
/// Latches so OnShootsFinished fires only once, because the restore check keeps passing on every
/// physics step after the last shot.
/// </summary>
private bool _finishedShooting = false;

public event Action OnShootsFinished;
public event Action BeforeShooting;
public event Action OnRestore;

/// <summary>
/// Chosen by the pointer's viewport x: at most 0.4 is LEFT, at least 0.6 is RIGHT, anything between
/// is CENTER.
/// </summary>
public enum ArcadeScreenArea
{
	CENTER,
	LEFT,
	RIGHT
};
protected override void Shoot (float pAcceleration)
{
	// The launch velocity is the forward direction times acceleration times 1.8, flattened to
	// horizontal. For example, forward (0,0.5,1) with acceleration 10 gives (0,9,18), then
	// (0,0,18). FixedUpdate reapplies this stored value after a crash.
	_moveSpeed = this.dynamicComponents.forward * pAcceleration * 1.8f;
	_moveSpeed.y = 0f;
	_motor.movement.velocity = _moveSpeed;

	if (_controls != null) _controls.DisableBoostButton ();
	else Debug.LogWarning ("Controls in the scene are null");
	// Setting _shoot stops Update from running the aiming input and lets FixedUpdate start moving
	// the character.
	_shoot = true;
}

public override void CheckIfRestoreNeeded()
{
	// Waits _restoreWaitTime seconds after the stop time recorded in FixedUpdate. With a limit of
	// 3, the third stopped shot makes 3 <= 3 true, so the finish event fires instead of a restore.
	if (_readyToRestore && _startTime + _restoreWaitTime < Time.time)
	{
		if (HudControlsScreen.numberShoots <= _shootsTaken)
		{
			if (!_finishedShooting)
			{
				_finishedShooting = true;

				if (this.OnShootsFinished != null)
				{
					this.OnShootsFinished();
				}
			}
		}
		else
		{
			Restore ();
		}
	}
}

public ArcadeScreenArea getCurrentScreenArea(){
	float leftBoundary = 0.4f;
	float rightBoundary = 0.6f;
	ArcadeScreenArea area = ArcadeScreenArea.CENTER;

	// Viewport coordinates run from 0 to 1 across the camera, so the bounds work at any
	// resolution. A mouse x of 300 on a 1000-pixel-wide view gives 0.3, which is LEFT.
	Vector3 screenPosition = mainCamera.ScreenToViewportPoint(Input.mousePosition);
	if (screenPosition.x <= leftBoundary) {
		area = ArcadeScreenArea.LEFT;
		Debug.Log ("Left of the screen");
	} else if (screenPosition.x >= rightBoundary) {
		area = ArcadeScreenArea.RIGHT;
		Debug.Log ("Right of the screen");
	}
	return area;
}

public void Update()
{

	if (Input.GetMouseButton(0)){
		//GENERATE SCREEN AREAS
		float leftBoundary = 0.2f;
		float rightBoundary = 0.8f;

		Vector3 screenPosition = mainCamera.ScreenToViewportPoint(Input.mousePosition);
		if (screenPosition.x <= leftBoundary) {
			Debug.Log ("Left of the screen");
		} else if (screenPosition.x >= rightBoundary) {
			Debug.Log ("Right of the screen");
		}
	}

	// Aiming input is processed only before launch and only once _readyToPlay is set.
	if (!_shoot && _readyToPlay)
		this.ApplyShootMechanic();
}

private void ChangeParentPosition(Vector3 newPosition)
{
	// Only x and z follow the new position; the parent keeps its own height.
	newPosition.y = parentTransform.position.y;
	parentTransform.position = newPosition;
}

public override void FixedUpdate ()
{
	
	if (_shoot)
	{
		//AS long as the shoot is performed the character can move
		if (!_isOnPath && followBallCamera.IsDonePreparing () && !levelDone) {
			
			ApplyImpulse ();
			if (_crash) 
			{
				_crash = false;
				// After a crash, the velocity is set back to the launch speed stored by Shoot.
				_motor.movement.velocity = _moveSpeed;
			}

			CalculateAcceleration ();
			
			if(!_rotate && _doneRotating)
			{
				SteeringMechanic();
			}
			
			CalculateFriction ();
		}
	}
	
	if (!_powerUpSpecialCamera) {
		// Field of view follows speed, clamped to the min and max. With bounds 40..60, speed 50
		// gives 50 and speed 5 gives 40.
		followBallCamera.SetNormalFieldOfView(Mathf.Max(Mathf.Min(_motor.movement.velocity.magnitude,_maxFieldOfView),_minFieldOfView));
	}
	
	// Exactly zero speed ends the shot. Setting levelDone both stops further movement and keeps
	// this shot from being counted twice.
	if (_motor.movement.velocity.magnitude == 0f && 
	    _controls && _shoot && !_isOnPath && !levelDone)
	{
		levelDone = true;
		_shootsTaken++;
		_readyToRestore = true;
		_startTime = Time.time;
		
		visualBear.StopTraceAnimation();
	}
	
	// Runs after the stop check, so the wait can begin in the same step the shot ends.
	CheckIfRestoreNeeded();
	UpdateAnimation();
}

private int _dragState = 0;
private Vector3 _previousMousePosition;
private void ShootMechanicHelper()
{
	if(_dragState == 4) _dragState = 0;
	
	//Did press left mouse
	if(Input.GetMouseButtonDown(0))
	{
		if(_dragState == 0)
		{
			_dragState = 1;
			Debug.Log("mouse button down");
		}
	}
	
	//Is dragging
	if(Input.GetMouseButton(0))
	{
		if(_dragState == 1 || _dragState == 2 || _dragState == 3)
		{
			if(_previousMousePosition == Input.mousePosition)
			{
				_dragState = 2;
			}
			else
			{
				_dragState = 3;
			}
			
			Debug.Log("mouse button");
		}
	}
	
	//Release dragging
	if(Input.GetMouseButtonUp(0))
	{
		_dragState = 4;
		Debug.Log("mouse button up");
	}
	
	_previousMousePosition = Input.mousePosition;
}

protected override void ApplyShootMechanic()
{
	// The release handler below only sets _shooted, so the launch happens on the next Update, one
	// frame after PrepareFollow. The parent moves to the ball joint before Shoot takes over.
	if (_shooted && !_shoot)
	{
		ChangeParentPosition(ballJoint.position);

		if (_controls) {
			_controls.ActivateControls ();
		}
		
		CreateSlingShootAnimation (_acceleration);
		
		followBallCamera.StartFollow(_acceleration);
		_shooted = false;
		Shoot (_acceleration);
	}

	if (Input.GetMouseButton(0))
	{
		Ray ray = mainCamera.ScreenPointToRay (Input.mousePosition);
		
		Debug.DrawRay(ray.origin, ray.direction * 100, Color.yellow);
		RaycastHit hit;
		// The mask selects only ACTIVATE_DRAG_LAYER. Pressing on pivotDragArea arms pivot mode,
		// which is the first step toward dragging the ball.
		if (Physics.Raycast (ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer (Definitions.ACTIVATE_DRAG_LAYER)) && hit.transform == pivotDragArea) {
			_dragPivot = true;
			Debug.Log ("Dragging mechanic started");
		}
	}
	
	if (Input.GetMouseButtonUp(0))
	{
		// On release after a ball drag, acceleration is the pull distance times
		// _slingShootForceMultiplier. For example, 2 units with a multiplier of 5 gives 10. A
		// release without a ball drag only cancels pivot mode.
		_currentState = CHARACTER_STATE.IDLE;

		if(_dragBall)
		{
			_dragBall = false;
			_dragPivot = false;
			_acceleration = (_initialPosition - this.transform.position).magnitude * _slingShootForceMultiplier;
			
			if (this.BeforeShooting != null) this.BeforeShooting ();
			followBallCamera.PrepareFollow();
			_shooted = true;
			
			visualBear.StartTraceAnimation();
		} 
		else
		{
			_dragPivot = false;
		}
	}
	
	// While pivot mode is armed, moving the pointer onto activeDragArea switches to dragging the
	// ball.
	if(_dragPivot)
	{
		Ray ray = mainCamera.ScreenPointToRay (Input.mousePosition);
		
		Debug.DrawRay(ray.origin, ray.direction * 100, Color.yellow);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer (Definitions.DRAG_LAYER))) {
			
			if (hit.transform == pivotDragArea) 
			{
				
			} 
			else if (hit.transform == activeDragArea) 
			{
				Debug.Log ("Slingshot will be dragged");
				_dragBall = true;
				_dragPivot = false;
			}
		}
	}
	
	// Each frame the ball follows the ray hit on DRAG_LAYER, and the area that was hit decides
	// which axes follow.
	if(_dragBall)
	{
		Ray ray = mainCamera.ScreenPointToRay (Input.mousePosition);
		
		Debug.DrawRay(ray.origin, ray.direction * 100, Color.yellow);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer (Definitions.DRAG_LAYER))) 
		{
			if (hit.transform == activeDragArea) 
			{
				Debug.Log ("Dragging the slingshot");
				// The pointer is compared with last frame's position to choose between the
				// DRAGGING and IDLE states.
				if(_fingerLastPosition != Input.mousePosition)
				{
					//Character is dragging
					this._currentState = CHARACTER_STATE.DRAGGING;
					
				}
				else
				{
					//Character is idle
					this._currentState = CHARACTER_STATE.IDLE;
				}

				

				// While the pointer sits in the outer screen areas, the platform spins about the
				// world up axis at a rate scaled by frame time: positive on the left, negative on
				// the right.
				if(rotatingPlatform != null){
					ArcadeScreenArea direction = getCurrentScreenArea();
					switch (direction) {
					case ArcadeScreenArea.LEFT:
						rotatingPlatform.RotateAround (Vector3.up, 1f * Time.deltaTime);
						break;
					case ArcadeScreenArea.RIGHT:
						rotatingPlatform.RotateAround (Vector3.up, -1f * Time.deltaTime);
						break;
					default:
						break;
					}
				}
				
				_fingerLastPosition = Input.mousePosition;
				
				// The ball joint and parent follow the hit's x and z but keep their height. The
				// platform reference x is mirrored and scaled, so hit x 0.5 with factor 2 gives
				// -1.
				ballJoint.position = new Vector3(hit.point.x, ballJoint.position.y,hit.point.z );
				parentTransform.position = new Vector3(hit.point.x, parentTransform.position.y, hit.point.z );
				
				platformReference.position = new Vector3(-hit.point.x * _slingShootAngleOfView, platformReference.position.y, platformReference.position.z);
				
			}
			else if (hit.transform == inactiveBottonDragArea) 
			{
				// In the bottom area only x follows; z stays pinned to the parent.
				ballJoint.position = new Vector3(hit.point.x, ballJoint.position.y,parentTransform.position.z );
			} 
			else if (hit.transform == inactiveRightDragArea || hit.transform == inactiveLeftDragArea) 
			{
				// In the side areas only z follows; x stays pinned to the parent.
				ballJoint.position = new Vector3(parentTransform.position.x, ballJoint.position.y,hit.point.z );
			} 
			else if (hit.transform == pivotDragArea) 
			{
				Debug.Log("Pivot drag area");
				//If the player exists the ball while holing it turn the slingshoot around his away from direction of the camera
				transform.LookAt(transform.position + Vector3.forward);
				_dragBall = false;
				_dragPivot = true;
				parentTransform.GetComponent<ResetScript>().Reset(false, false, true);
				ballJoint.gameObject.GetComponent<ResetScript>().Reset(false, false, true);

			}
			else
			{
				// Leaving every area cancels the drag entirely. ResetScript is null-checked here
				// only.
				Debug.Log ("Outside all areas");
				_dragBall = false;
				_dragPivot = false;
				if(parentTransform.GetComponent<ResetScript>() != null){
					parentTransform.GetComponent<ResetScript>().Reset(false, false, true);
				}
				if(ballJoint.gameObject.GetComponent<ResetScript>() != null){
					ballJoint.gameObject.GetComponent<ResetScript>().Reset(false, false, true);
				}
			}
		}
	}
}

public override void Restore()
{
	// Clearing _shoot and levelDone lets Update resume aim handling and FixedUpdate detect the
	// next stop.
	_motor.movement.velocity = Vector3.zero;
	
	GenerateRandomCrater();
	
	levelDone = false;
	_shoot = false;
	
	_readyToRestore = false;
	
	_currentState = CHARACTER_STATE.IDLE;
	
	// Controls are turned off for aiming. A collected crate sends the turn to the manager;
	// otherwise the boost changes.
	if (_controls) {
		_controls.DeactivateControls();
		if(_didCollectCrater){
			this._didCollectCrater = false;
			RegularGameplayManager.Singleton.PlayerTurnDidEnd(true, this);
		} else {
			_controls.ChangeBoost ();
		}
	}
	

	if(rotatingPlatform){
		rotatingPlatform.rotation = Quaternion.Euler(Vector3.zero);
	}
	transform.rotation = Quaternion.Euler(Vector3.zero);
	dynamicComponents.GetComponent<ResetScript>().ResetObject();
	parentTransform.GetComponent<ResetScript>().ResetObject();
	this.gameObject.GetComponent<ResetScript>().ResetObject();
	bearTrasnform.GetComponent<ResetScript>().ResetObject();
	if (platformReference && platformReference.GetComponent<ResetScript>()) {
		platformReference.GetComponent<ResetScript>().ResetObject();
	}
	
	
	
	

	// Parents, the slingshot position and the object names are captured before destruction, so the
	// replacements take the same names, parents and place.
	Transform visualBearParent = visualBear.gameObject.transform.parent;
	Transform cameraParentParent = cameraParent.gameObject.transform.parent;
	Vector3 slingShootPosition = slingShootInstance.transform.position;
	
	string cameraParentName = cameraParent.gameObject.name;
	string visualBearName = visualBear.gameObject.name;
	string slingShootInstanceName = slingShootInstance.gameObject.name;
	
	// Old instances are destroyed and fresh copies are instantiated from prefabs. Unity defers
	// Destroy until the end of the frame.
	Destroy(cameraParent.gameObject);
	Destroy(visualBear.gameObject);
	Destroy(slingShootInstance.gameObject);
	
	if(GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA) != null)
		Destroy(GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA));
	
	//re-Instantiate the objects again
	cameraParent = ((GameObject)GameObject.Instantiate(cameraPrefab.gameObject)).GetComponent<CameraParent>();
	visualBear = ((GameObject)GameObject.Instantiate(polarBearPrefab.gameObject)).GetComponent<BearTube>();
	slingShootInstance = ((GameObject)GameObject.Instantiate(slingShootPrefab.gameObject)).GetComponent<SlingShoot>();
	
	cameraParent.gameObject.name = cameraParentName;
	visualBear.gameObject.name = visualBearName;
	slingShootInstance.gameObject.name = slingShootInstanceName;
	
	
	// The slingshot is parented under dynamicComponents before its saved world position is
	// applied.
	slingShootInstance.transform.parent = dynamicComponents;
	
	//re-Parent the objects again
	visualBear.transform.parent = visualBearParent;
	cameraParent.gameObject.transform.parent = cameraParentParent;
	
	//re-position them back to the initial place
	slingShootInstance.transform.position = slingShootPosition;
	
	//assign the new references
	cameraParent.pullDragArea = activeDragArea;
	// Every cached reference pointed into the destroyed objects, so each one is read again from
	// the new instances.
	followBallCamera = cameraParent.followBallCamera;
	followBallCamera.limitZTransform = limiZReference;
	mainCamera = followBallCamera.camera;
	ballJoint = slingShootInstance.ballJoint;
	sprintJoint = slingShootInstance.springJoint;
	
	// activeDragArea becomes the drag transformation only when the current in-game mode is ARCADE.
	if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE)
		this.dragTransformation = this.activeDragArea;
	
	
	followBallCamera.target = this.transform;
	followBallCamera.targetCameraTransform = lookPoint;
	followBallCamera.newParent = this.transform;
	
	Debug.Log("Restored");
	// OnRestore is raised after rewiring, so subscribers see the new references, but before the
	// camera is reinitialized.
	if(this.OnRestore != null)
	{
		this.OnRestore();
	}

	followBallCamera.Initialize ();
	followBallCamera.UpdateStartCameraPosition ();
}
public override void OnTriggerEnter(Collider pCol)
{
	// A crate trigger increments the manager's count, plays the collect animation, sets the flag
	// read by Restore, and notifies a Collectable component if one is present.
	if (pCol.gameObject.tag == Definitions.CRATER_TAG) 
	{
		RegularGameplayManager.Singleton.CratePickedUp ++;
		visualBear.PlayCollectAnimation();
		_didCollectCrater = true;
		ReportNewCrateCollected();
		
		//send a message to the collectable component if we have it
		if(pCol.gameObject.GetComponent<Collectable>())
		{
			pCol.gameObject.GetComponent<Collectable>().OnCollisionWithCharacter();
		}
	}
}
private void ReportNewCrateCollected()
{
	Debug.Log("Collected crates (all time): ");
}
}
