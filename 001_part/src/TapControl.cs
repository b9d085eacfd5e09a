/*
 * Steers digitally from several sources that all write the same orientation of -1, 0 or 1. The
 * sources are two on-screen touch buttons, the arrow and A/D keys, a DigitalInputManager found in
 * Awake, and, when the PC control type is mouse, horizontal mouse motion. Touch input arrives
 * through FingerGestures handlers that are added by ActivateControls. Key, input-manager and mouse
 * input are polled in OnGUI. The mouse position comes from Update and is compared against a
 * periodically refreshed sample. Steering strength is the constant TAP_STEER_POWER, and camera
 * rotation follows the orientation's sign. Paused steering tutorial steps are ended by the first
 * steering input.
 */
using UnityEngine;

public class TapControl : ControlScheme
{
    #region Constants
    private const int REFRESH_RATE = 14;
    private const float SMALL_NUM = 0.01f;
    private const float MOUSE_REFRESH_RATE = 8;
    #endregion

    #region Public
    public BELVONIASprite _steerLeftButton;
    public BELVONIASprite _steerRightButton;

    public BELVONIASprite visualSteerLeft;

    public BELVONIASprite visualSteerRight;
    #endregion

    #region private attributes
    private int _leftDownButtonFingerIndex = -1;
    private int _rightDownButtonFingerIndex = -1;
    private bool _rightDownButtonPressed = false;
    private bool _leftDownButtonPressed = false;
    private Color _originalLeftColor;
    private Color _originalRightColor;
    private DigitalInputManager _inputManager;

