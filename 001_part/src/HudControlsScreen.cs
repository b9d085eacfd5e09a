/*
 * Forms the base HUD shared by the regular, arcade and editor screens. Start finds the player by
 * tag and loads the saved control scheme, with TAP as the default. It activates the matching tap,
 * tilt or slide control and hides the other two, then wires the pause, boost and cheat buttons and
 * applies the boost and game settings. Later steering, multiplier and rotation queries are passed
 * to the scheme picked in Start, so they need Start to have run. Static counters for pins and
 * shots are shared by all screens, and subclasses override the virtual hooks.
 */
using UnityEngine;

public class HudControlsScreen : PolarBowlerMenuScreen 
{	
	public enum ControlsScheme
	{
		TAP = 0,
		TILT = 1,
		SLIDE = 2
	}

	public Character mainCharater;
	public FPLUIButton choosePowerUp;
	public GameObject bumperButton;
	public FPLUIButton pauseButton;
	public FPLUIButton cheatButton;
	
	public BELVONIASprite scoreScrollerArea;

	/// <summary>
	/// Static floats shared by every HUD screen. PinDown increments pinCount, and arcade screens
	/// set numberOfPins from the tagged pins.
	/// </summary>
	public static float numberOfPins;
	public static float pinCount;
	
	//Determines the selected control scheme.
	public static ControlsScheme selectedControl;
	
	/// <summary>
	/// Default shot count, which arcade levels overwrite from LevelProperties.
	/// </summary>
	public static int numberShoots = 2;
	
	
	public Slider _sliderControl;
	public TapControl _tapControl;
	public TiltControl _tiltControl;
	
	/// <summary>
	/// Set in Start to the tap, tilt or slide control. The Get*, IsSteering*, ActivateControls and
	/// Exit methods all call through it.
	/// </summary>
	protected ControlScheme _selectedControlScheme;		
	protected int 	_shootsTaken = 0;	
	protected PinManager _pinManager;
	protected bool 	_stopDrag = false;
	/// <summary>
	/// Maximum bear turn. GetBearAngleRotation scales it by the basic multiplier; for example, 0.5
	/// gives 15.
	/// </summary>
	protected float _maxBearRotation = 30.0f;

	#region PROPERTIES
	public bool StopDrag
	{
		get{
			return _stopDrag;
		}
	}

	/// <summary>
	/// Looked up by tag on first use and then cached.
	/// </summary>
	protected PinManager MyPinManager
	{
		get{
			if(_pinManager == null)
			{
				_pinManager = GameObject.FindGameObjectWithTag(Definitions.PIN_MANAGER_TAG).GetComponent< PinManager >();
			}
			return _pinManager;
		}
		set{
			_pinManager = value;
		}
	}
	#endregion
	
	public override void Start() {
		base.Start();
					
		mainCharater = GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG).GetComponent< Character >();
		mainCharater.UnpauseGame();
		
		// Falls back to TAP when no control scheme has been saved.
		if(PlayerPrefs.HasKey(PlayerPrefsKeys.SELECTED_CONTROL_KEY))
		{			
			selectedControl = PlayerPrefsKeys.GetControl();
		}else{
			selectedControl = ControlsScheme.TAP;
		}
		
		// Only the chosen scheme stays active and visible. The other two are deactivated, and
		// their objects are hidden.
		if(selectedControl == ControlsScheme.SLIDE)
		{
			_selectedControlScheme = _sliderControl;
			_sliderControl.EnableSlider();
			_tapControl.DeactivateControls();
			_tiltControl.DeactivateControls();
			PolarBowlerUtils.SetVisible(_tiltControl.gameObject, false);
			PolarBowlerUtils.SetVisible(_tapControl.gameObject, false);
		}else if(selectedControl == ControlsScheme.TAP)
		{
			_selectedControlScheme = _tapControl;
			_tiltControl.DeactivateControls();
			_sliderControl.DeactivateControls();	
			PolarBowlerUtils.SetVisible(_sliderControl.gameObject, false);
			PolarBowlerUtils.SetVisible(_tiltControl.gameObject, false);
		}else if(selectedControl == ControlsScheme.TILT)
		{
			_selectedControlScheme = _tiltControl;
			_tapControl.DeactivateControls();
			_sliderControl.DeactivateControls();
			PolarBowlerUtils.SetVisible(_sliderControl.gameObject, false);
			PolarBowlerUtils.SetVisible(_tapControl.gameObject, false);
		}
		
