/*
 * Drives the in-game camera through a throw. It sets an aiming view behind the player character,
 * tweens to a farther chase spot with iTween, then tracks the target in FixedUpdate while easing
 * its yaw toward a steering offset. After crossing a z limit it pulls up to frame the pins.
 * Initialize finds the Character and an optional PinManager, and loads camera overrides from
 * PlayerPrefs, so it must run before the other methods. StartFollow sets _start, reaching
 * limitZTransform swaps it for _zoomOut, and StopFollow, Reset and GotoBearReturnCave clear both
 * flags.
 */
using UnityEngine;
using System.Collections;

public class FollowBall : MonoBehaviour {

    #region PUBLIC_PARAMETERS

    public Transform target;
    public Transform parentTransform;
    public Transform limitZTransform;
    public Transform targetCameraTransform;
    
    public Transform newParent;
    public SnowBallBullet snowBall;
    public ReturnBear bearReturn;

    #endregion

    #region PRIVATE_PARAMETERS

    private bool _start;
    private bool _zoomOut;
    private Vector3 _oldTargetPosition;
    /// <summary>
    /// Distances and look distances are multiples of the character's unit forward vector, so they
    /// are world units; heights are world units and fields of view are degrees. The "before shoot"
    /// values frame the aiming view, the "after shoot" values frame the chase view, and
    /// UpdateSettings may replace any of them.
    /// </summary>
    private float _afterShootCameraDistance = 20.0f;
    private float _afterShootCameraHeight = 2.0f;
    private float _afterShootFieldOfView = 48.0f;
    private float _afterShootCameraLookDistance = 30.0f;
    private float _beforeShootCameraDistance = 8.0f;
    private float _beforeShootCameraHeight = 2.5f;
    private float _beforeShootFieldOfView = 48.0f;
    private float _beforeShootCameraLookDistance = 30.0f;
    private float _zoomSpeed = 0.5f;
    private Camera _camera;
    private float _currentOffset;
    private float _offset;
    private bool _donePreparing;
    private bool _snowBallShoot;
    private GameObject _shootObject;
    private Character _mainCharacter;
    private float _zoomOutSpeed = 2f;
    private float _zoomOutFieldOfView = 47f;
    /// <summary>
    /// _zoomOutY is an absolute world height, not an offset. _zoomOutRotation is a pitch in
    /// degrees, used only when no pin centre point is available.
    /// </summary>
    private float _zoomOutY = 7f;
    private float _zoomOutRotation = 15.46f;
    /// <summary>
    /// SteerRight and SteerLeft multiply this cap by the intensity, so an intensity of 0.5 gives a
    /// yaw offset of ±10 degrees.
    /// </summary>
    private float _maxCameraRotation = 20.0f;
    private float _followSpeed = 3.0f;
    private bool _followPath;
    private bool _followReturnBear;
        private PinManager _pinsManager;  

    #endregion

    #region PROPERTIES

    public Camera IngameCamera
    {
        get
        {
            return _camera;
        }

        set
        {
            _camera = value;
        }
    }


    #endregion

    #region UNITY_CALLBACKS

    private void Start ()
    {
        Initialize();
    }


    /// <summary>
    /// Precondition: an object tagged Player with a Character component must exist, or this throws.
    /// The PinManager is optional and only enables the centred zoom-out. Start calls this, and it
    /// can be called again to rebind.
    /// </summary>
    public void Initialize()
    {
        if (GameObject.FindGameObjectWithTag(Definitions.PIN_MANAGER_TAG))
        {
            _pinsManager = GameObject.FindGameObjectWithTag(Definitions.PIN_MANAGER_TAG).GetComponent<PinManager>();
        }
        _mainCharacter = GameObject.FindGameObjectWithTag ( Definitions.PLAYER_TAG ).GetComponent<Character> ();
        _camera = gameObject.GetComponent<Camera>();

        UpdateSettings();
    }