    /// <summary>
    /// Tint applied to a pressed button sprite; the colour captured at activation is restored on
    /// release.
    /// </summary>
    private Color DEFAULT_PRESSED_COLOR = new Color(0.7f, 0.7f, 0.7f, 0.5f);
    private Camera _camera2D;
    /// <summary>
    /// Mouse x sampled every MOUSE_REFRESH_RATE OnGUI calls; the current x is compared against it
    /// to detect motion.
    /// </summary>
    private float _mouseXLastPosition;
    private int _counter = 0;
    /// <summary>
    /// Written in Update each frame and read in OnGUI.
    /// </summary>
    private float _mousePos = 0f;
    /// <summary>
    /// True when the current key-down came from the input manager, so LeftKeyUp and RightKeyUp
    /// treat its release as a key-up.
    /// </summary>
    private bool _usingGamePad = false;
    private bool _PC_MAC_Mode = false;
    #endregion
    #region Constants
    public static float TAP_STEER_POWER = 45f;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        // Throws if no object with this name exists in the scene, because GetComponent is called
        // on the result of Find.
        _inputManager = GameObject.Find("input_manager_pf").GetComponent<DigitalInputManager>();
    }
    private void Start()
    {
    }
    #endregion

    #region Input Methods
    public override void ActivateControls()
    {
        FingerGestures.OnFingerDown += FingerGesturesOnFingerDown;
        FingerGestures.OnFingerUp += FingerGesturesOnFingerUp;

        _controlsActivated = true;
		// The sprite colours are captured only here, so release restores whatever colour the
		// buttons had at activation.
		if(!_PC_MAC_Mode)
		{
            SetVisible(true);
            _originalLeftColor = visualSteerLeft.Color;
            _originalRightColor = visualSteerRight.Color;
		}
    }

    public override void DeactivateControls()
    {
        FingerGestures.OnFingerDown -= FingerGesturesOnFingerDown;
        FingerGestures.OnFingerUp -= FingerGesturesOnFingerUp;
        _usingGamePad = false;
        _controlsActivated = false;
		if(!_PC_MAC_Mode)
		{
            SetVisible(false);
		}
    }



    /// <summary>
    /// Unlike the key-up path in OnGUI, releasing either button here sets orientation to 0 even
    /// when the other button is still held.
    /// </summary>
    public virtual void FingerGesturesOnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {

		if (_controlsActivated && _leftDownButtonPressed && fingerIndex == _leftDownButtonFingerIndex)
        {
            _leftDownButtonFingerIndex = -1;
            _leftDownButtonPressed = false;
            _orientation = 0;
			visualSteerLeft.Color = _originalLeftColor;
        }
		
		if (_controlsActivated && _rightDownButtonPressed && fingerIndex == _rightDownButtonFingerIndex)
        {
            _rightDownButtonFingerIndex = -1;
            _rightDownButtonPressed = false;
            _orientation = 0;
			visualSteerRight.Color = _originalRightColor;
        }
        // The boost is only tied to a finger in arcade mode or when the tap trigger mechanic is
        // on.
        if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE || ControlScheme.tapTriggerMechanic)
        {
            if (_powerButtonPressed && fingerIndex == _powerButtonFingerIndex)
            {
                _powerButtonFingerIndex = -1;
                _powerButtonPressed = false;
                if (selectedBoost)
                {
                    selectedBoost.DeactivatePower();
                }
            }
        }
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame, so the mouse counter below counts calls, not
    /// frames. Left is checked before right, so a simultaneous left and right press registers as
    /// left.
    /// </summary>
    private void OnGUI()
    {
        if (LeftKeyDown())
        {
            if (_controlsActivated)
            {
                // Records whether the input manager is holding left, so that its later release
                // ends the press.
                _usingGamePad = _inputManager.IsPressed(DigitalInputDirection.Left);
                _leftDownButtonPressed = true;
                _orientation = -1;
                visualSteerLeft.Color = DEFAULT_PRESSED_COLOR;
            }
            if (IsTutorial())
            {
                TutorialManager.Singleton.StopGestureAnimation();
                Time.timeScale = 1;
                TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.CRATE_STEP;
            }
        }
        else if (RightKeyDown())
        {
            if (_controlsActivated)
            {
                _usingGamePad = _inputManager.IsPressed(DigitalInputDirection.Right);
                _rightDownButtonPressed = true;
                _orientation = 1;
                visualSteerRight.Color = DEFAULT_PRESSED_COLOR;
            }
            if (IsTutorial())
            {
                TutorialManager.Singleton.StopGestureAnimation();
                Time.timeScale = 1;
                TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.CRATE_STEP;
            }
        }

        // Releasing one direction falls back to the other if it is still held. For example,
        // holding right then left gives -1, and releasing left gives 1.
        if (_controlsActivated && _leftDownButtonPressed && LeftKeyUp())
        {
            _leftDownButtonFingerIndex = -1;
            _leftDownButtonPressed = false;
            if (_rightDownButtonPressed)
            {
                _orientation = 1;
            }
            else
            {
                _orientation = 0;
            }
            visualSteerLeft.Color = _originalLeftColor;
        }
        if (_controlsActivated && _rightDownButtonPressed && RightKeyUp())
        {
            _rightDownButtonFingerIndex = -1;
            _rightDownButtonPressed = false;
            if (_leftDownButtonPressed)
            {
                _orientation = -1;
            }
            else
            {
                _orientation = 0;
            }
            visualSteerRight.Color = _originalRightColor;
        }
		// In mouse mode this block runs after the key handling and overwrites the orientation on
		// every call.
		if(PcControlsManager.CurrentType == PcControlsManager.CONTROLS_TYPE.MOUSE_TYPE)
		{
		    // Motion needs more than SMALL_NUM pixels. For example, a sample of 100 and a current
		    // x of 100.5 steer right, while 100.005 counts as neutral.
		    if (_mousePos > _mouseXLastPosition + SMALL_NUM)
		    {
                _rightDownButtonPressed = true;
				_leftDownButtonPressed = false;
		        _orientation = 1;
		    }
		    else if (_mousePos + SMALL_NUM < _mouseXLastPosition)
		    {
                _leftDownButtonPressed = true;
				_rightDownButtonPressed = false;
		        _orientation = -1;
		    }
		    else
		    {
				_leftDownButtonPressed = false;
				_rightDownButtonPressed = false;
                // Colours are restored only in the neutral case; mouse steering never sets the
                // pressed tint.
                visualSteerLeft.Color = _originalLeftColor;
                visualSteerRight.Color = _originalRightColor;
		        _orientation = 0;
		    }
		
		   // The stored sample is refreshed every eighth call, so the comparison measures drift
		   // across that window.
		   _counter++;
		   if (_counter == MOUSE_REFRESH_RATE)
		   {
		       _counter = 0;
		       _mouseXLastPosition = Input.mousePosition.x;
		   }
		}
    }

    private void Update()
    {
        _mousePos = Input.mousePosition.x;
    }

    /// <summary>
    /// The tutorial check runs before any hit test, so any touch ends a paused steering step.
    /// </summary>
    public virtual void FingerGesturesOnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (IsTutorial())
        {
            TutorialManager.Singleton.StopGestureAnimation();
            Time.timeScale = 1;
            TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.CRATE_STEP;
        }
        // The steer buttons are ignored while all FPLUIComponents are disabled. The power button
        // below is checked regardless.
        if (!FPLUIComponent.AreAllComponentsDisabled)
        {
            if (_controlsActivated && _steerLeftButton.HitTest(fingerPos))
            {
                _leftDownButtonPressed = true;
                _leftDownButtonFingerIndex = fingerIndex;
                _orientation = -1;
                if (!_PC_MAC_Mode)
                {
                    visualSteerLeft.Color = DEFAULT_PRESSED_COLOR;
                    BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
                }
            }
            else if (_controlsActivated && _steerRightButton.HitTest(fingerPos))
            {
                _rightDownButtonPressed = true;
                _rightDownButtonFingerIndex = fingerIndex;
                _orientation = 1;
                if (!_PC_MAC_Mode)
                {
                    visualSteerRight.Color = DEFAULT_PRESSED_COLOR;
                    BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
                }
            }
        }
        if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE || ControlScheme.tapTriggerMechanic)
        {
            // powerUpButton and selectedBoost are inherited from ControlScheme.
            if (powerUpButton.HitTest(fingerPos))
            {
                _powerButtonPressed = true;
                _powerButtonFingerIndex = fingerIndex;
                if (selectedBoost)
                {
                    selectedBoost.ActivatePower();
                }
            }
        }
    }
    #endregion
    #region Overriden Methods
    public override float GetCameraRotation()
    {
        // Full camera rotation in the steering direction, or none. For example, orientation -1
        // gives -_maxCameraRotation.
        return _maxCameraRotation * _orientation;
    }

	public override float GetMultiplier()
	{
		return TAP_STEER_POWER;
	}
    #endregion

    #region Private Methods
    private bool LeftKeyDown()
    {
        return (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || _inputManager.IsPressed(DigitalInputDirection.Left));
    }

    private bool LeftKeyUp()
    {
        // Key releases always count. An input-manager release only counts when _usingGamePad shows
        // the press came from the manager.
        return (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A) || _usingGamePad && !_inputManager.IsPressed(DigitalInputDirection.Left));
    }

    private bool RightKeyDown()
    {
        return (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) || _inputManager.IsPressed(DigitalInputDirection.Right));
    }

    private bool RightKeyUp()
    {
        return (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D) || _usingGamePad && !_inputManager.IsPressed(DigitalInputDirection.Right));
    }

    /// <summary>
    /// Matches the four steering tutorial phases, but only while the tutorial has paused the game.
    /// </summary>
    private bool IsTutorial()
    {
        return (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.STEER_STEP ||
        TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.SLOW_STEER_STEP
        || TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.PC_MOUSE_STEP ||
                    TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.PC_KEY_STEP)
                    && TutorialManager.Singleton.GamePaused;
    }
    #endregion
}
