/*
 * Steers from the accelerometer's x axis on device, or from the left and right arrow keys in the
 * editor. While controls are activated, Update writes an orientation sign and a magnitude from 0
 * to 1. GetMultiplier scales that magnitude by TILT_STEER_POWER, and GetCameraRotation combines it
 * with the maximum rotation and the sign. The finger handlers, added by ActivateControls, only
 * drive the boost power button.
 */
using UnityEngine;

public class TiltControl : ControlScheme
{

    #region Constants
    public static float TILT_STEER_POWER = 45f;

    public override float GetMultiplier()
    {
        return _multiplier * TILT_STEER_POWER;
    }
    #endregion

    #region Public Methods
    public override float GetCameraRotation()
    {
        return _multiplier * _maxCameraRotation * _orientation;
    }
    #endregion

    #region Unity methods
    void Update()
    {
        if (_controlsActivated)
        {
            #region Debugger
            if (Application.isEditor)
            {
                // The axis read is replaced by the key orientation below, so the editor magnitude
                // is 0 or 1.
                _multiplier = Input.GetAxis("Horizontal");
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    _orientation = -1;
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    _orientation = 1;

                }
                else
                {
                    _orientation = 0;
                }
				_multiplier = _orientation;
                _multiplier = Mathf.Abs(_multiplier);
            }
            #endregion
            else
            {
                // After rounding to tenths, small tilts under about 0.05 become 0 and give
                // orientation 0.
                _multiplier = this.Normalized(Accelerometer.UpdateAccelerometer().x);
                if (_multiplier < 0)
                {
                    _orientation = -1;
                }
                else if (_multiplier > 0)
                {
                    _orientation = 1;
                }
                else
                {
                    _orientation = 0;
                }
                // Magnitude is capped at 1. For example, a reading of -1.3 gives orientation -1
                // and multiplier 1.
                _multiplier = Mathf.Min(1, Mathf.Abs(_multiplier));
            }
        }
    }
    #endregion
    #region System Methods
    public virtual void FingerGesturesOnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE || ControlScheme.tapTriggerMechanic)
        {
            // A second finger cannot take over the boost while one already holds it.
            if (powerUpButton.HitTest(fingerPos) && !_powerButtonPressed)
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
    public virtual void FingerGesturesOnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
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

    private float Normalized(float pNumber)
    {
        // Rounds to one decimal place. For example, 0.34 gives 0.3 and 0.36 gives 0.4.
        return Mathf.Round(pNumber * 10) / 10;
    }

    public override void ActivateControls()
    {
        FingerGestures.OnFingerDown += FingerGesturesOnFingerDown;
        FingerGestures.OnFingerUp += FingerGesturesOnFingerUp;
        _controlsActivated = true;
    }

    public override void DeactivateControls()
    {
        FingerGestures.OnFingerDown -= FingerGesturesOnFingerDown;
        FingerGestures.OnFingerUp -= FingerGesturesOnFingerUp;
        _controlsActivated = false;
    }
    #endregion
}
