/*
 * Drives the player's bowling bear through one shot cycle: it aims with a slingshot drag,
 * launches, steers and slides down the lane, then restores for the next turn. Each frame, Update
 * calls ApplyShootMechanic until a shot is fired. That method turns mouse, keyboard or
 * digital-direction input into a clamped drag position, then into a launch acceleration on
 * release. FixedUpdate then drives the moving bear: it keeps the motor at a constant speed,
 * adjusts the camera field of view and detects when the bear stops. Once the pins are ready it
 * scores the turn, then Restore destroys and re-creates the camera, visual bear and slingshot so
 * the next turn starts from fresh instances. Collision and trigger callbacks flip the steering,
 * gutter and constant-force flags that FixedUpdate reads.
 */
using UnityEngine;

public class RegularCharacter : Character
{
    protected const string CAMERA_NAME = "camera_3d";
    protected const string VISUAL_BEAR_NAME = "visual_bear";
    protected const string SLINGSHOOT_NAME = "slinghoot";

    private const int TOTAL_NUMBER_OF_PINS = 10;
    private const string PLAYER2_TXT = "Player2Text";

    /// <summary>
    /// Speed threshold checked in FixedUpdate: once the motor's speed first drops below it, the
    /// constant-speed phase starts.
    /// </summary>
    private const float MIN_VELOCITY = 4f;
    /// <summary>
    /// Multiplies the raycast hit's x so a small sideways drag moves the slingshot further; for
    /// example a hit at x = 2 gives 3.6 before clamping.
    /// </summary>
    private const float SLINGSHOT_DRAG_SCALE_FACTOR = 1.8f;
    /// <summary>
    /// A release whose z distance from _initialPosition is smaller than this cancels the shot
    /// through ResetShoot instead of launching.
    /// </summary>
    private const float MINIMUM_Z_DRAG_DISTANCE_FOR_SHOOT = 2f;
    /// <summary>
    /// The four bounds below clamp the dragged x to [-5, 5] and z to [-9.15, 4.95]; the clamping is
    /// done after the x scaling.
    /// </summary>
    private const float MAXIMUM_X_POSITION_ALLOWED_WHILE_DRAGGING    =  5.0f;
    private const float MINIMUM_X_POSITION_ALLOWED_WHILE_DRAGGING    = -5.0f;
    private const float MAXIMUM_Z_POSITION_ALLOWED_WHILE_DRAGGING    =  4.95f;
    private const float MINIMUM_Z_POSITION_ALLOWED_WHILE_DRAGGING    = -9.15f;
    /// <summary>
    /// Fraction of the remaining gap covered per frame when key or digital input moves the
    /// slingshot; 0.10 means each frame closes 10% of the distance to the target.
    /// </summary>
    private const float LERP_DRAG_MOVEMENT_FACTOR = 0.10f;

    public ScoreboardManager scoreManager;
    public Transform finishLineReference;
    public Camera levelPreviewCamera;
    public Texture2D tempTexture;
    public BELVONIAText playerName;
    public ReturnBear bearReturn;

    public Texture player1Texture, player2Texture;
    public Transform resetArea;
    public SlingshotCamera slingshotCamera;
    public Transform validDragArea;

    public GameObject backPosition;
    public GameObject backRightPosition;
    public GameObject backLeftPosition;
    protected LineRenderer _trajectoryLine;
    private bool _trajectoryEnabled = false;
    private float _initialFieldOfView;
    private Vector3 _initialBallJointPosition;
    /// <summary>
    /// Set once the launched bear slows below MIN_VELOCITY; while true and constant force is on,
    /// FixedUpdate forces speed to 10 each step.
    /// </summary>
    private bool _reachMinVelocity = false;
    /// <summary>
    /// Offset from the in-game camera to the ball joint, captured once in InitCamera and used to
    /// place the camera's z while dragging.
    /// </summary>
    private Vector3 _cameraBearOffset;
    private AchievementChecker _achievementChecker;
    private bool _stretchAudioPlaying = false;
    private bool _isInGutter = false;
    private bool _slideSoundPlaying = false;
    private bool _hasSetCameraOffset = false;

    // Sound
    private BELVONIASoundChannel _stretchAudioChannel;

    public GameObject _backSlignshotPosition;
    public GameObject _leftSlignshotPosition;
    public GameObject _rightSlignshotPosition;
    /// <summary>
    /// Viewport-ray target chosen by ManageKeysControls from the left, right and back slingshot
    /// markers; read only when _usingKeys is true.
    /// </summary>
    private Vector3 _currentPositionKeyPressed;
    /// <summary>
    /// True while drag input comes from keys or the digital input manager rather than the mouse; it
    /// picks the ray source and the lerped movement in ApplyShootMechanic.
    /// </summary>
    private bool _usingKeys = false;

    private DigitalInputManager _inputManager;
    /// <summary>
    /// Direction from the previous frame's ManageKeysControls, compared with the current one in
    /// WasSlingshotReleased to detect a release edge.
    /// </summary>
    private DigitalInputDirection _previousDirection;

    protected float _defaultFriction = 10f;
    /// <summary>
    /// Field-of-view degrees added per unit of drag distance; a hit 4 units from the starting ball
    /// joint widens the view by 4.4.
    /// </summary>
    private float _fieldOfViewSensitivity = 1.1f;
    /// <summary>
    /// Cleared by the end-lane trigger so the bear stops being held at constant speed near the
    /// pins; Restore sets it back.
    /// </summary>
    private bool _applyConstantForce = true;
    /// <summary>
    /// When false, key-driven dragging leaves the slingshot, camera and joints where they are for
    /// that frame.
    /// </summary>
    private bool _canLerp = true;
    public bool isInGutter
    {
        get { return _isInGutter; }
        set { _isInGutter = value; }
    }