		// Activates the chosen scheme and gives it this HUD, before the character and pin manager
		// are linked to the HUD.
		_selectedControlScheme.ActivateControls();
		_selectedControlScheme.SetSelectedControl(this);
		mainCharater.SetControls(this);
		MyPinManager.HudControls = this;		
		// Calls virtual boost-button hooks, so subclass overrides already run here during Start.
		SearchPlayerPowerUps();		
		
		if(pauseButton){
			pauseButton.OnClick = OnPauseButtonPress;
		}
				
		if (choosePowerUp) {
			choosePowerUp.OnClick = SelectBoost;
		}

		if (cheatButton) {
			cheatButton.OnClick = OnCheatButtonPress;
		}		
		
		UpdateGameSettings();
		
		mainCharater.SetReadyToPlay(true);
		
		// The accelerometer is set up only for the tilt scheme.
		if( selectedControl == ControlsScheme.TILT )
		{
			Accelerometer.Initialize();
		}
		
		if(cheatButton){
			if(!_cheatEnable){
				cheatButton.gameObject.SetActiveRecursively( false );	
				
			}else{
				cheatButton.gameObject.SetActiveRecursively( true );
			}
		}
	}

	
	
	/// <summary>
	/// An empty boost inventory disables the boost button. Otherwise the button is enabled and
	/// shows the selected boost, unless that boost is named "None". With no selection, it shows
	/// "jetpack_boost" the first time and then "Choose boost" after IsBoostSelected is set.
	/// </summary>
	public void SearchPlayerPowerUps()
    {
        Player playerCurrent = RegularGameplayManager.Singleton.CurrentPlayer;
        if (playerCurrent == null)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogWarning("Player null in Menu Manager");
            }
            return;
        }		
        if (playerCurrent.HasEmptyBoostInventory())
        {
            DisableBoostButton();
        }
        else
        {
            EnableBoostButton();		
			if(BoostManager.Singleton.SelectedBoost != null)
			{
				
				if(!(BoostManager.Singleton.SelectedBoost.boostName).Equals("None"))
				{
					ShowSelectedBoost(BoostManager.Singleton.SelectedBoost.boostName);
				}
			}
			else
			{
				if(!BoostManager.Singleton.IsBoostSelected)
				{					
					ShowSelectedBoost("jetpack_boost");
					BoostManager.Singleton.IsBoostSelected = true;
				}
				else
				{
					ShowSelectedBoost("Choose boost");
				}
			}           
        }

	}
	
	
	public void UpdateGameSettings() {
		// Friction is updated twice: once with no argument and once for the selected level
		// instance.
		mainCharater.UpdateFriction();
		mainCharater.UpdateFriction(MenuManager.selectedLevelInstance);
		mainCharater.UpdateSettings();
	}
	
	public float GetOrientation() {
		return _selectedControlScheme.GetOrientation();
	}
	
	public float GetMultiplier() {
		return _selectedControlScheme.GetMultiplier();
	}
	
	public float GetBasicMultiplier() {
		return _selectedControlScheme.GetBasicMultiplier();
	}

	public float GetCameraRotation()
	{
		return _selectedControlScheme.GetCameraRotation();
	}

	/// <summary>
	/// The basic multiplier of the active scheme times 30 degrees. An unknown scheme gives 0.
	/// </summary>
	public float GetBearAngleRotation()
	{
		if(selectedControl == ControlsScheme.TAP)
		{
			return _maxBearRotation * _tapControl.GetBasicMultiplier ();
		}else if(selectedControl == ControlsScheme.TILT)
		{
			return _maxBearRotation * _tiltControl.GetBasicMultiplier ();
		}else if(selectedControl == ControlsScheme.SLIDE)
		{
			return _maxBearRotation * _sliderControl.GetBasicMultiplier ();
		}
		return 0;		
	}

	/// <summary>
	/// TAP always uses the last look point. Tilt and slide choose by basic multiplier: above 0.4
	/// gives index 2, above 0.2 gives 1, above 0 gives 0, and otherwise the last. For example, 0.3
	/// selects lookPoints[1], so at least three points are needed.
	/// </summary>
	public Vector3 GetBearRotation(Transform[] lookPoints)
	{		
		if(selectedControl == ControlsScheme.TAP)
		{
			return lookPoints[lookPoints.Length - 1].position;			
		}else if(selectedControl == ControlsScheme.TILT)
		{
			if(_tiltControl.GetBasicMultiplier() > 0.4f)
			{
				return lookPoints[2].position;
			}else if(_tiltControl.GetBasicMultiplier() > 0.2f)
			{
				return lookPoints[1].position;
			}else if(_tiltControl.GetBasicMultiplier() > 0.0f)
			{
				return lookPoints[0].position;
			}
			return lookPoints[lookPoints.Length - 1].position;
		}else if(selectedControl == ControlsScheme.SLIDE)
		{
			if(_sliderControl.GetBasicMultiplier() > 0.4f)
			{
				return lookPoints[2].position;
			}else if(_sliderControl.GetBasicMultiplier() > 0.2f)
			{
				return lookPoints[1].position;
			}else if(_sliderControl.GetBasicMultiplier() > 0.0f)
			{
				return lookPoints[0].position;
			}
			return lookPoints[lookPoints.Length - 1].position;
		}
		return lookPoints[lookPoints.Length - 1].position;
	}
	
	
	public virtual void ActivateControls() {
		_selectedControlScheme.ActivateControls();
	}
	
	public virtual void DeactivateControls() {
		_selectedControlScheme.DeactivateControls();
	}
	
	public override void Exit() {		
		// Stops the character before the controls are deactivated and the scheme's power is
		// destroyed, then runs the base exit.
		mainCharater.SetReadyToPlay(false);
		mainCharater.PauseGame();
		DeactivateControls();
		_selectedControlScheme.DestroyPower();
		base.Exit();
	}
		
	public virtual void OnButtonPressed(FPLUIButton sender) {		
		if (sender == pauseButton) {					
			OnPauseButtonPress(sender);				
		} else if (sender == choosePowerUp && !mainCharater.IsShooting()) {			
			SelectBoost(sender);
		}else if ( sender == cheatButton) {		
			OnCheatButtonPress(sender);						
		}
	}
		
	public virtual void ChangeBoost() {
		
	}
	
	public virtual void SelectBoost(FPLUIButton sender) {		
		print ("select boost");
	}
	
	public virtual void OnPauseButtonPress(FPLUIButton sender) {		
	}
		
	public virtual void OnCheatButtonPress(FPLUIButton sender) {
	}
	
	public virtual void OnLevelEnded() {
		mainCharater.Restore();
	}
	
	public bool IsSteeringRight() {
		return _selectedControlScheme.IsSteeringRight();
	}
	
	public bool IsSteeringLeft() {
		return _selectedControlScheme.IsSteeringLeft();
	}
	
	/// <summary>
	/// Pushes the count, cast to int, to the scoreboard's current frame; for example, a pinCount of
	/// 6 after the increment writes 6.
	/// </summary>
	public virtual void PinDown() {
		pinCount++;		
		ScoreboardManager.Singleton.SetScoreForCurrentFrame(((int)pinCount));		
	}	
	
	public virtual void ShowScoreCard(int pNumberOfPlayers)
	{
	}
	
	public virtual void DisableBoostButton()
	{		
	}
	
	public virtual void EnableBoostButton()
	{
	}
	
	public virtual void MoveToCurrentFrameScore(int pCurrentRound)
	{
		
	}
	
	public virtual void ShowSelectedBoost(string pSelectedBoost)
	{
		
	}
	
	public virtual void DestroyFreeCrate()
	{
		
	}
	
	/// <summary>
	/// The base screen rejects every touch position, so subclasses must override this to allow
	/// dragging.
	/// </summary>
	public virtual bool ValidateButtonPosition(Vector3 pPosition)
	{
		return false;
	}
	
	public int ShootsTaken {
		get {
			return _shootsTaken;
		}
		set {
			_shootsTaken = value;
		}
	}	
	
	public Slider SliderControl 
	{
		get
		{
			return _sliderControl;
		}
		set
		{
			_sliderControl = value;
		}
	}	
}
