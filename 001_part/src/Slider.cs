/*
 * Turns a horizontal finger drag into steering, and drives a separate boost button. A drag that
 * starts on logicBackground claims its finger. The drag then moves both slider buttons to the
 * finger's world x. MoveSlider derives an orientation of -1, 0 or 1 from the logic button's local
 * x, and GetMultiplier derives a strength from it. When the finger lifts, both buttons return to
 * their stored reset positions. Every handler does nothing until both reset positions have been
 * assigned through their properties. EnableSlider or ActivateControls subscribe the handlers to
 * FingerGestures events, and DeactivateControls removes them.
 */
using UnityEngine;
using ValdeFen.Analytics;

public class Slider : ControlScheme
{
    /// <summary>
    /// Subtracted from the logic button's local x in GetMultiplier before the distance is
    /// normalized.
    /// </summary>
    private const float HORIZONTAL_OFFSET = 0.12f;
    /// <summary>
    /// Static, so it is shared by every Slider and can be changed from outside; it scales the
    /// normalized drag distance into the steering multiplier.
    /// </summary>
    public static float SLIDE_STEER_POWER = 45f;
    public BELVONIASprite logicBackground;
    public BELVONIASprite visualButton;
    public BELVONIASprite logicButton;
    public BELVONIASprite deadZone;
	public BELVONIASprite boostButton;
	
	#region Private variables
	/// <summary>
	/// Holds -1 when no finger owns the slider; otherwise it holds the index of the finger whose
	/// drag began on the background, so other fingers' moves are ignored.
	/// </summary>
	private int _dragFingerIndex = -1;
    private bool _controlsAdded = false;
    private bool _isDragging = false;
    private bool _visualButtonInitialStateHasBeenSet = false;
    private Vector3 _visualButtonResetPosition;
    private bool _logicButtonInitialStateHasBeenSet = false;
    private Vector3 _logicButtonResetPosition;
	/// <summary>
	/// Assigned in Start and used as the normalization range for the button's local x in
	/// GetMultiplier and GetBasicMultiplier.
	/// </summary>
	private float _maxValue;
	private float _minValue;
	/// <summary>
	/// True while the finger is over deadZone; GetMultiplier then returns 0 and orientation is 0.
	/// </summary>
	private bool _isOnDeadZone = false;
	#endregion

	#region Accessors
    /// <summary>
    /// Assigning this also marks the logic button as initialised; SliderInitialStateHasBeenSet
    /// needs this flag and the visual one before any input is processed.
    /// </summary>
    public Vector3 LogicButtonResetPosition
    {
        set
        {
            _logicButtonInitialStateHasBeenSet = true;
            _logicButtonResetPosition = value;
        }
        get
        {
            return _logicButtonResetPosition;
        }
    }
    public Vector3 VisualButtonResetPosition
    {
        set
        {
            _visualButtonInitialStateHasBeenSet = true;
            _visualButtonResetPosition = value;
        }
        get
        {
            return _visualButtonResetPosition;
        }
    }
    #endregion
    /// <summary>
    /// Controls start hidden; ShowControls must be called to make them visible.
    /// </summary>
    void Start()
    {
        HideControls();
		_maxValue = 0.52f;
		_minValue = 0.1f; 
    }

