/*
 * Runs the HUD for arcade levels. Start sets normal gravity and turns on the path triggers of the
 * selected level. It links every tagged pin to this HUD and sets the shared pin total. It then
 * places the static environment and shot count from the level's LevelProperties. Update shows
 * "pins down / total" and the shots taken. When the level ends it goes to the score screen, and
 * restart reloads the scene and opens boost selection.
 */
using UnityEngine;

public class HudControlsArcadeScreen : HudControlsScreen 
{
	public GameObject selectedLevel;
	public BELVONIAText pinCounterText;
	public BELVONIAText shootsCounterText;
	public Transform staticEnviroment;
	public FPLUIButton restartButton;
	/// <summary>
	/// Static, so it is shared across instances. It is null when no level is selected, and then
	/// Update leaves the shot counter alone.
	/// </summary>
	public static LevelProperties levelProperties;

	private float _arcadeBowlingGravity = -9.8f;
	private GameObject[] _pins;
	
	public override void Start() {

		Physics.gravity = new Vector3( 0, _arcadeBowlingGravity, 0);
		
		base.Start();
		
		// Every PathActivator and PathDeactivator under the selected level is marked available
		// before play starts.
		if(MenuManager.selectedLevelInstance)
		{			
			PathActivator[] pathActivators = MenuManager.selectedLevelInstance.GetComponentsInChildren<PathActivator>();			
			PathDeactivator[] pathDeactivators = MenuManager.selectedLevelInstance.GetComponentsInChildren<PathDeactivator>();	
			
			foreach(PathActivator pathActivator in pathActivators)
			{
				pathActivator.available = true;				
			}
			foreach(PathDeactivator pathDeactivator in pathDeactivators)
			{
				pathDeactivator.available = true;	
			}
		}

		// The pin total comes from the number of tagged pins. Each pin gets this HUD and has its
		// weight refreshed.
		_pins = GameObject.FindGameObjectsWithTag(Definitions.PIN_TAG);
		
		foreach (GameObject pin in _pins) {
			pin.GetComponent<Pin>().HudControls = this;
			pin.GetComponent<Pin>().UpdateWeight();
		}
		
		HudControlsScreen.numberOfPins = _pins.Length;
		levelProperties = MenuManager.selectedLevelInstance ? MenuManager.selectedLevelInstance.GetComponent<LevelProperties>() : null;
		staticEnviroment = GameObject.Find(Definitions.STATIC_ENVIRONMENT_NAME).transform;
		// Without LevelProperties the environment keeps its scene pose and numberShoots keeps its
		// previous value.
		if(levelProperties)
		{
			staticEnviroment.position = levelProperties.scenePosition;		
			staticEnviroment.rotation = Quaternion.Euler(levelProperties.sceneRotation);
			shootsCounterText.Text = levelProperties.numberShoots.ToString();
			HudControlsScreen.numberShoots = levelProperties.numberShoots;
		}
		
		if(restartButton)
		{
			restartButton.OnClick = OnButtonPressed;
		}
		mainCharater.GetBear().UpdateCharacter();
	}
	
	public override void OnLevelEnded() {
		if (_menuController) {			
			_menuController.Goto(MenuManager.Screens.SCORE);
		}
	}
	
	public override void Update() {	
		if(pinCounterText){
			// Both counters are static floats; for example, 3 pins down out of 10 reads "3 / 10".
			pinCounterText.Text = HudControlsScreen.pinCount + " / " + HudControlsScreen.numberOfPins;
		}
		if(shootsCounterText && levelProperties){
			shootsCounterText.Text = mainCharater.ShootsTaken+"";
		}
	}
	
	/// <summary>
	/// The restart scene depends on the current in-game mode. After restart is handled, the base
	/// dispatch still runs for pause, boost and cheat buttons.
	/// </summary>
	public override void OnButtonPressed(FPLUIButton sender) {
		if (sender == restartButton) {
			if(MenuManager.currentIngame == MenuManager.Ingames.ARCADE)
			{
				Application.LoadLevel("Ingame");
			}
			else
			{
				Application.LoadLevel("pb_10_pin_bowling_scene");
			}
			
			if (_menuController) {
				_menuController.Goto(MenuManager.Screens.BOOST_SELECT);
			}
		}
		base.OnButtonPressed(sender);
	}
	
	public override void ChangeBoost() {
		// Clears BoostSelectionScreen.createPrefab before going to the boost screen.
		BoostSelectionScreen.createPrefab = false;
		if (_menuController) {
			_menuController.Goto (MenuManager.Screens.BOOST_SELECT);
		}
	}
	
	public override void OnPauseButtonPress(FPLUIButton sender) {
		_menuController.Goto (MenuManager.Screens.PAUSE);
	}
	
	public override void SelectBoost(FPLUIButton sender) {
		_menuController.Goto (MenuManager.Screens.BOOST_SELECT);
	}
}