    private void FixedUpdate()
    {
        // Reaching limitZTransform's z hands over from tracking to zoom-out. Without
        // limitZTransform assigned, tracking continues until StopFollow or Reset.
        if (limitZTransform != null && _start)
        {
            if (transform.position.z >= limitZTransform.position.z)
            {
                _start = false;
                _zoomOut = true;
            }
        }
            
            if ( _start )
            {
                if ( !_followPath )
                {
                    // Copies x and z from targetCameraTransform but only adds the target's change
                    // in y since the last step, so the camera keeps its own height above the
                    // target. StartFollow seeds _oldTargetPosition so that the first delta is
                    // zero.
                    Vector3 temp = target.position-_oldTargetPosition;
                    transform.position = new Vector3 ( targetCameraTransform.position.x, transform.position.y+temp.y, targetCameraTransform.position.z );
                    _oldTargetPosition = target.position;
                    if ( _snowBallShoot )
                    {
                        // Turns by looking at a point 5 units ahead that moves a deltaTime
                        // fraction toward the shoot object. Once forward matches the direction
                        // within EqualVector's tolerance, one bullet spawns at the character's gun
                        // and the flag clears, so each Shoot call yields one bullet.
                        Vector3 direction = ( _shootObject.transform.position - transform.position ).normalized;
                        if ( !EqualVector ( transform.forward, direction, 0.1f ) )
                        {
                            transform.LookAt ( Vector3.Lerp ( transform.position + transform.forward * 5f, _shootObject.transform.position, Time.deltaTime ) );
                        }
                        else
                        {
                            SnowBallBullet bullet = (SnowBallBullet)Instantiate ( snowBall );
                            bullet.transform.position = _mainCharacter.gunPosition.position;
                            _snowBallShoot = false;
                        }
                    }
                    else
                    {
                        Vector3 current = transform.rotation.eulerAngles;
                
                        // Inside FixedUpdate, Time.deltaTime is the fixed step. With a 0.02 s
                        // step, _currentOffset closes 2% of its gap per step and the rotation
                        // closes 6% (0.02 × _followSpeed 3), so steering eases in rather than
                        // snapping.
                        _currentOffset = Mathf.Lerp ( _currentOffset, _offset, Time.deltaTime );
                
                        current.y = target.rotation.eulerAngles.y + _currentOffset;
                        transform.rotation = Quaternion.Lerp ( transform.rotation,  Quaternion.Euler(current), Time.deltaTime * _followSpeed );
                    }
                }
                else
                {
                    // While a path is being followed, the camera transform is not moved here; only
                    // _oldTargetPosition is rewritten.
                    Vector3 temp = target.position-_oldTargetPosition;
                    _oldTargetPosition = new Vector3 ( targetCameraTransform.position.x, transform.position.y+temp.y, targetCameraTransform.position.z );
                }

                // With _zoomSpeed 0.5 and a 0.02 s step, the field of view moves 1% of the way to
                // _afterShootFieldOfView each step.
                _camera.fieldOfView = Mathf.Lerp ( _camera.fieldOfView, _afterShootFieldOfView, _zoomSpeed * Time.deltaTime );
            }

            if ( _zoomOut )
            {
                // The centred zoom-out needs both the PinManager found in Initialize and an
                // assigned centerPoint. Otherwise only pitch, height and field of view are eased.
                if ( _pinsManager && _pinsManager.centerPoint )
                {
                    // Move Up first
                    Vector3 pos = transform.position;
                    pos.y = Mathf.Lerp(pos.y, _zoomOutY, _zoomOutSpeed * Time.deltaTime);
                    transform.position = pos;

                    // Then focus the reset game camera towards the whole pin setup
                    Quaternion finalRotation = Quaternion.LookRotation(_pinsManager.centerPoint.position - transform.position, Vector3.up);

                    transform.rotation = Quaternion.Slerp(transform.rotation, finalRotation, Time.deltaTime * _zoomOutSpeed);

                    _camera.fieldOfView = Mathf.Lerp(_camera.fieldOfView, _zoomOutFieldOfView, _zoomOutSpeed * Time.deltaTime);
                }
                else    // Previous default behaviour, keep it as a failsafe
                {
                    Vector3 position = transform.position;
                    Vector3 currentRotation = transform.rotation.eulerAngles;
                    // Example: at _zoomOutSpeed 2 and a 0.02 s step, a pitch of 5 closes 4% of its
                    // gap toward 15.46 each step.
                    currentRotation.x = Mathf.Lerp(currentRotation.x, _zoomOutRotation, _zoomOutSpeed * Time.deltaTime);
                    position.y = Mathf.Lerp(position.y, _zoomOutY, _zoomOutSpeed * Time.deltaTime);
                    transform.position = position;
                    transform.rotation = Quaternion.Euler(currentRotation);
                    _camera.fieldOfView = Mathf.Lerp(_camera.fieldOfView, _zoomOutFieldOfView, _zoomOutSpeed * Time.deltaTime);
                }
            }
    }
    #endregion

