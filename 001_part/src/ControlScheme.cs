/*
 * Base MonoBehaviour for a touch control scheme. It stores a steering direction and speed
 * multiplier that subclasses set and the game reads through virtual getters, and gates input with
 * _controlsActivated. It also keeps its own copy of the boost chosen in BoostManager.
 * SetSelectedControl must run before GetMainCharacter, which reads the hud it stores, and
 * DestroyPower removes the copy.
 */
using UnityEngine;

public class ControlScheme : MonoBehaviour
{
    protected float _multiplier = 1.0f;
    protected float _orientation; // 1 = right, -1 = left, 0 = none
    protected bool _controlsActivated;
    protected float _maxCameraRotation = 5;
    protected HudControlsScreen _hud;

    protected int _powerButtonFingerIndex = -1;
    protected bool _powerButtonPressed;

	public Boost selectedBoost;
	public BELVONIASprite powerUpButton;

    // Used to indicate that the power wasn't pressed since Touch-Up Chargeup will no longer work
    //		If you have tap triggering on, then the button will be on, all the time
	public static bool tapTriggerMechanic = false;

    void Start()
    {
        _controlsActivated = false;
    }

    public virtual float GetOrientation()
    {
        return _orientation;
    }

    public virtual float GetMultiplier()
    {
        return this._multiplier;
    }

    public virtual float GetCameraRotation()
    {
        // With the default maximum this gives 5, -5 or 0, following _orientation.
        return this._maxCameraRotation * this._orientation;
    }

    public virtual float GetBasicMultiplier()
    {
        // Optimization, the default implementation doesn't require more computation
        return this._multiplier;
    }


    public virtual void ActivateControls()
    {
        _controlsActivated = true;
    }

    public virtual void DeactivateControls()
    {
        _controlsActivated = false;
    }

    public void SetSelectedControl(HudControlsScreen pHud)
    {
        _hud = pHud;
        // The double negation uses Unity's object-to-bool conversion, true only for a live,
        // non-null object; instantiating a copy means destroying it leaves the manager's boost
        // intact.
        if (!!BoostManager.Singleton.SelectedBoost)
        {
            selectedBoost = (Boost)Instantiate(BoostManager.Singleton.SelectedBoost);
        }
    }

    /// <summary>
    /// Destroys the instantiated boost, if any, for example when a power is used.
    /// </summary>
    public void DestroyPower()
    {
        if (!!selectedBoost)
        {
            Destroy(selectedBoost.gameObject);
        }
    }

    public void SetVisible(bool pVisible)
    {
        PolarBowlerUtils.SetVisible(this.gameObject, pVisible);
    }

    /// <summary>
    /// 
    /// IMPORTANT : This is only used for eventual sprite streaks.
    /// Mechanics implementations should carefully NOT use the return value of this method
    /// 
    /// </summary>
    /// <returns></returns>
    public virtual bool IsSteeringRight()
    {
        return this._orientation == 1f;
    }

    /// <summary>
    ///
    /// IMPORTANT : This is only used for eventual sprite streaks.
    /// Mechanics implementations should carefully NOT use the return value of this method
    /// 
    /// </summary>
    /// <returns></returns>
    public virtual bool IsSteeringLeft()
    {
        return this._orientation == -1f;
    }

    public Character GetMainCharacter()
    {
        return this._hud.mainCharater;
    }
}
