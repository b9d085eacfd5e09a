/*
 * Base Unity component for menu screens: Start runs the virtual Initialize, and subclasses
 * override the Enter, Exit and scene hooks. Intro and outro playback is driven by labels on an
 * optional animated sprite: Enter and PlayOutroScene jump to the "intro" or "outro" label, and
 * IntroSceneEnded or OutroSceneEnded report completion when the sprite's current label reaches the
 * matching "_ended" label. A missing sprite or label makes a scene count as ended at once, so
 * callers polling these checks never wait on it. Protected helpers reset the gameplay, boost and
 * scoreboard singletons and the camera path for subclasses.
 */
using UnityEngine;

public class PolarBowlerMenuScreen :  MonoBehaviour {
	
	protected const float DEFAULT_MUSIC_VOL = 0.5f;
	protected const float DEFAULT_SFX_VOL = 0.5f;
	
	private const string _introSceneLabel = "intro";
	private const string _introSceneEndedLabel = "intro_ended";
	
	private const string _outroSceneLabel = "outro";
	private const string _outroSceneEndedLabel = "outro_ended";
	private const string _idleLabel = "idle";
	
	private const string MAIN_CAMERA = "Main Camera";

	/// <summary>
	/// Not assigned here; it is set through MenuController and must be set before a subclass calls
	/// Goto on it.
	/// </summary>
	protected MenuManager _menuController;
	public BELVONIAAnimatedSprite _animatedSprite;
	
	public BELVONIAAnimatedSprite AnimatedSprite {
		get {
			if(!_animatedSprite) {
			}
			return _animatedSprite;
		}
		set {
			_animatedSprite = value;
		}
	}
	
	public MenuManager MenuController {
		get {
			return _menuController;
		}
		set {
			_menuController = value;
		}
	}
	protected static bool _cheatEnable = true;
	public BoostManager boostManager;
	
	/// <summary>
	/// Initialize runs only through this method, so an override of Start that skips base.Start also
	/// skips Initialize.
	/// </summary>
	public virtual void Start() { 
		
		Initialize();
	}
	
	public virtual void Update() {
	}
	
	public virtual void Initialize() {
		
	}
	
	protected virtual void OnButtonPressed(FPLUIAnimatedButton pSender) {
		;
	}
	
	public virtual void Enter() {
		// The bool cast uses Unity's object test, so a destroyed sprite counts as absent just like
		// null.
		if ( (bool) AnimatedSprite && AnimatedSprite.Labels.ContainsKey( _introSceneLabel ) ) {
			_animatedSprite.GotoAndPlay( _introSceneLabel );	
		}
	}
	/// <summary>
	/// Returns false only while the sprite has an "intro_ended" label and is on another label; with
	/// no sprite it returns true on the first call.
	/// </summary>
	public virtual bool IntroSceneEnded() {
		bool hasEnded = true;
		
		if ( (bool) AnimatedSprite && AnimatedSprite.Labels.ContainsKey( _introSceneEndedLabel ) ) {
			hasEnded = AnimatedSprite.GetCurrentLabel() == _introSceneEndedLabel;
			
			if ( hasEnded ) {
			}
		}		
		
		return hasEnded;
	}
	
	public virtual void EnterIdleMode() {
		
	}
	
	public virtual void Exit() {
		// Removes the whole screen object; Unity carries out the destruction at the end of the
		// frame.
		Destroy( gameObject );	
	}
	
	public virtual void PlayOutroScene() {
		if ( (bool) AnimatedSprite && AnimatedSprite.Labels.ContainsKey( _outroSceneLabel ) ) {
			_animatedSprite.GotoAndPlay( _outroSceneLabel );
		}
	}
	
	public virtual bool OutroSceneEnded() {
		bool hasEnded = true;
		
		if ( (bool) AnimatedSprite && AnimatedSprite.Labels.ContainsKey( _outroSceneEndedLabel ) ) {
			hasEnded = _animatedSprite.GetCurrentLabel() == _outroSceneEndedLabel;
			
			if ( hasEnded ) {
			}
		}	
		
		return hasEnded;
	}

	protected void ReturnMenuCameraMovement()
	{
		// Players are reset before the camera on the object tagged "Main Camera" returns to its
		// main path, and the scoreboard is hidden last.
		RegularGameplayManager.Singleton.ResetPlayers();
		GameObject.FindGameObjectWithTag( MAIN_CAMERA ).GetComponent<SinglePath>().ReturnToMainPath();
		RegularGameplayManager.Singleton.DisableScoreboard();
	}

	//Mueve la camara al siguiente del nivel para disparar.
	protected void GotoBearCameraPosition()
	{
		// The scoreboard is shown first; a new camera point is added only while the static
		// SinglePath.updatePath flag is set.
		RegularGameplayManager.Singleton.EnableScoreboard();
		if(SinglePath.updatePath)
		{
			GameObject.FindGameObjectWithTag( MAIN_CAMERA ).GetComponent<SinglePath>().AddNewPoint();
		}	
	}
	
	
	protected void ResetGame() 
	{
		// Clears the boost choice by selecting the NONE boost and marking nothing as selected
		// before the game state and scoreboard are reset.
		BoostManager.Singleton.SelectedBoost = BoostManager.Singleton.GetBoost ( Boost.POWER_TYPE.NONE );
		BoostManager.Singleton.IsBoostSelected = false;
		RegularGameplayManager.Singleton.ResetGameState();
		ScoreboardManager.Singleton.EnableScoreBoard();
		ScoreboardManager.Singleton.ResetScoreboard();
		
		// The player name is shown on the scoreboard only in multiplayer games.
		if ( !RegularGameplayManager.Singleton.IsSinglePlayer )
		{
			ScoreboardManager.Singleton.EnablePlayerName();
		}
		
		GameObject character = GameObject.FindGameObjectWithTag( Definitions.PLAYER_TAG ); 
		// Each lookup is skipped when the tagged object or its component is absent, so a partial
		// scene does not stop the reset.
		if ( character != null && character.GetComponent<Character>() ) {
			character.GetComponent<Character>().Restart();
		}
		
		GameObject cratesController = GameObject.FindGameObjectWithTag( Definitions.CRATE_CONTROLLER_TAG );
		if ( cratesController != null && cratesController.GetComponent<CratesController>() ) {
			cratesController.GetComponent<CratesController>().GameFinished();
		}
		
	}
}