    #region PUBLIC_FUNCTIONS

    /// <summary>
    /// Only arms the shot. FixedUpdate does the aiming and spawning, and only while _start is true
    /// and no path is being followed.
    /// </summary>
    public void Shoot ( GameObject pObject, SnowGunPowerUp pPower )
    {
        _snowBallShoot = true;
        _shootObject = pObject;
    }

    public void StartFollowPath()
    {
        _followPath = true;
    }

    /// <summary>
    /// Returns without starting if target is unassigned. Otherwise seeds _oldTargetPosition before
    /// enabling tracking so the first y delta is zero.
    /// </summary>
    public void StartFollow ( float pSpeed )
    {
        if ( target == null )
        {
            return;
        }

        _oldTargetPosition = target.position;

        _start = true;
    }


    public void StopFollow ()
    {
        _start = false;
        _zoomOut = false;
        _followReturnBear = false;
    }



    public void ChangeCameraFielOfView ( float p )
    {
        camera.fieldOfView = p;
    }

    /// <summary>
    /// Example with defaults: a character at the origin facing +z puts the camera at (0, 2.5, -8),
    /// looking at (0, 0, 30). CameraSlingShotPosition and CameraSlingShotLookPoint return these
    /// same two points without moving the camera, so all three must change together.
    /// </summary>
    public void UpdateStartCameraPosition ()
    {
        _camera.fieldOfView = _beforeShootFieldOfView;

        Vector3 p = _mainCharacter.transform.position + ( -(_mainCharacter.transform.forward * _beforeShootCameraDistance ) );
        p.y = _mainCharacter.transform.position.y + _beforeShootCameraHeight;

        transform.position = p;
        transform.LookAt ( _mainCharacter.transform.position + _mainCharacter.transform.forward * _beforeShootCameraLookDistance );
    }

    public Vector3 CameraSlingShotLookPoint()
    {
        return _mainCharacter.transform.position + _mainCharacter.transform.forward * _beforeShootCameraLookDistance;
    }

    public Vector3 CameraSlingShotPosition()
    {
        Vector3 p = _mainCharacter.transform.position + (-(_mainCharacter.transform.forward * _beforeShootCameraDistance));
        p.y = _mainCharacter.transform.position.y + _beforeShootCameraHeight;
        return p;
    }

    /// <summary>
    /// Requires a ResetScript on the same GameObject, or this throws. Unlike StopFollow, it leaves
    /// _followReturnBear unchanged.
    /// </summary>
    public  void Reset ()
    {
        GetComponent<ResetScript>().ResetObject();
        _start = false;
        _zoomOut = false;

    }

    public void SteerRight ( float pIntensity )
    {
        _offset = _maxCameraRotation * pIntensity;
    }

    public void SteerLeft ( float pIntensity )
    {
        _offset = - _maxCameraRotation * pIntensity;
    }

