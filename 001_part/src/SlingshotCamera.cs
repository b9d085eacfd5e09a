using UnityEngine;

/// <summary>
/// This is a simple camera rotator
/// This object should have follow the Camera Rig of for the "PropplerView".
/// Both of them are two different objects, with a prefab rig for each camera.
/// the script has to move own the cameras during the gameplay
/// and is easy because it has to replicate the same movements and rotation
/// of the bear.
/// This camera belongs to the main constrained view.
/// For now, it's just following the bear, like in the original ios game, when
/// the bear is positioned initially in the starting position.
/// After that the camera has always a predefined angle between the ground and the camera.
/// Make sure you assign a prefab for this camera.
/// </summary>
public class SlingshotCamera : MonoBehaviour 
{
	//==========================================================================
	// VARIABLES
	//==========================================================================
	private FollowBall _cameraTarget;		//readonly cameraRig/camera should attach to a specific type of target
	private Camera _objectCamera;			//The camera of the prefab
	private RegularCharacter _bear;
	
	//==========================================================================
	// PROPERTIES
	//==========================================================================
	public FollowBall CameraTarget
	{
		get
		{
			return _cameraTarget;
		}
		set
		{
			_cameraTarget = value;
		}
	}
	
	public Camera ObjectCamera
	{
		get
		{
			return _objectCamera;
		}
		set
		{
			_objectCamera = value;
		}
	}
	
	//==========================================================================
	// METHODS
	//==========================================================================
	
	//==========================================================================
	private void Start ()
	{
		//This camera has a camera and this is reference
		_objectCamera = this.gameObject.GetComponent<Camera>();
		//Resets his position and rotation to follow the bear to the idle position.
		Reset();
	}
	
	//==========================================================================
	// This is called on every step
	private void Update ()
	{
		//Check if the main camera has the values to move properly
		if(_cameraTarget && _cameraTarget.gameObject!= null && _objectCamera && _objectCamera.gameObject != null)
		{
			//First calculate the position of the camera
			//And position the camera in the rigth position
			//Here we have to change only the Y and Z axis is because the camera
			//has a constant X axis position always behind the bear.
			_objectCamera.transform.position = new Vector3(	_objectCamera.transform.position.x, 
															_cameraTarget.transform.position.y, 
															_cameraTarget.transform.position.z);
			
			_objectCamera.transform.rotation = _cameraTarget.transform.rotation;
			//every step sets the field of View
			if(_cameraTarget.IngameCamera!=null)
			{
				_objectCamera.fieldOfView = _cameraTarget.IngameCamera.fieldOfView;
			}				
		}	
	}
	
	//==========================================================================
	/// <summary>
	/// Reset this instance.
	/// Resets the position and rotation of this camera to the position of the bear
	/// </summary>
	public void Reset()
	{
		if(_cameraTarget && _objectCamera)
		{
			_objectCamera.transform.position = _cameraTarget.transform.position;
			_objectCamera.transform.rotation = _cameraTarget.transform.rotation;
			//this camera also reads the field of view of the other main camera
			_objectCamera.fieldOfView = _cameraTarget.IngameCamera.fieldOfView;
		}
	}
}
