/*
 * Runs the HUD for arcade levels played from the level editor. Start links each tagged pin that
 * has a Pin component to this HUD and records the pin total, or records zero when no pins were
 * found. Restart resets the time scale, marks paths for update, saves the editor screen and
 * reloads the preview scene. Pause, boost change and level end go to the editor pause, editor and
 * score screens. PinDown only counts pins, with no scoreboard update.
 */
using UnityEngine;

public class HudControlsEditorArcade : HudControlsScreen
{
	public GameObject selectedLevel;
	public BELVONIAText pinCounterText;
	public BELVONIAText shootsCounterText;
	public static LevelProperties levelProperties;
	public FPLUIButton restartButton;

	private GameObject[] _pins;
	
	public override void Start(){
		base.Start();
		_pins = GameObject.FindGameObjectsWithTag(Definitions.PIN_TAG);
		// With no pins array the static total is set to 0, so the counter reads "0 / 0".
		if(_pins != null){
			foreach (GameObject pin in _pins) {
				Pin aPin = pin.GetComponent<Pin>();
				if(aPin != null){
					aPin.HudControls = this;
					aPin.UpdateWeight();
				}
			}
			HudControlsScreen.numberOfPins = _pins.Length;
		}else{
			if(Debug.isDebugBuild){
				Debug.LogWarning("There are no pins to collect on the scene");
			}
			HudControlsScreen.numberOfPins = 0;
		}
		
		if(restartButton){
			restartButton.OnClick = OnButtonPressed;
		}
		mainCharater.GetBear().UpdateCharacter();
	}
	
	/// <summary>
	/// Sets the shared shot count and shows it right away.
	/// </summary>
	public void SetNumberOfShoots(int shoots){
		HudControlsScreen.numberShoots = shoots;
		shootsCounterText.Text = HudControlsScreen.numberShoots+"";
	}
	
	public override void OnLevelEnded() {
		if (_menuController) {			
			_menuController.Goto(MenuManager.Screens.SCORE);
		}
	}
	
	public override void Update() {	
		if(pinCounterText){
			pinCounterText.Text = HudControlsScreen.pinCount + " / " + HudControlsScreen.numberOfPins;
		}
		if(shootsCounterText && levelProperties){
			shootsCounterText.Text = mainCharater.ShootsTaken+"";
		}
	}
	
	public override void OnButtonPressed(FPLUIButton sender) {
		if (sender == restartButton) {
			// Time scale is reset before the reload, so the preview scene starts at normal speed.
			Time.timeScale = 1f;
			SinglePath.updatePath = true;
			MenuManager.saveScreen = MenuManager.Screens.INGAME_EDITOR_SCREEN;
			Application.LoadLevel("pb_arcade_bowling_preview");
		}
	}
	
	public override void ChangeBoost() {
		BoostSelectionScreen.createPrefab = false;
		if (_menuController) {
			_menuController.Goto (MenuManager.Screens.INGAME_EDITOR_SCREEN);
		}
	}
	
	public override void OnPauseButtonPress(FPLUIButton sender) {
		_menuController.Goto (MenuManager.Screens.EDITOR_PAUSE_SCREEN);
	}
	
	public override void SelectBoost(FPLUIButton sender) {

	}
	
	/// <summary>
	/// The score reaches the scorecard screen through a static field set before the screen switch.
	/// </summary>
	public void ShowScoreCardWithScore(int score){
		ArcadeScoreCardMenuScreen.scoreToDisplay = score;
		_menuController.Goto(MenuManager.Screens.ARCADE_SCORECARD_SCREEN);
	}
	
	public override void ShowScoreCard(int pNumberOfPlayers) {		
		_menuController.Goto(MenuManager.Screens.ARCADE_SCORECARD_SCREEN);		
	}
	
	/// <summary>
	/// Replaces the base PinDown, which would also write the count to the scoreboard.
	/// </summary>
	public override void PinDown() {
		HudControlsScreen.pinCount++;
	}
}