    /// <summary>
    /// The tolerance scales with pVec1's length: the test is squared difference ≤
    /// (|pVec1|·pPrecision)². For a unit forward vector and 0.1, the two vectors may differ by at
    /// most 0.1 units, about 5.7 degrees.
    /// </summary>
    public bool EqualVector ( Vector3 pVec1, Vector3 pVec2, float pPrecision )
    {
        if ( ( pVec1 - pVec2 ).sqrMagnitude <= ( pVec1 * pPrecision ).sqrMagnitude )
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void NoSteer ()
    {
        _offset = 0.0f;
    }

    public void SetNormalFieldOfView ( float fieldOfView )
    {
        _afterShootFieldOfView = fieldOfView;
    }

    /// <summary>
    /// The chase spot is _afterShootCameraDistance behind the character but at the absolute world
    /// height _afterShootCameraHeight. With defaults, a character at z 0 facing +z gives (0, 2,
    /// -20). Completing MoveTo calls PivotAnimationEnded, whose LookTo then calls onRotationEnded,
    /// so IsDonePreparing reports true only after both tweens finish.
    /// </summary>
    public void PrepareFollow ()
    {
        Vector3 newPosition = _mainCharacter.transform.position + ( -(_mainCharacter.transform.forward * _afterShootCameraDistance ) );
        newPosition.y = _afterShootCameraHeight;

        Hashtable cameraPositionArgs = new Hashtable();

        cameraPositionArgs.Add("x", newPosition.x);
        cameraPositionArgs.Add("y", newPosition.y);
        cameraPositionArgs.Add("z", newPosition.z);

        cameraPositionArgs.Add("time", 0.01f);
        cameraPositionArgs.Add("easetype", "linear");
        // iTween invokes completion and update callbacks by method name, so these strings must
        // exactly match PivotAnimationEnded and ChangeCameraFielOfView.
        cameraPositionArgs.Add("oncomplete", "PivotAnimationEnded");
        cameraPositionArgs.Add("oncompletetarget", this.gameObject);
        cameraPositionArgs.Add("oncompleteparams", this);
      
        iTween.MoveTo(this.gameObject, cameraPositionArgs);

        Hashtable cameraFovArgs = new Hashtable();
        cameraFovArgs.Add ("from", this.camera.fieldOfView);
        cameraFovArgs.Add ("to", _afterShootFieldOfView);
        cameraFovArgs.Add("time", 0.01f);
        cameraFovArgs.Add("easetype", "linear");
        cameraFovArgs.Add("onupdate", "ChangeCameraFielOfView");
        cameraFovArgs.Add("oncompletetarget", this.gameObject);

        iTween.ValueTo(this.gameObject, cameraFovArgs);
    }

    public void PivotAnimationEnded()
    {
        Hashtable lookArgs = new Hashtable();

        lookArgs.Add("looktarget", _mainCharacter.transform.position + ( _mainCharacter.transform.forward * _afterShootCameraLookDistance ));
        lookArgs.Add("time", 0.001f);
        lookArgs.Add("easetype", "linear");
        lookArgs.Add("axis", "y");
        lookArgs.Add("oncomplete", "onRotationEnded");
        lookArgs.Add("oncompletetarget", this.gameObject);
        lookArgs.Add("oncompleteparams", this);

        iTween.LookTo(this.gameObject, lookArgs);
    }

    /// <summary>
    /// Aims at the character's position offset by target.forward, rotating only about y over 0.1 s.
    /// Its completion callback, OnLookEnded, does nothing.
    /// </summary>
    public void Look ()
    {
        Hashtable args = new Hashtable ();
        args.Add ( "looktarget", _mainCharacter.transform.position + target.forward );
        args.Add ( "time", 0.1f );
        args.Add ( "easetype", "linear" );
        args.Add ( "axis", "y" );
        args.Add ( "oncomplete", "OnLookEnded" );
        args.Add ( "oncompletetarget", gameObject );
        args.Add ( "oncompleteparams", this );

        iTween.LookTo ( this.gameObject, args );
    }

    /// <summary>
    /// Each override is applied only if its PlayerPrefs key exists; the key is the text of a
    /// DebugPanel.PREF_KEY value, and absent keys keep the current value. New values take effect on
    /// the next positioning call, not on the current camera pose.
    /// </summary>
    public void UpdateSettings()
    {
        if (PlayerPrefs.HasKey(DebugPanel.PREF_KEY.SLINGSHOT_CAMERA_DISTANCE.ToString()))
        {
            _beforeShootCameraDistance = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.SLINGSHOT_CAMERA_DISTANCE.ToString());
        }

        if (PlayerPrefs.HasKey(DebugPanel.PREF_KEY.SLINGSHOT_CAMERA_HEIGHT.ToString()))
        {
            _beforeShootCameraHeight = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.SLINGSHOT_CAMERA_HEIGHT.ToString());
        }

