/*
 * Runs the HUD for regular bowling. Start sets a stronger gravity, sets up the bumper or boost
 * button and binds four gamepad buttons (B pause, Y promo crate, X purchased crates, A choose
 * boost). Update then runs every frame. It spawns a promotional crate once, hides the active HUD
 * button while the bear is being dragged or shot, refreshes the boost count, and turns the crate
 * button and its tutorial gesture on or off. Exit removes the same four gamepad delegates and
 * destroys the promo crate. ValidateButtonPosition and the popup share _stopDrag, which blocks
 * dragging while the "crate already on lane" popup is open.
 */
using UnityEngine;
using System.Collections;

public class HudControlRegularScreen : HudControlsScreen 
{
	private ScoreboardManager _scoreboardManager;
	public PurchasedCratesHudButton purchasedCratesButton;
	public BELVONIAText playerName;
	public FPLUIButton chooseBoostButton;
	public GameObject freeCrateAnimation;
	public BELVONIAText boostCollectedNumber;
	/// <summary>
	/// The one HUD button hidden while the bear is shooting or dragging. It is the bumper button on
	/// a first-time game, or the boost button once EnableBoostButton runs.
	/// </summary>
	private GameObject _hudButton;
	/// <summary>
	/// Written into the global Physics.gravity in Start. It stays in force until another screen
	/// sets gravity again; the arcade screen uses -9.8.
	/// </summary>
	private float _regularBowlingGravity = -18.8f;
	private FPLUIButton _bumpersUIButton;
	/// <summary>
	/// Set by ShowSelectedBoost when no boost is selected. The next Update reads it once to rewrite
	/// the boost count text, then clears it.
	/// </summary>
	private bool _updateBoostNumber;
	private GameObject _promoCrateInstance;
	/// <summary>
	/// Lets Update spawn the promo crate at most once per Start, because Update clears it as soon
	/// as the instance is created.
	/// </summary>
	private bool _showFreeCrate = true;
	/// <summary>
	/// When true, showing _hudButton again after a shot also hides the boost count label.
	/// </summary>
	private bool _boostSelected;
	/// <summary>
	/// Escape-key pausing in Update waits for this flag, which Start sets only after its button
	/// setup.
	/// </summary>
	private bool _startFinished;