    private void Awake()
    {
        // Looks the input manager up by object name once; ManageKeysControls and
        // WasSlingshotReleased read it every frame, so that object must exist when Awake runs.
        _inputManager = GameObject.Find(
            "input_manager_pf").GetComponent<DigitalInputManager>();
    }

    public override void Start()
    {
        // Localization is initialized before the name text is set, so localized lookups done later
        // in this object use the chosen language.
        DetectLanguage();
        slingshotCamera.CameraTarget = followBallCamera;
        // The ball joint position and field of view captured here are the baselines that drag
        // widening and ResetShoot restore to.
        _initialBallJointPosition = ballJoint.position;
        _initialFieldOfView = followBallCamera.GetCamera().fieldOfView;

        _trajectoryLine = gameObject.GetComponent<LineRenderer>( );
        if (_trajectoryLine)
        {
            _trajectoryLine.enabled = false;
        }

        SetMainPlayerName();

        if (playerName)
        {
          playerName.gameObject.SetActiveRecursively(false);
        }

        if (_trajectoryLine == false)
        {
          Debug.LogWarning(
              "No line renderer was attached to the player to paint the tube trayectory");
        }

        base.Start( );

        // Achievements are loaded before the checker is built; the checker later receives this
        // character so it can read shot results.
        AchievementManager.Instance.LoadAllAchievements();
        _achievementChecker = new AchievementChecker();
        _achievementChecker.MainCharacter = this;
    }

    private void SetMainPlayerName()
    {
        if (playerName)
        {
            // Shows the stored player alias as returned by the helper; nothing is written when no
            // name text object is assigned.
            playerName.Text = PlayerAliasHelper.GetTrimmedPlayerAlias();
        }
    }

    private void DetectLanguage()
    {
        // Uses the enum name of the system language; an unsupported language falls back to
        // English.
        string language = Application.systemLanguage.ToString();

        if (PolarBowlerUtils.IsLanguageSupported(language))
        {
            BELVONIALocalizer.InitializeLocalization(language);
        }
        else
        {
            BELVONIALocalizer.InitializeLocalization("English");
        }
    }

    private void ResetShoot()
    {
        // Clearing both _shoot and _shooted means neither the launch step nor the post-launch
        // branch of Update will run until a new drag is completed.
        _fingerLastPosition = Vector3.zero;
        _shoot = false;
        _shooted = false;
        _dragBall = false;
        _dragPivot = false;

        // Puts the parent back through its reset component; the ball joint is reset only if it
        // carries one.
        parentTransform.GetComponent<ResetScript>().Reset(false, false, true);
        
        if (ballJoint.gameObject.GetComponent<ResetScript>())
        {
            ballJoint.gameObject.GetComponent<ResetScript>().ResetObject();
        }

        // The spring joint is snapped onto the ball joint so the slingshot band is no longer
        // stretched after the cancel.
        sprintJoint.position = ballJoint.position;

        followBallCamera.ChangeCameraFielOfView(_initialFieldOfView);
        followBallCamera.UpdateStartCameraPosition();
    }