    public void FingerGesturesOnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (SliderInitialStateHasBeenSet())
        {
            if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE || ControlScheme.tapTriggerMechanic)
            {
                // Taps on the slider background are left to the drag handlers, so the boost is
                // only triggered by touches outside it.
                if (!IsOnSliderArea(fingerPos))
                {
                    if (boostButton.HitTest(fingerPos))
                    {
                        // These fields are inherited from ControlScheme. The finger index is
                        // recorded so that only the same finger's release deactivates the power.
                        _powerButtonPressed = true;
                        _powerButtonFingerIndex = fingerIndex;
                        if (selectedBoost)
                        {
                            selectedBoost.ActivatePower();
                        }
                    }
                }
            }
        }
    }

    public void FingerGesturesOnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        if (SliderInitialStateHasBeenSet())
        {
            if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE || ControlScheme.tapTriggerMechanic)
            {
                // Releases the boost only for the finger that pressed it; other fingers lifting
                // leave it active.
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
    }

    private void FingerGesturesOnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        if (SliderInitialStateHasBeenSet())
        {

            // Any drag, even one outside the slider, ends these tutorial steps. It restores normal
            // time scale and advances the tutorial to the crate step.
            if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.STEER_STEP
				|| TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.SLOW_STEER_STEP ||
                TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.PC_MOUSE_STEP ||
                TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.PC_KEY_STEP)
            {
				TutorialManager.Singleton.StopGestureAnimation();
				Time.timeScale = 1;
				TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.CRATE_STEP;
            }
            // Ownership is decided by where the drag started, not by where the finger is now.
            if (logicBackground.HitTest(startPos))
            {
                _dragFingerIndex = fingerIndex;
                _isDragging = true;
                MoveSlider(fingerPos);
            }
        }
    }

    private void FingerGesturesOnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (SliderInitialStateHasBeenSet())
        {
            if (fingerIndex == _dragFingerIndex)
            {
                MoveSlider(fingerPos);
            }
        }
    }

    private void MoveSlider(Vector2 fingerPos)
    {
        if (SliderInitialStateHasBeenSet())
        {
            // Positions outside the background are ignored, so the buttons stay where they last
            // were if the finger slides off.
            if (logicBackground.HitTest(fingerPos))
            {
                // Only x is taken from the finger; y and z of both buttons keep their current
                // values.
                float xPosition = Camera.main.ScreenToWorldPoint(fingerPos).x;
                visualButton.transform.position = new Vector3(xPosition, visualButton.transform.position.y, visualButton.transform.position.z);
                logicButton.transform.position = new Vector3(xPosition, logicButton.transform.position.y, logicButton.transform.position.z);
                GetMultiplier();
                if(!deadZone.HitTest(fingerPos))
                {
                    _isOnDeadZone=false;
                    // The sign of the local x relative to the parent gives the direction. Exactly
                    // 0 counts as no steering.
                    if (logicButton.transform.localPosition.x < 0)
                    {
                        _orientation = -1;
                    }
                    else if (logicButton.transform.localPosition.x > 0)
                    {
                        _orientation = 1;
                    }
                    else
                    {
                        _orientation = 0;
                    }
                }
                else
                {
                    _isOnDeadZone=true;
                    _orientation = 0;
                }
            }
        }
    }

    private void FingerGesturesOnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        if (SliderInitialStateHasBeenSet())
        {
            if (fingerIndex == _dragFingerIndex)
            {
                // Steering stops and both buttons snap back to the positions stored through the
                // reset properties.
                _orientation = 0;
                _dragFingerIndex = -1;
                _isDragging = false;
                visualButton.transform.position = VisualButtonResetPosition;
                logicButton.transform.position = LogicButtonResetPosition;
            }
        }
    }

    public bool IsOnSliderArea(Vector3 pPos)
    {
        return logicBackground.HitTest(pPos);
    }
    public override float GetOrientation()
    {
        return _orientation;
    }

    public override float GetMultiplier()
    {
        float multiplier = 0;
		if (_isDragging && !_isOnDeadZone)
		{
			// Normalizes the distance from HORIZONTAL_OFFSET into the min..max range and then
			// scales it. For example, local x 0.4 gives |0.4-0.12| = 0.28, then (0.28-0.1)/0.42 ≈
			// 0.43, then × 45 ≈ 19.3.
			multiplier = Mathf.Abs((Mathf.Abs(logicButton.transform.localPosition.x - HORIZONTAL_OFFSET) - _minValue) / (_maxValue - _minValue));
            multiplier *= SLIDE_STEER_POWER;
		}
        return multiplier;
    }

    public override float GetBasicMultiplier()
    {
        // Plain ratio of local x to the maximum, without the offset or dead zone. For example, x =
        // -0.26 gives 0.5.
        return Mathf.Abs(logicButton.transform.localPosition.x / _maxValue);
    }

    public override bool IsSteeringLeft()
    {
        return GetOrientation() == -1;
    }

    public override bool IsSteeringRight()
    {
        return GetOrientation() == 1;
    }

    public void HideControls()
    {
        gameObject.SetActiveRecursively(false);
    }

    public void ShowControls()
    {
        gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// Subscribes only the drag handlers and sets _controlsAdded, so a later ActivateControls does
    /// not subscribe them a second time.
    /// </summary>
    public void EnableSlider()
    {
		_isOnDeadZone = false;
        FingerGestures.OnFingerDragBegin += FingerGesturesOnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGesturesOnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGesturesOnFingerDragEnd;
        _controlsAdded = true;
    }

    public override void ActivateControls()
    {
		_isOnDeadZone = false;
        if (!_controlsAdded)
        {
            FingerGestures.OnFingerDragBegin += FingerGesturesOnFingerDragBegin;
            FingerGestures.OnFingerDragMove += FingerGesturesOnFingerDragMove;
            FingerGestures.OnFingerDragEnd += FingerGesturesOnFingerDragEnd;
        }
        FingerGestures.OnFingerDown += FingerGesturesOnFingerDown;
        FingerGestures.OnFingerUp += FingerGesturesOnFingerUp;
    }

    public override void DeactivateControls()
    {
        // Clearing the flag lets the next ActivateControls re-add the drag handlers.
        _controlsAdded = false;
        FingerGestures.OnFingerDragBegin -= FingerGesturesOnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGesturesOnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGesturesOnFingerDragEnd;
        FingerGestures.OnFingerDown -= FingerGesturesOnFingerDown;
        FingerGestures.OnFingerUp -= FingerGesturesOnFingerUp;
    }

    private bool SliderInitialStateHasBeenSet()
    {
        return _logicButtonInitialStateHasBeenSet && _visualButtonInitialStateHasBeenSet;
    }
}