	public override void Start()
	{		
		// Runs before base.Start so that BrandBoostManager.campaignAvailable is ready for the
		// promo-crate check in Update.
		BrandBoostManager.Singleton.CheckForCampaign();		
		_showFreeCrate = true;
		Physics.gravity = new Vector3(0, _regularBowlingGravity, 0);		
		base.Start();
		
		mainCharater.GetBear().UpdateCharacter();
		
		// Otherwise the bumper button is hidden for good. On a first-time game it becomes
		// _hudButton, which replaces any boost button that EnableBoostButton assigned during
		// base.Start.
		if (!mainCharater.IsFirstTimeGame()) 
		{
			bumperButton.SetActiveRecursively(false);			
		}else{
			_hudButton = bumperButton;			
		}
		
		// Kept for the hit test in ValidateButtonPosition, even when the bumper object has been
		// hidden.
		_bumpersUIButton = bumperButton.GetComponent<FPLUIButton>();
		purchasedCratesButton.OnClick += PurchasedCratesButtonClicked;	
		
		_startFinished = true;
		
		// The crate button is only usable at the BUY_CRATE tutorial step or after the tutorial
		// ends. Update repeats this check every frame.
		if(TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.BUY_CRATE_STEP 
			&& TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP){
			purchasedCratesButton.Activate(false);
		}
		
		// The coroutine waits one frame and then removes these three buttons from the navigator.
		// They are then reached only through the gamepad delegates bound below.
		StartCoroutine(UnsubscribeButtons());
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, ControllerPauseButtonPressed);
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_Y, ControllerBrandboostButtonPressed);
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_X, ControllerPurchaseCratesButtonPressed);
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_A, ControllerChooseBoostButtonPressed);
	}
	
	private IEnumerator UnsubscribeButtons()
	{
		yield return null;

		SelectableComponentNavigatorManager.Instance.Unsubscribe(pauseButton);
    	SelectableComponentNavigatorManager.Instance.Unsubscribe(purchasedCratesButton);
    	SelectableComponentNavigatorManager.Instance.Unsubscribe(chooseBoostButton);
	}
	
	private void ControllerPauseButtonPressed(JoystickButtons pButton)
	{
		// Uses the same guards as a touch, so a hidden or disabled pause button ignores the
		// gamepad.
		if(pauseButton != null)
		{
			if(pauseButton.gameObject.active && !pauseButton.IsDisable)
			{
				OnPauseButtonPress(pauseButton);
			}
		}
	}
	
	private void ControllerPurchaseCratesButtonPressed(JoystickButtons pButton)
	{
		if(purchasedCratesButton != null)
		{
			if(purchasedCratesButton.gameObject.active && !purchasedCratesButton.IsDisable)
			{
				PurchasedCratesButtonClicked(purchasedCratesButton);
			}
		}
	}
	
	private void ControllerBrandboostButtonPressed(JoystickButtons pButton)
	{
		// Y only works while a promo crate exists. It calls that crate's own button handler
		// directly, as a tap would.
		if(_promoCrateInstance != null)
		{
			FPLUIButton button = _promoCrateInstance.GetComponent< FPLUIButton >();
			if(button != null)
			{
				button.OnClick(button);
			}
		}
	}
	
	private void ControllerChooseBoostButtonPressed(JoystickButtons pButton)
	{
		if(chooseBoostButton.gameObject.active && !chooseBoostButton.IsDisable)
		{
			SelectBoost(chooseBoostButton);
		}
	}

	/// <summary>
	/// At the BUY_CRATE tutorial step, a click ends the tutorial and saves the FISNISHED state to
	/// PlayerPrefs. Next, if the player owns crates, either one is placed on the lane or, when a
	/// crate is already there, a popup is shown. With no crates owned, the player is sent to the
	/// purchase screen.
	/// </summary>
	private void PurchasedCratesButtonClicked(FPLUIButton pSender)
	{		
		if(TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.BUY_CRATE_STEP){
			TutorialManager.Singleton.StopGestureAnimation();
			
			TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
        	PlayerPrefs.SetInt(Definitions.TUTORIAL_STATE, (int)TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP);	
		}	
		if(CrateInventoryManager.Instance.HasPurchasedCrates())
		{
			if(mainCharater.cratesController.IsCrateOnLane())
			{
				PBPopup popup = new PBPopup(BELVONIALocalizer.LocalizeText("GetCrate1Text"), BELVONIALocalizer.LocalizeText("GetCrate2Text"));				
				// While true, ValidateButtonPosition returns false, so no drag starts until
				// OnPopupHidden clears it.
				_stopDrag = true;
				popup.Show();
				popup.OnPopupHidden += OnPopupHidden;
			}
			else
			{
				mainCharater.cratesController.CreatePurchasedCrate();
			}
		}
		else
		{
			_menuController.Goto(MenuManager.Screens.PURCHASE_CRATES_SCREEN);
		}
	}
	
	public void OnApplicationPause(bool pause)
	{
		// Runs only on resume (pause false) and only if the pause button is usable. The pause menu
		// then opens if there is no character or the bear is mid-shot.
		if(!pause && pauseButton.gameObject != null && pauseButton.gameObject.active && pauseButton.enabled && !pauseButton.IsDisable)
		{
			if(mainCharater == null || mainCharater.IsShooting())
			{
				OnPauseButtonPress(pauseButton);
			}
		}
	}

	public override void DestroyFreeCrate()
	{
		Destroy(_promoCrateInstance);
	}
	
	public override void Update () 
	{	
		// Spawns the promo crate once all of these hold: a campaign is available, the crate was
		// not yet shown since Start, the banner is not hidden for the session, the tutorial is
		// finished, the game type is "sp" and the bear has not been shot.
		if(BrandBoostManager.campaignAvailable && _showFreeCrate && !BrandBoostManager.Singleton.HideBannerThisSession 
			&& TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP
			&& RegularGameplayManager.Singleton.GameType.Equals("sp") && !RegularGameplayManager.Singleton.BearShot)
		{
			_showFreeCrate = false;
			Debug.Log("Instantiante banner");
			_promoCrateInstance = (GameObject)Instantiate(freeCrateAnimation);
		}	
		
		// The active checks mean SetActiveRecursively runs only when the state actually changes,
		// not on every frame of a shot or drag.
		if (mainCharater.IsShooting()) {		
			if ( _hudButton && _hudButton.active)
			{
				_hudButton.SetActiveRecursively(false);
			}
		}
		else if(mainCharater.IsDragging() ) {			
			if ( _hudButton && _hudButton.active)
			{
				_hudButton.SetActiveRecursively(false);
			}
		}		
		else if( _hudButton && !_hudButton.active)
		{				
			_hudButton.SetActiveRecursively(true);	
			
			// Re-showing the button recursively would also show the count label, so it is hidden
			// again when a boost is chosen.
			if(_boostSelected)
			{
				boostCollectedNumber.gameObject.SetActiveRecursively(false);
			}				
		}
		
		// Consumes the flag so the text is rebuilt once per ShowSelectedBoost call, not every
		// frame.
		if(_updateBoostNumber)
		{
			_updateBoostNumber = false;
			if(boostCollectedNumber)
			{
				boostCollectedNumber.Text = "" + RegularGameplayManager.Singleton.CurrentPlayer.GetTotalAmountOfBoost();
			}
		}			
		
		if( _startFinished
			&& Input.GetKeyUp(KeyCode.Escape) 
			&& pauseButton.gameObject.active 
			&& pauseButton.enabled  
			&& !pauseButton.IsDisable) 
		{
			OnPauseButtonPress(pauseButton);
		}
		
		// The crate button and the tutorial gesture are disabled together while the bear is being
		// dragged or shot, and enabled together otherwise.
		if (mainCharater && (mainCharater.IsShooting () || mainCharater.IsDragging ())) {
			purchasedCratesButton.Activate (false);
			if(TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.BUY_CRATE_STEP){
				TutorialManager.Singleton.HideGestureAnimation();
			}
		} else {
			purchasedCratesButton.Activate (true);
			if(TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.BUY_CRATE_STEP){
				TutorialManager.Singleton.ShowGestureAnimation();
			}
		}

		// Must follow the block above: outside the BUY_CRATE and finished steps it overrides the
		// Activate(true) given there.
		if(TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.BUY_CRATE_STEP 
			&& TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP){
			purchasedCratesButton.Activate(false);
		}
		
		MenuManager.ToggleFullScreen();
	}
	
	#region Properties
	
	/// <summary>
	/// Falls back lazily to ScoreboardManager.Singleton when nothing has been assigned.
	/// </summary>
	public ScoreboardManager Scoreboard
	{
		get
		{
			if (_scoreboardManager == null)
			{
				_scoreboardManager = ScoreboardManager.Singleton; 
			}
			return _scoreboardManager; 
		}
		set
		{
			_scoreboardManager = value; 
		}
	}

	#endregion
	
	#region Public Methods
	
	/// <summary>
	/// Replaces the base behaviour, which restores the character. Here only the shot counter is
	/// reset to 0.
	/// </summary>
	public override void OnLevelEnded() {
		mainCharater.ShootsTaken = 0;
	}

	public override void Exit()
	{
		// DestroyImmediate removes the promo crate at once, before the base Exit deactivates the
		// controls.
		if(_promoCrateInstance){
			DestroyImmediate(_promoCrateInstance);
		}
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, ControllerPauseButtonPressed);
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_Y, ControllerBrandboostButtonPressed);
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_X, ControllerPurchaseCratesButtonPressed);
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_A, ControllerChooseBoostButtonPressed);
		base.Exit();
	}

	public override void ActivateControls ()
	{
		// A promo crate left on screen is removed before the controls are turned back on.
		if(_promoCrateInstance){
			DestroyImmediate(_promoCrateInstance);
		}
		base.ActivateControls ();
	}


	#endregion
	
	#region Private&Protected Methods

	/// <summary>
	/// Besides opening the pause screen, this hides the scoreboard and the player name.
	/// </summary>
	public override void OnPauseButtonPress(FPLUIButton sender) {		
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);	
		_menuController.Goto(MenuManager.Screens.PAUSE);	
		ScoreboardManager.Singleton.DisableScoreBoard();
        ScoreboardManager.Singleton.DisablePlayerName();
        RegularGameplayManager.Singleton.IsGameStarted=true;
	}

	public override void OnCheatButtonPress(FPLUIButton sender) {
		// Uses the _pinManager field directly. base.Start fills it through MyPinManager, so this
		// needs Start to have run.
		_pinManager.DownAllPins();
	}

	public override void ChangeBoost() {
		
	}

	public override void SelectBoost(FPLUIButton sender){
		// The boost screen opens only before a throw, meaning the bear is neither shooting nor
		// already shot.
		if (!mainCharater.IsShooting() && !mainCharater.BearWasShoot()) {
			_menuController.Goto (MenuManager.Screens.BOOST_SELECT);
		}
	}

	public override void DisableBoostButton() {
		if (chooseBoostButton) {	
			chooseBoostButton.gameObject.SetActiveRecursively (false);
		}
	}

	public override void EnableBoostButton() {
		if (chooseBoostButton) {			
			chooseBoostButton.gameObject.SetActiveRecursively (true);
			// The boost button becomes the button that Update hides during shots.
			_hudButton = chooseBoostButton.gameObject;
		}
	}

	/// <summary>
	/// The argument is not used. The sprite frame comes from BoostManager's selected boost label,
	/// or from "choose_boost" when there is none; the none case also schedules a boost-count
	/// refresh in Update.
	/// </summary>
	public override void ShowSelectedBoost(string pSelectedBoost) {
		if (chooseBoostButton != null && BoostManager.Singleton.SelectedBoost != null) {			
			chooseBoostButton.GetComponent< BELVONIAAnimatedSprite >().GotoAndStop (BoostManager.Singleton.SelectedBoost.boostLabel);
			_boostSelected = true;
		}else{
			_updateBoostNumber = true;
			chooseBoostButton.GetComponent< BELVONIAAnimatedSprite >().GotoAndStop ("choose_boost");
			_boostSelected = false;
		}
	}
	
	/// <summary>
	/// Returns false for a touch on any HUD control: boost, pause, bumper, scoreboard, crates, or
	/// the slider in SLIDE mode. Otherwise it returns true unless _stopDrag is set. For example, a
	/// tap inside the pause sprite returns false before any drag check is made.
	/// </summary>
	public override bool ValidateButtonPosition(Vector3 pPosition)
	{
		if(chooseBoostButton.Sprite.HitTest(pPosition))
		{ // IN SELECT BOOST BUTTON AREA
			return false;
		}
		if(pauseButton.Sprite.HitTest(pPosition))
		{ // IN PAUSE AREA
			return false;
		}
		if(_bumpersUIButton.Sprite.HitTest(pPosition))
		{ // IN BUMPERS AREA
			return false;
		}
		if(scoreScrollerArea && scoreScrollerArea.HitTest(pPosition))
		{ // IN SCOREBOARD AREA
			return false;
		}
		if(purchasedCratesButton && purchasedCratesButton.Sprite.HitTest(pPosition))
		{ // IN PURCHASED CRATES BUTTON
			return false;
		}
		if(selectedControl == HudControlsScreen.ControlsScheme.SLIDE)
		{ // In Slide Area
			if(_sliderControl && _sliderControl.IsOnSliderArea(pPosition))
			{
				return false;
			}
		}
		return !_stopDrag;
	}

	public override void MoveToCurrentFrameScore(int pCurrentRound)
	{
		ScoreboardManager.Singleton.gameObject.GetComponent<ScrollManager>().MoveToCurrentFrame(pCurrentRound);
	}

	private void OnGUI() {
		// In SLIDE mode the slider shows only while shooting and not dragging. In every other mode
		// it stays hidden.
		if(selectedControl == HudControlsScreen.ControlsScheme.SLIDE)
		{ // SLIDE IN BOTTON
			if(mainCharater && (mainCharater.IsDragging() || !mainCharater.IsShooting()))
			{
				_sliderControl.HideControls();
			}				
			else
			{					
				_sliderControl.ShowControls();
			}			
		}else{
			_sliderControl.HideControls();			
		}
	}
	
	private void OnPopupHidden(PBPopup pSender)
	{
		// Re-enables dragging once the "crate on lane" popup closes.
		_stopDrag = false;
	}
	
	#endregion
}