    private void InitCamera()
    {
        // The camera offset is measured only on the first call during this object's life, while
        // the ball joint and camera are still in their rest positions.
        if (!_hasSetCameraOffset)
        {
            _cameraBearOffset = ballJoint.position - followBallCamera.IngameCamera.transform.position;
            _hasSetCameraOffset = true;
        }

        // A press counts only over a valid button position and while not all UI components are
        // disabled; holding the button starts the mouse drag.
        if (Input.GetMouseButton(0) && _controls.ValidateButtonPosition(Input.mousePosition)
            && !FPLUIComponent.AreAllComponentsDisabled)
        {

            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(ray.origin, ray.direction * 100, Color.yellow);
            Debug.Log("Dragging");

            // The tutorial and trajectory line are updated only on the frame the drag begins, not
            // on every held frame.
            if (_dragBall == false)
            {
                Debug.Log("Dragging1");
                _dragBall = true;

                if (_trajectoryEnabled)
                {
                  _trajectoryLine.enabled = true;
                }

                if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_01)
                {
                    TutorialManager.Singleton.StopGestureAnimation();
                    TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_02;
                    TutorialManager.Singleton.StartGestureAnimation();
                }
            }
        }
    }

    protected override void ApplyShootMechanic()
    {
        // Second half of a two-frame launch: a release sets _shooted, and the next call fires the
        // shot here. After _shoot becomes true, Update stops calling this method.
        if (_shooted && _shoot == false)
        {
            Vector3 newPosition = ballJoint.position;
            // Moves the parent to the ball joint's x and z but keeps its own height, so the launch
            // starts where the slingshot was let go.
            newPosition.y = parentTransform.position.y;
            parentTransform.position = newPosition;

            _shoot = true;

            if (_controls)
            {
                _controls.ActivateControls();
            }

            CreateSlingShootAnimation(_acceleration);
            followBallCamera.StartFollow(_acceleration);
            // Clearing _shooted stops the launch block from running again; pin physics start
            // before the bear is pushed so the pins can react to the hit.
            _shooted = false;

            MyPinManager.StartPinsPhysics();
            Shoot(_acceleration);
        }

        // Runs before the release check so a press in this frame can set _dragBall before release
        // handling reads it.
        InitCamera();

        // Must run before ManageKeysControls, which overwrites _previousDirection; reversing the
        // order would make the release edge undetectable.
        if (WasSlingshotReleased())
        {
            if (_trajectoryLine && _trajectoryEnabled)
            {
              _trajectoryLine.enabled = false;
            }

            _currentState = CHARACTER_STATE.IDLE;
            RaycastHit hit;
            Ray ray;

            ray = slingshotCamera.ObjectCamera.ScreenPointToRay(_fingerLastPosition);
            // The last finger position is consumed here, so a later frame's release cannot reuse
            // it.
            _fingerLastPosition = Vector3.zero;

            // Short pulls cancel the shot whatever the input type. For example, pulling from z = 0
            // to z = -1.5 is under the 2-unit minimum and resets; pulling to z = -6 continues.
            if ((Mathf.Abs(_initialPosition.z - this.transform.position.z) <
                  MINIMUM_Z_DRAG_DISTANCE_FOR_SHOOT))
            {
                ResetShoot();
            }
            else if (!_usingKeys && 
              Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer(Definitions.DRAG_LAYER)))
            {
               // Releasing over the reset area cancels, and _dragBall is then false, so the check
               // below falls into its else branch and only clears flags.
               if (hit.transform == resetArea)
               {
                   ResetShoot();
               }

               if (_dragBall && hit.transform == activeDragArea)
               {
                   Debug.Log(hit.transform.gameObject.name);
                   _dragBall = false;
                   _dragPivot = false;

                   UpdateTutorialPhase();
                   RegularGameplayManager.Singleton.BearShot = true;
                   // The pull distance feeds both the velocity bonus and the launch strength. For
                   // example, a pull of 6 units gives _acceleration = 6 ×
                   // _slingShootForceMultiplier, applied on the next frame's launch step.
                   RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.AddVelocityBonus((_initialPosition
                       - transform.position).magnitude);
                   _acceleration = (_initialPosition - this.transform.position).magnitude * _slingShootForceMultiplier;
                   followBallCamera.PrepareFollow();
                   _shooted = true;
                    visualBear.StartTraceAnimation();
                   Debug.Log("Shoot");
                    BELVONIASoundManager.Instance.PlaySFX(Definitions.SLIDING_RELEASE);
               }
               else
               {
                   // A release anywhere else on the drag layer undoes any drag that was in
                   // progress.
                   if (_dragBall || _dragPivot)
                   {
                     ResetShoot();
                   }

                   _dragBall = false;
                   _dragPivot = false;
               }
            }
            else if (_usingKeys)
            {
                // Key input launches from any release position that passed the minimum-distance
                // check; no raycast against the drag area is needed.
                if (_dragBall)
                {
                    _dragBall = false;
                    _dragPivot = false;

                    UpdateTutorialPhase();
                    RegularGameplayManager.Singleton.BearShot = true;
                    RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.AddVelocityBonus((_initialPosition
                        - transform.position).magnitude);
                    _acceleration = (_initialPosition - this.transform.position).magnitude * _slingShootForceMultiplier;
                    followBallCamera.PrepareFollow();
                    _shooted = true;
                    visualBear.StartTraceAnimation();
                    BELVONIASoundManager.Instance.PlaySFX(Definitions.SLIDING_RELEASE);
                }
                else
                {
                    if (_dragBall || _dragPivot)
                    {
                        ResetShoot();
                    }

                    _dragBall = false;
                    _dragPivot = false;
                }

            }
            else
            {
                // The mouse ray hit nothing on the drag layer, so any active drag is cancelled.
                if (_dragBall || _dragPivot)
                {
                    ResetShoot();
                }

                _dragBall = false;
                _dragPivot = false;
            }
        }

        // Reads keys or digital directions after release handling; this can set _dragBall and
        // _usingKeys for the drag step that follows in the same frame.
        ManageKeysControls();

        if (_dragBall)
        {
          // Key input aims through the viewport at _currentPositionKeyPressed, while mouse input
          // aims through the cursor's screen position.
          Ray ray = _usingKeys ? slingshotCamera.ObjectCamera.ViewportPointToRay(_currentPositionKeyPressed) :
              slingshotCamera.ObjectCamera.ScreenPointToRay(Input.mousePosition);

          Debug.DrawRay(ray.origin, ray.direction * 100, Color.yellow);

          RaycastHit hit;

          if (Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer(Definitions.DRAG_LAYER)))
          {
              float cameraPositionX = hit.point.x;
              // Only the slingshot's x is scaled; the camera follows the raw hit x.
              float positionX = hit.point.x * SLINGSHOT_DRAG_SCALE_FACTOR;

              float positionZ = hit.point.z;

              // Clamping starts once hit.point.x passes 5 / 1.8 ≈ 2.78, the same size the camera x
              // is pinned to. The camera therefore stops where its unclamped path would have been.
              // For example, hit x = 3 gives positionX 5.4, which is clamped to 5 with the camera
              // at 2.777778.
              if (positionX > MAXIMUM_X_POSITION_ALLOWED_WHILE_DRAGGING)
              {
                  positionX = MAXIMUM_X_POSITION_ALLOWED_WHILE_DRAGGING;
                  cameraPositionX = 2.777778F ;
              }
              else if (positionX < MINIMUM_X_POSITION_ALLOWED_WHILE_DRAGGING)
              {
                  positionX = MINIMUM_X_POSITION_ALLOWED_WHILE_DRAGGING;
                  cameraPositionX = -2.777778F;
              }

              if (positionZ > MAXIMUM_Z_POSITION_ALLOWED_WHILE_DRAGGING)
              {
                  positionZ = MAXIMUM_Z_POSITION_ALLOWED_WHILE_DRAGGING;
              }
              else if(positionZ < MINIMUM_Z_POSITION_ALLOWED_WHILE_DRAGGING)
              {
                  positionZ = MINIMUM_Z_POSITION_ALLOWED_WHILE_DRAGGING;
              }

              // Drag movement only happens while the ray is over the active drag area or the reset
              // area; other hits on the layer leave everything in place.
              if (hit.transform == activeDragArea || hit.transform == resetArea)
              {
                  followBallCamera.ChangeCameraFielOfView(_initialFieldOfView + Vector3.Distance(_initialBallJointPosition, hit.point) * _fieldOfViewSensitivity);

                  // Compares with last frame's cursor: movement marks DRAGGING and a still cursor
                  // marks IDLE. FixedUpdate uses this to start or stop the stretch sound.
                  if (_fingerLastPosition != Input.mousePosition)
                  {
                      _currentState = CHARACTER_STATE.DRAGGING;
                  }
                  else
                  {
                      _currentState = CHARACTER_STATE.IDLE;
                  }

                  _fingerLastPosition = Input.mousePosition;

                  if (!_usingKeys)
                  {
                      // The mouse moves everything straight to the clamped point. The spring joint
                      // follows only sideways, so the z gap to the ball joint is the visible
                      // stretch.
                      parentTransform.position = new Vector3(positionX, parentTransform.position.y, positionZ);
                      ballJoint.position = new Vector3(positionX, ballJoint.position.y, positionZ);
                      sprintJoint.transform.position = new Vector3(positionX, sprintJoint.transform.position.y, sprintJoint.transform.position.z);
                      // Camera z is 0.7 of the ball joint's z less the captured offset, so the
                      // camera pulls back less than the slingshot does.
                      followBallCamera.IngameCamera.transform.position = new Vector3(cameraPositionX, followBallCamera.IngameCamera.transform.position.y, (ballJoint.position.z - _cameraBearOffset.z) * 0.7f);
                  }
                  else if (_canLerp)
                  {
                      // Key input eases toward the target: parent, ball joint and camera close 10%
                      // of the gap per frame, the spring joint 50%.
                      parentTransform.position = Vector3.Lerp(parentTransform.position, new Vector3(positionX, parentTransform.position.y, positionZ), LERP_DRAG_MOVEMENT_FACTOR);
                      ballJoint.position = Vector3.Lerp(ballJoint.position, new Vector3(positionX, ballJoint.position.y, positionZ), LERP_DRAG_MOVEMENT_FACTOR);
                      sprintJoint.transform.position = Vector3.Lerp(sprintJoint.transform.position, new Vector3(positionX, sprintJoint.transform.position.y, sprintJoint.transform.position.z), 0.5f);
                      followBallCamera.IngameCamera.transform.position = Vector3.Lerp(followBallCamera.IngameCamera.transform.position, new Vector3(cameraPositionX, followBallCamera.IngameCamera.transform.position.y, (ballJoint.position.z - _cameraBearOffset.z) * 0.7f), LERP_DRAG_MOVEMENT_FACTOR);
                  }

                  if (_trajectoryLine && _trajectoryEnabled)
                  {
                      _trajectoryLine.enabled = true;
                      _trajectoryLine.SetPosition(0, visualBear.transform.position);
                      // The line runs 100 units along the visual bear's forward direction, as a
                      // straight-line aim preview.
                      _trajectoryLine.SetPosition(1, visualBear.transform.position + visualBear.transform.forward * 100);
                  }
              }
          }
        }
    }

    private void ManageKeysControls()
    {
      // While the controls report StopDrag, key mode is turned off and the previous direction is
      // left unchanged for this frame.
      if (_controls.StopDrag)
      {
        _usingKeys = false;
        return;
      }

      // Saved before anything else so WasSlingshotReleased can compare next frame's direction
      // against this one.
      _previousDirection = _inputManager.currentDirection;

      // PC builds read the keyboard; other builds read the digital input manager below.
      if (BuildDefinitions.IsAnyPCBuild())
      {
        // Holding Down or S is what keeps a key drag alive; without it key mode turns off even if
        // a side key is held.
        if (Input.GetKey( KeyCode.DownArrow ) || Input.GetKey( KeyCode.S ))
        {
            _dragBall = true;

            if (_trajectoryEnabled)
            {
              _trajectoryLine.enabled = true;
            }

            if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_01)
            {
                TutorialManager.Singleton.StopGestureAnimation();
                TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_02;
                TutorialManager.Singleton.StartGestureAnimation();
            }

            // LEFT - RIGHT
            if (Input.GetKey( KeyCode.LeftArrow ) || Input.GetKey( KeyCode.A ))
            {
              _currentPositionKeyPressed = _leftSlignshotPosition.transform.position;
              _canLerp = true;
            }
            else if (Input.GetKey( KeyCode.RightArrow )|| Input.GetKey( KeyCode.D ))
            {
              _currentPositionKeyPressed = _rightSlignshotPosition.transform.position;
              _canLerp = true;
            }
            else
            {
              // With no side key held, the target is the back marker. Easing is allowed only while
              // the parent's z is at or above -2, so a straight pull-back stops moving once it
              // passes -2.
              _currentPositionKeyPressed = _backSlignshotPosition.transform.position;

              if (parentTransform.position.z >= -2.0f)
              {
                  _canLerp = true;
              }
              else
              {
                  _canLerp = false;
              }
            }

            _usingKeys = true;
        }
        else
        {
          _usingKeys = false;
        }
      }
      else if (_inputManager.IsPressed(DigitalInputDirection.Down) ||
        (_dragBall && _inputManager.currentDirection != DigitalInputDirection.None))
      {
          _dragBall = true;
          _usingKeys = true;
          _canLerp = true; 

          if (_trajectoryEnabled)
          {
              _trajectoryLine.enabled = true;
          }

          if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_01)
          {
              TutorialManager.Singleton.StopGestureAnimation();
              TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_02;
              TutorialManager.Singleton.StartGestureAnimation();
          }

          // LEFT - RIGHT
          float steerDirectionCount = 0;
          _currentPositionKeyPressed = Vector3.zero;

          if ((_inputManager.currentDirection & DigitalInputDirection.Left) != 0)
          {
              _currentPositionKeyPressed += _leftSlignshotPosition.transform.position;
              ++steerDirectionCount;
          }

          if ((_inputManager.currentDirection & DigitalInputDirection.Right) != 0)
          {
              _currentPositionKeyPressed += _rightSlignshotPosition.transform.position;
              ++steerDirectionCount;
          }

          if ((_inputManager.currentDirection & DigitalInputDirection.Down) != 0)
          {
              _currentPositionKeyPressed += _backSlignshotPosition.transform.position;
              ++steerDirectionCount;
          }

          if ((_inputManager.currentDirection & DigitalInputDirection.Up) != 0)
          {
              _currentPositionKeyPressed += _backSlignshotPosition.transform.position;
              ++steerDirectionCount;
          }

          // Avoids dividing by zero; with no direction bits set the target stays at the zero
          // vector.
          if (steerDirectionCount > 0)
          {
              _currentPositionKeyPressed /= steerDirectionCount;
          }
      }
      else
      {
          _usingKeys = false;
      }
    }

    private void StopDragLerp()
    {
      parentTransform.position = parentTransform.position;
      ballJoint.position = ballJoint.position;
      sprintJoint.transform.position = sprintJoint.transform.position;
      followBallCamera.IngameCamera.transform.position = followBallCamera.IngameCamera.transform.position;
    }

    private void UpdateTutorialPhase()
    {
        // Called at each release: it advances the tutorial one phase or, in the steer phases,
        // pauses after the shot.
        if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP)
        {
            TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_01;
            TutorialManager.Singleton.StopGestureAnimation();
        }
        else if(TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_02)
        {
            // The phase that follows the second left-right step depends on the active PC control
            // type: keys, mouse, or the steering phase for anything else.
            if (PcControlsManager.CurrentType == PcControlsManager.CONTROLS_TYPE.KEY_TYPE)
            {
                TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.PC_KEY_STEP;

            }
            else if (PcControlsManager.CurrentType == PcControlsManager.CONTROLS_TYPE.MOUSE_TYPE)
            {
                TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.PC_MOUSE_STEP;
            }
            else
            {
                TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.STEER_STEP;
            }

            TutorialManager.Singleton.StopGestureAnimation();

        }
        else if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.STEER_STEP ||
            TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.SLOW_STEER_STEP ||
            TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.PC_MOUSE_STEP ||
            TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.PC_KEY_STEP)
        {
            // Every steering phase, including both PC variants, pauses the game after the shot
            // using the bear transform.
            TutorialManager.Singleton.PauseGameAfterShoot(bearTrasnform);
        }
        else if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.CRATE_STEP)
        {
            TutorialManager.Singleton.StopGestureAnimation();
        }
        else if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.BOOST_STEP)
        {
            TutorialManager.Singleton.StopGestureAnimation();
            TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.BUY_CRATE_STEP;
        }
        else if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.BUY_CRATE_STEP)
        {
            TutorialManager.Singleton.StopGestureAnimation();
            TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;

            // Finishing the tutorial is also saved to player prefs, so the finished state can be
            // read outside this object.
            PlayerPrefs.SetInt(Definitions.TUTORIAL_STATE, (int)TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP);
        }
    }

    public void Update()
    {
        // Aiming input is handled only before a shot, and only while ready to play with neither
        // the ad system nor the brand boost blocking drag.
        if (_shoot == false)
        {
            if (_readyToPlay && !AddSystemManager.Singleton.StopDrag && !BrandBoostManager.Singleton.StopDrag)
            {
                ApplyShootMechanic();
            }
        }
        else
        {
          // After the shot, the left-right gesture animation is stopped each frame while the
          // tutorial is still on that step.
          if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_02)
            {
                TutorialManager.Singleton.StopGestureAnimation();

            }
        }
    }

    private void playStretchLoop() {
        // Keeps the returned channel so FixedUpdate can stop this loop when dragging ends.
        _stretchAudioChannel = BELVONIASoundManager.Instance.PlaySFX(
            Definitions.STRETCH_LOOP, BELVONIASoundChannel.Priorities.Normal);
    }

    private void PlaySlideSFX(BELVONIASoundChannel sender)
    {
        // Passes this same method as the third argument to PlaySFX and stores the newest channel
        // in the field FixedUpdate stops.
        _stretchAudioChannel = BELVONIASoundManager.Instance.PlaySFX(
            Definitions.STRETCH_LOOP, BELVONIASoundChannel.Priorities.Normal, PlaySlideSFX);
    }

    public override void FixedUpdate()
    {
        CheckForBoostActivation();

        // The stretch loop starts once when a drag begins; it stops on IDLE only while no shot is
        // pending, so a release-to-launch frame does not stop it early.
        if (_currentState == CHARACTER_STATE.DRAGGING)
        {
            if (!_stretchAudioPlaying)
            {
                _stretchAudioPlaying = true;
                playStretchLoop();
            }
        }
        else if (_currentState == CHARACTER_STATE.IDLE && !_shooted)
        {
            if (_stretchAudioChannel != null && _stretchAudioPlaying)
            {
                _stretchAudioChannel.Stop();
            }
            _stretchAudioPlaying = false;
        }

        // Motion control runs only after a shot, once the follow camera has finished preparing,
        // and until the level is marked done.
        if (_shoot && followBallCamera.IsDonePreparing() && !levelDone)
        {
            if (_applyConstantForce)
            {
                // After the speed first drops below 4, it is held at 10 each step. It keeps its
                // heading while steering is allowed and goes straight along +z otherwise. For
                // example, a velocity of (1, 0, 3) becomes about (3.16, 0, 9.49).
                if (_reachMinVelocity)
                {
                    if (_steeringAllowed)
                    {
                        _motor.movement.velocity = _motor.movement.velocity.normalized * 10;
                    }
                    else
                    {
                        _motor.movement.velocity = Vector3.forward * 10;
                    }
                }
                else if (_motor.movement.velocity.magnitude < MIN_VELOCITY)
                {
                    _reachMinVelocity = true;
                }
            }

            // Do crash 
            if (_crash)
            {
                // A wall hit only stores the rebound; this applies it on the next physics step and
                // clears the flag so it is used once.
                _crash = false;
                _motor.movement.velocity = _moveSpeed;
            }
            CalculateAcceleration();
            if (!_rotate && _doneRotating)
            {
                SteeringMechanic();
            }
            CalculateFriction();
        }

        if (!_powerUpSpecialCamera)
        {
            // The follow camera's field of view tracks speed, clamped between the min and max; it
            // is skipped while a power-up camera is active.
            followBallCamera.SetNormalFieldOfView(Mathf.Max(Mathf.Min(_motor.movement.velocity.magnitude, _maxFieldOfView), _minFieldOfView));
        }

        // A launched bear slowing below 1 ends the shot: it counts one shot, starts the restore
        // timer and allows the next slide sound.
        if (_motor.movement.velocity.magnitude < 1 && _controls && _shoot && !levelDone)
        {
            visualBear.StopTraceAnimation();
            levelDone = true;
            _shootsTaken++;
            _readyToRestore = true;
            visualBear.StopOpaqueAnimation();
            _startTime = Time.time;
            _slideSoundPlaying = false;
        }

        // Play SliderSFX when ball is moving
        if (_motor.movement.velocity.magnitude > 1 && !_slideSoundPlaying)
        {
            PlaySlideSFX();
            _slideSoundPlaying = true;
        }

        // While the scoreboard reports the game finished, the restore step below is skipped.
        if (scoreManager != null && scoreManager.isGameFinished())
        {
        }
        else if (_readyToRestore)
        {
            // Round and turn are read before PlayerTurnDidEnd runs, so achievements are checked
            // against the turn that just ended.
            int currentRound  = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.CurrentRound;
            int currentTurn =  RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.CurrentTurn;

            _controls.pauseButton.IsDisable = true;

    
            // Restore waits until both the wait time has passed since the stop and the pin manager
            // reports the pins are ready.
            if (_startTime + _restoreWaitTime < Time.time && MyPinManager.ArePinsReadyToRestore())
            {
                // A true result from CalculatePins marks a strike-style restore, unless the
                // current player's game is already finished.
                if (MyPinManager.CalculatePins()
                    && !RegularGameplayManager.Singleton.CurrentPlayer.IsPlayerGameFinished)
                {
                     _strikeRestore = true;
                }

                AddUsedBoostEvent();

                _achievementChecker.Check(currentRound, currentTurn);

                RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.AddBumperBonus(_bumperHits, MyPinManager.GetNumberOfPinsDropped());

                // When every shot allowed for the frame is used, the strike flag is dropped and
                // the level ends only if the scoreboard says the round is finished.
                if (HudControlsScreen.numberShoots <= _shootsTaken)
                {
                    _strikeRestore = false;

                    if (ScoreboardManager.Singleton.IsRoundFinished)
                    {
                        _shootsTaken = 0;
                        _controls.OnLevelEnded();
                    }

                }
                else if (_strikeRestore)
                {
                    _strikeRestore = false;

                    // If is the last frame, dont finish a round....
                    if ((RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.CurrentRound != 9) || 
                        (RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.CurrentTurn != 3))
                    {
                        _controls.OnLevelEnded();
                    }
                }

                // Clears the selected boost after AddUsedBoostEvent has read it, then lets the
                // controls look up the player's power-ups again.
                BoostManager.Singleton.SelectedBoost = null;
                _controls.SearchPlayerPowerUps();
                _readyToRestore = false;

                // Runs once per restore, because _readyToRestore was cleared just above; the turn
                // bonus is reset afterwards.
                RegularGameplayManager.Singleton.PlayerTurnDidEnd(_didCollectCrater, this);
                RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.ResetBonus();
            }
        }

        // While the slingshot animation runs, the ball joint moves by the visual bear's latest
        // displacement plus a small forward step. It stops once the ball joint reaches the spring
        // joint's z.
        if (_enabledSlingshootAnimation)
        {
            if (ballJoint.position.z < sprintJoint.position.z)
            {
                Vector3 addedPosition = visualBear.transform.position + Vector3.forward * 0.137826f - _initialBearPos;
                ballJoint.position = ballJoint.position + addedPosition;
                _initialBearPos = visualBear.transform.position;
            }
            else
            {
                _enabledSlingshootAnimation = false;
            }
        }

        UpdateAnimation();
    }

    private void PlaySlideSFX()
    {
        BELVONIASoundManager.Instance.PlaySFX(
            Definitions.POLAR_SLIDING, BELVONIASoundChannel.Priorities.Normal);
    }

    // Update the achievement for using the boost
    private void AddUsedBoostEvent()
    {
        // Only the balloon-pop and snowball boosts record events; the other types do nothing here.
        if (BoostManager.Singleton.SelectedBoost != null)
        {
            switch (BoostManager.Singleton.SelectedBoost.GetPowerType())
            {
                case Boost.POWER_TYPE.JET_PACK_TYPE:
                    break;

                case Boost.POWER_TYPE.BALLON_POP_TYPE:
                    _gameEvents.Add(GameEvent.BALLOON_POP_BOOST_USED);
                    // Balloon pops are also counted across sessions in player prefs.
                    ReportBalloonPopped();
                    break;

                case Boost.POWER_TYPE.SNOW_GUN_TYPE:
                    break;

                case Boost.POWER_TYPE.INFLATE_TYPE:
                    break;

                case Boost.POWER_TYPE.SNOW_BALL_THROW_TYPE:
                    _gameEvents.Add(GameEvent.SNOWBALL_BOOST_USED);
                    break;

                default:
                    break;
            }
        }
    }

    private void ReportBalloonPopped()
    {
        int poppedBalloons = 0;

        // A missing key starts the count at 0, so the first pop saves 1.
        if (PlayerPrefs.HasKey("PoppedBalloons"))
        {
            poppedBalloons = PlayerPrefs.GetInt("PoppedBalloons");
        }

        poppedBalloons++;

        Debug.Log("Balloons popped (all time): " + poppedBalloons);
        PlayerPrefs.SetInt("PoppedBalloons", poppedBalloons);
    }

    private void ReportFellInGutter()
    {
        AddEvent(GameEvent.FALL_IN_GUTTER);
        // Falling in the gutter also turns off the player's controls, so steering input stops for
        // the rest of the shot.
        _controls.DeactivateControls();
    }

    public void TakeCameraToReturnCave()
    {
        followBallCamera.GotoBearReturnCave();
    }

    public void StartReturnBearProcess()
    {
        followBallCamera.ActivateBearReturnProcess();
    }

    /// <summary>
    /// Turning ready on for the first player restores the main name; pins are restarted only with a
    /// scoreboard and before a shot is taken.
    /// </summary>
    public override void SetReadyToPlay(bool pValue)
    {
        _readyToPlay = pValue;

        if(pValue)
        {
          if (RegularGameplayManager.Singleton.CurrentPlayerIndex == 0)
          {
              SetMainPlayerName();
          }

            if (scoreManager)
            {
                if (!_shoot)
                {
                    MyPinManager.RestartCurrentPins();
                }
            }
        }
    }

    public override void UpdateFriction()
    {
    }

    protected override void CalculateFriction()
    {
        // Friction is fixed at _defaultFriction each physics step instead of varying with speed.
        _friction = _defaultFriction;
    }

    public void ChangePlayer()
    {
        // Textures and names switch only in multiplayer and only when a name text exists; index 0
        // uses the alias and player one's texture, any other index uses the localized
        // second-player label.
        if (playerName && !RegularGameplayManager.Singleton.IsSinglePlayer)
        {
            ScoreboardManager.Singleton.CurrentFrame = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.CurrentRound;
            if (RegularGameplayManager.Singleton.CurrentPlayerIndex == 0)
            {
                SetMainPlayerName();
                visualBear.ChangePlayerTexture(player1Texture);
                bearReturn.ChangePlayerTexture(player1Texture);
            }
            else
            {
                playerName.Text = BELVONIALocalizer.LocalizeText(PLAYER2_TXT);
                visualBear.ChangePlayerTexture(player2Texture);
                bearReturn.ChangePlayerTexture(player2Texture);
            }
        }
    }

    public override void Restart()
    {
        // Clears the game totals and sets the first player before ChangePlayer runs, so
        // ChangePlayer picks player one's name and texture.
        _isFirstGameTurn = true;
        RegularGameplayManager.Singleton.CurrentPlayerIndex = 0;
        _shootsTaken = 0;
        _didCollectCrater = false;
        MyPinManager.RestartAllPins();
        scoreManager.ResetScoreBoard();
        RegularGameplayManager.Singleton.NumberOfBoostUsed = 0;
        RegularGameplayManager.Singleton.CrateDropped = 0;
        RegularGameplayManager.Singleton.CratePickedUp = 0;
        RegularGameplayManager.Singleton.NumberOfBoostCollected = 0;
        RegularGameplayManager.Singleton.NumberOfGutters = 0;
        RegularGameplayManager.Singleton.FramesWithBumperOn = 0;
        RegularGameplayManager.Singleton.FramesWithAltControl = 0;

        ChangePlayer();
        // A restart passes true so Restore skips the ad check.
        Restore(true); //pIsRestart = true
    }

    public void Restore(bool pIsRestart)
    {
        // Counts every restore, including restarts, before the ad check reads it.
        AddSystemManager.currentFramesPlayer++;

        if (!pIsRestart)
        {
          // New game doesn't have ads or connections issues!
          AddSystemManager.Singleton.CheckForNextAd();
        }

        // Puts the movement flags back to pre-shot values and stops the motor, so the next drag
        // starts from rest.
        _balloonPopBoostPowerActive = false;
        _steeringAllowed = true;
        _applyConstantForce = true;
        _reachMinVelocity = false;
        _motor.movement.velocity = Vector3.zero;
        RegularGameplayManager.Singleton.BearShot = false;

        // The crash tutorial step spawns a tutorial crate; once the tutorial is finished, a random
        // one is spawned and the tutorial crate count is cleared.
        if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.CRATE_STEP)
        {
            cratesController.GenerateTutorialCrate();
        }
        else if(TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP)
        {

            GenerateRandomCrater();
            cratesController.CurrentNumberOfTutorialCrates = 0;

        }

        levelDone = false;
        _shoot = false;
        _readyToRestore = false;
        _currentState = CHARACTER_STATE.IDLE;

        if (_controls)
        {
          _controls.DeactivateControls();
        }

        if (_didCollectCrater)
        {
            _didCollectCrater = false;
        }

        // Transforms are reset only while the game is not finished.
        if (scoreManager != null && !scoreManager.isGameFinished())
        {
            this.transform.rotation = Quaternion.Euler(Vector3.zero);
            dynamicComponents.GetComponent<ResetScript>().ResetObject();
            parentTransform.GetComponent<ResetScript>().ResetObject();
            gameObject.GetComponent<ResetScript>().ResetObject();
            bearTrasnform.GetComponent<ResetScript>().ResetObject();
        }

        // The camera, visual bear, slingshot and any main-camera-tagged object are destroyed
        // before new copies are created. The tag lookup runs before the new camera exists, so it
        // cannot find the replacement.
        Destroy(cameraParent.gameObject);

        Destroy(visualBear.gameObject);
        Destroy(slingShootInstance.gameObject);

        if (GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA) != null)
        {
            Destroy(GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA));
        }

        cameraParent = ((GameObject)Instantiate(cameraPrefab.gameObject)).GetComponent<CameraParent>();
        visualBear = ((GameObject)Instantiate(polarBearPrefab.gameObject)).GetComponent<BearTube>();
        slingShootInstance = ((GameObject)Instantiate(slingShootPrefab.gameObject)).GetComponent<SlingShoot>();

        cameraParent.name = CAMERA_NAME;
        visualBear.name = VISUAL_BEAR_NAME;
        slingShootInstance.name = SLINGSHOOT_NAME;

        // Every cached reference to the old instances is rewired to the new ones, including the
        // slingshot camera target set earlier in Start.
        followBallCamera = cameraParent.followBallCamera;
        followBallCamera.limitZTransform = limiZReference;
        slingshotCamera.CameraTarget = followBallCamera;
        mainCamera = followBallCamera.camera;
        ballJoint = slingShootInstance.ballJoint;
        sprintJoint = slingShootInstance.springJoint;
        followBallCamera.target = this.transform;
        followBallCamera.targetCameraTransform = lookPoint;
        followBallCamera.newParent = this.transform;
        followBallCamera.bearReturn = bearReturn;
        bearReturn.Reset();
        // The gesture hint is replayed for any tutorial phase before the steering phases; it is
        // not replayed in the steering phases or after the tutorial ends.
        if (TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.STEER_STEP &&
            TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.SLOW_STEER_STEP &&
            TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.PC_MOUSE_STEP &&
            TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.PC_KEY_STEP &&
            TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP)
        {
            TutorialManager.Singleton.StartGestureAnimation();
        }

        // Clearing this lets the next gutter fall be counted again.
        _isInGutter = false;
    }

    public override void Restore()
    {
        Restore(false);
    }

    public override void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Hitting a limit collider turns off steering for the rest of the shot and hides the trace
        // and shadow.
        if (hit.gameObject.tag == Definitions.LIMIT_COLLIDERS_TAG)
        {
          _steeringAllowed = false;
          visualBear.StopTraceAnimation();
          visualBear.HideShadowEffect();
        }
        if (hit.gameObject.tag == Definitions.GUTTERS_TAG)
        {
            // The gutter count rises only on the first contact of a shot, because repeated
            // collider hits arrive while already in the gutter.
            if (!_isInGutter)
            {
                _isInGutter = true;
                RegularGameplayManager.Singleton.NumberOfGutters++;
            }
            _steeringAllowed = false;
            visualBear.StopTraceAnimation();
            visualBear.HideShadowEffect();
            visualBear.StopTrailAnimation();
            visualBear.SwitchVelocityEffect(false);
            visualBear.SwitchSplashEffect(true);

            ReportFellInGutter();
        }
        if (hit.gameObject.tag == Definitions.WALL_TAG)
        {
            // Reflects the velocity off the wall and forces z to be positive and at least 20. For
            // example, a reflected z of -8 becomes 20 and a z of 25 stays 25. The result is
            // applied now and again on the next physics step through _crash.
            _moveSpeed = Vector3.Reflect(_motor.movement.velocity, hit.normal);
            _moveSpeed.z = Mathf.Max(Mathf.Abs(_moveSpeed.z), 20f);
            _motor.movement.velocity = _moveSpeed;
            _crash = true;
            _bumperHits++;

            // The left bumper is found by its object name; any other wall plays the right-bumper
            // sound.
            if (hit.gameObject.name == "leftBumper")
            {
                BELVONIASoundManager.Instance.PlaySFX(Definitions.BUMPER_HIT_LEFT);
            }
            else
            {
                BELVONIASoundManager.Instance.PlaySFX(Definitions.BUMPER_HIT_RIGHT);
            }
        }
    }

    public override void OnTriggerEnter(Collider pCol)
    {
        if (pCol.gameObject.tag == Definitions.END_LANE_TAG)
        {
          // Past the end-lane trigger the bear is no longer held at constant speed, so it can slow
          // to the stop that ends the shot.
          _applyConstantForce = false;
          _reachMinVelocity = false;
        }

        if (pCol.gameObject.tag == Definitions.START_OPAQUE_TAG)
        {
          visualBear.StartOpaqueAnimation();
        }

        if (pCol.gameObject.tag == Definitions.PIN_CHECK_COLLIDER_TAG)
        {
          if (ArePinInFront())
          {
          _currentState = CHARACTER_STATE.COVER_EYES;
          }
        }

        if (pCol.gameObject.tag == Definitions.PIN_COUNT_COLLIDER_TAG)
        {
            int numberOfPinsDropped = GetPinInFront();
            // The sound follows the pin count and speed: more than 8 pins above speed 10 is a big
            // hit, 4 to 8 pins above speed 10 is a medium hit. For example, 9 pins at speed 12
            // plays the big hit; 3 pins or speed 10 plays nothing.
            if (numberOfPinsDropped > 8 && _motor.movement.velocity.magnitude > 10)
            {
                BELVONIASoundManager.Instance.PlaySFX(Definitions.PINS_BIG_HIT, BELVONIASoundChannel.Priorities.Highest);
            }
            else if (numberOfPinsDropped <= 8 && numberOfPinsDropped >= 4 && _motor.movement.velocity.magnitude > 10)
            {
                BELVONIASoundManager.Instance.PlaySFX(Definitions.PINS_MEDIUM_HIT, BELVONIASoundChannel.Priorities.Highest);
            }
        }

        // The base handler runs after these checks for every trigger.
        base.OnTriggerEnter(pCol);
    }

    private bool WasSlingshotReleased()
    {
        // On this one target platform, release means only the digital direction going from pressed
        // to none since the last frame.
        if (BuildDefinitions.CurrentTargetPlatform ==
            BuildDefinitions.TargetPlatform.AmazonTV)
        {
            return _inputManager.currentDirection == DigitalInputDirection.None
                && _previousDirection != DigitalInputDirection.None;
        }

        // Elsewhere, any of three releases counts: the mouse button lifted with no digital
        // direction held, a digital direction going to none, or Down or S lifted.
        return (Input.GetMouseButtonUp(0) && _inputManager.currentDirection ==
                DigitalInputDirection.None) || ( _inputManager.currentDirection ==
                DigitalInputDirection.None
            && _previousDirection != DigitalInputDirection.None) ||
            (Input.GetKeyUp( KeyCode.DownArrow) || Input.GetKeyUp( KeyCode.S));
    }
}