        if (PlayerPrefs.HasKey(DebugPanel.PREF_KEY.SLINGSHOT_CAMERA_FIELD_OF_VIEW.ToString()))
        {
            _beforeShootFieldOfView = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.SLINGSHOT_CAMERA_FIELD_OF_VIEW.ToString());
        }

        if (PlayerPrefs.HasKey(DebugPanel.PREF_KEY.SLINGSHOT_CAMERA_TARGET_LOOK_DISTANCE.ToString()))
        {
                _beforeShootCameraLookDistance = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.SLINGSHOT_CAMERA_TARGET_LOOK_DISTANCE.ToString());
        }

        if (PlayerPrefs.HasKey(DebugPanel.PREF_KEY.REGULAR_CAMERA_DISTANCE.ToString()))
        {
            _afterShootCameraDistance = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.REGULAR_CAMERA_DISTANCE.ToString());
        }

        if (PlayerPrefs.HasKey(DebugPanel.PREF_KEY.REGULAR_CAMERA_HEIGHT.ToString()))
        {
            _afterShootCameraHeight = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.REGULAR_CAMERA_HEIGHT.ToString());
        }

        if (PlayerPrefs.HasKey(DebugPanel.PREF_KEY.REGULAR_CAMERA_FIELD_OF_VIEW.ToString()))
        {
            _afterShootFieldOfView = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.REGULAR_CAMERA_FIELD_OF_VIEW.ToString());
        }

        if (PlayerPrefs.HasKey(DebugPanel.PREF_KEY.REGULAR_CAMERA_TARGET_LOOK_DISTANCE.ToString()))
        {
            _afterShootCameraLookDistance = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.REGULAR_CAMERA_TARGET_LOOK_DISTANCE.ToString());
        }

        if (RegularGameplayManager.Singleton.IsGameStarted)
        {
        }
    }

    public Camera GetCamera()
    {
        return _camera;
    }

    #endregion

    #region CALLBACKS


    public void OnLookEnded()
    {
       
    }

    public void onRotationEnded()
    {
        _donePreparing = true;
    }

    #endregion

    public bool IsDonePreparing()
    {
        return _donePreparing;
    }

    /// <summary>
    /// Stops tracking and zoom-out, stores this component on bearReturn.FollowCamera, and snaps the
    /// camera to cameraMovePoint's position and rotation.
    /// </summary>
    public void GotoBearReturnCave()
    {
        bearReturn.FollowCamera = this;
        _start = false;
        _zoomOut = false;
        _camera.transform.position = bearReturn.cameraMovePoint.position;
        _camera.transform.rotation = bearReturn.cameraMovePoint.rotation;

    }

    public void ActivateBearReturnProcess()
    {
        _camera.enabled = true;
        _followReturnBear = true;
        // Parenting to the bear makes the camera move with it once StartMoving runs. RestoreParent
        // undoes this only when parentTransform is assigned.
        _camera.transform.parent = bearReturn.transform;
        bearReturn.StartMoving();
    }

    public void CameraReturnBearZoomOutFinished()
    {
        _followReturnBear = true;
        _camera.transform.parent = bearReturn.transform;
        _camera.transform.LookAt(bearReturn.cameraLookPoint);
    }

    public void OnGotoToReturnCaveUpdate()
    {
        // Re-aims at cameraLookPoint on every call, so repeated calls keep that point centred
        // while the camera moves.
        _camera.transform.LookAt(bearReturn.cameraLookPoint);
    }

    public void DidReachTheReturnBear()
    {
        transform.parent = bearReturn.transform;
    }

    public void RestoreParent()
    {
        if(parentTransform)
{
            transform.parent = parentTransform;
        }
    }
}
