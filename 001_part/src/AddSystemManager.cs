/*
 * Decides when to show a full-screen interstitial ad and pauses the game around it. Start calls
 * StartAdSystem, which hands the AdSystem names to the native binding and sets _started; nothing
 * else runs until then. CheckForNextAd compares the current frame against FramesForAds, and on a
 * match it sets StopDrag and calls ShowInterstitial, which mutes sound, sets timeScale to 0 and
 * shows a loading screen. Native callbacks (InterstitialReady, ResumeGame, ResumeGameJNI,
 * PauseGame, PauseGameJNI) remove the loading screen and restore time and sound. Update then
 * re-applies the audio one second after ResumeGame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AddSystemManager : MonoBehaviour 
{
	/// <summary>
	/// Seconds after ResumeGame before Update unmutes the sound a second time.
	/// </summary>
	private const float _timeToReturnAudio = 1.0f;
	
	public GameObject loadingInterstitialScreen;
	
	/// <summary>
	/// Lazily resolved by Singleton: the object tagged AD_SYSTEM_MANAGER if one exists, or else a
	/// new GameObject with this component.
	/// </summary>
	private static AddSystemManager _singleton;
	
	/// <summary>
	/// Set while an ad is pending or showing, and cleared by ResumeGame and ResumeGameJNI.
	/// </summary>
	private bool _stopDrag;

	private HashSet<int> _framesForAds;

	/// <summary>
	/// Armed by ResumeGame together with _currentTime, and consumed by Update.
	/// </summary>
	private bool _returnAudio;

	private bool _started;

	private float _currentTime;
	
	private GameObject _loadingScreenGameObject;
	
	/// <summary>
	/// Reset to 0 each time an interstitial is requested.
	/// </summary>
	public static int currentFramesPlayer = 0;
	
	private void Start() 
	{
		StartAdSystem();	
	}

	public bool StopDrag 
	{
		get 
		{
			return _stopDrag;
		}
		
		set 
		{
			_stopDrag = value;
		}
	}

	public static AddSystemManager Singleton
	{
		get
		{ 
			if (_singleton == null) 
			{  
				GameObject go = GameObject.FindGameObjectWithTag(Definitions.AD_SYSTEM_MANAGER); 
				if (go == null)
				{
					go = new GameObject("AdSystemManager");
					_singleton = go.AddComponent<AddSystemManager>();  
				}
				else
				{
					_singleton = GameObject.FindGameObjectWithTag(Definitions.AD_SYSTEM_MANAGER).GetComponent<AddSystemManager>();
				}
			}  
			return _singleton;  
		}  
	} 

	/// <summary>
	/// The setter rejects null, so once the getter has run it never returns null. An empty set
	/// means no frame ever shows an ad.
	/// </summary>
	public HashSet<int> FramesForAds
	{
		get 
		{
			if( _framesForAds == null )
			{
				_framesForAds = new HashSet<int>();
				// The getter falls back to the array saved in PlayerPrefs if the set was never
				// assigned. A first element equal to NO_ADS_SHOULD_BE_SHOWN, or an empty array,
				// leaves the set empty. If nothing was saved, frames 4 and 9 are used.
				Debug.LogWarning( "Frames for ads wasn't set by the message listener! Will try to use previously saved values..." );
				int[] framesBeforeAds = IntegerArraySaver.RetrieveArrayFromPlayerPrefsKey( Definitions.SHOW_ADS_BEFORE_FRAMES_SAVE_KEY );

				if( framesBeforeAds != null )
				{
					if( framesBeforeAds.Length > 0 && framesBeforeAds[ 0 ] != Definitions.NO_ADS_SHOULD_BE_SHOWN )
					{
						for( int i = 0; i < framesBeforeAds.Length; i++ )
						{
							Debug.Log( "Adding frame for add: " + framesBeforeAds[ i ] );
							_framesForAds.Add( framesBeforeAds[ i ] );
						}
					}
					else
					{
						Debug.Log( "Previous saved file indicates no ads to be shown" );
					}
				}
				else
				{
					Debug.LogWarning( "Couldn't retrieve old frames for ads from PlayerPrefs. Will use default values (5,10)" );
					_framesForAds.Add( 4 );
					_framesForAds.Add( 9 );
				}

			}
			return _framesForAds;
		}
		set 
		{
			if( value != null ) 
			{
				_framesForAds = value;

			}
			else
			{
				Debug.LogError( "Trying to set null value for _framesForAds of AddSystemManager. Value won't be set" );
			}

		}
	}
	/// <summary>
	/// A match requires an unpaid version, an active feature, a started system, a finished
	/// tutorial, a game still in progress and a turn below 2. In a two-player game the ad is tied
	/// to player 2's round while player 2 is on turn. Frame 0 is the exception: it is checked
	/// against player 1's round 0 while player 1 is on turn. For example, with frames {4, 9}, a
	/// single-player game shows an ad when player 1 reaches round 4 on turn 0 or 1.
	/// </summary>
	public void CheckForNextAd()
	{
		if ( !PaidVersionManager.IsPaidVersion && AdSystemDefinitions.Active && _started ) 
		{
			bool _showAdd = false;
			Game player1Game = RegularGameplayManager.Singleton.GetPlayer ( 0 ).PlayerGame;

			if( RegularGameplayManager.Singleton.GameType.Equals("mp") )
			{
				Game player2Game = RegularGameplayManager.Singleton.GetPlayer ( 1 ).PlayerGame;
				if (IsFrameWithAd ( player2Game.CurrentRound ) &&
					player2Game.CurrentTurn < 2 &&
					(TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP) &&
					!ScoreboardManager.Singleton.isGameFinished () &&
					RegularGameplayManager.Singleton.CurrentPlayer == RegularGameplayManager.Singleton.GetPlayer(1))
				{
					_showAdd = true;
				}
				else if ( player1Game.CurrentRound == 0 && IsFrameWithAd(0) && 
				    player1Game.CurrentTurn < 2 &&
				    (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP) &&
				    !ScoreboardManager.Singleton.isGameFinished () &&
				         RegularGameplayManager.Singleton.CurrentPlayer == RegularGameplayManager.Singleton.GetPlayer(0) )   
				{
					_showAdd = true;
				}
			}
			else
			{
				if (IsFrameWithAd ( player1Game.CurrentRound ) &&
					player1Game.CurrentTurn < 2 &&
					(TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP) &&
					!ScoreboardManager.Singleton.isGameFinished ()) 
				{
					_showAdd = true;
				}
			}
			
			if( _showAdd )
			{
				// Even after a frame matches, the ad is dropped in the OSX editor, without a
				// connection, or when ads were removed by purchase.
				if( Application.platform == RuntimePlatform.OSXEditor  || !PolarBowlerUtils.InternetConnectionAvailable() 
				   || InAppPurchasesManager.Singleton.AdRemoved ) {
					_showAdd = false;
				}
				
				if( _showAdd ) {
					StopDrag = true;
					ShowInterstitial();
					currentFramesPlayer =0;
				}
			}
		}
	}
	
	private void Update()
	{
		// Time.time stops advancing while timeScale is 0, so the one-second wait only counts after
		// ResumeGame has restored timeScale to 1.
		if (_started && AdSystemDefinitions.Active && _returnAudio && _currentTime + _timeToReturnAudio < Time.time) 
		{
			BELVONIASoundManager.Instance.IsMuted = false;
			BELVONIASoundManager.Instance.IsMusicMuted = false;
			BELVONIASoundManager.Instance.ResumeMusicBackground ();
			_returnAudio = false;
			Debug.Log("Audio returned");
		}
	}
	/// <summary>
	/// called by plugin when game need to return to previous state 
	/// IOS
	/// </summary>
	public void ResumeGame()
	{
		// timeScale is restored before _currentTime is read, so the delay measured in Update
		// starts from this moment.
		_returnAudio = true;
		Time.timeScale = 1;
		_currentTime = Time.time;
		StopDrag = false;
		BELVONIASoundManager.Instance.IsMuted = false;
		BELVONIASoundManager.Instance.IsMusicMuted = false;
		BELVONIASoundManager.Instance.ResumeMusicBackground ();
		DestroyLoadingScreen();
	}

	/// <summary>
	/// Undoes the same pause as ResumeGame but does not arm the delayed audio restore in Update.
	/// </summary>
	public void ResumeGameJNI(string pReason)
	{
		Time.timeScale = 1;
		BELVONIASoundManager.Instance.IsMuted = false;
		BELVONIASoundManager.Instance.IsMusicMuted = false;
		BELVONIASoundManager.Instance.ResumeMusicBackground ();
		StopDrag = false;
		DestroyLoadingScreen();
	}
	
	/// <summary>
	/// called by plugin when game need to stop 
	/// IOS
	/// </summary>
	public void PauseGame()
	{
		// Freezes physics and every timeScale-dependent update until a resume callback sets it
		// back to 1.
		Time.timeScale = 0;
	}

	public void PauseGameJNI(string pReason)
	{
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Starts the ad system and calls the start native method to enable the interstitial
	/// </summary>
	public void StartAdSystem()
	{
		// _started is set even without a connection, and only StartAddsSystem itself is skipped.
		// ShowInterstitial therefore re-checks the connection before showing anything.
		if( !PaidVersionManager.IsPaidVersion && AdSystemDefinitions.Active )
		{
			AddsSystemBinding.SetWTParameters( AdSystemDefinitions.PartnerName, AdSystemDefinitions.SiteName, AdSystemDefinitions.GameName );
			if( PolarBowlerUtils.InternetConnectionAvailable() )
			{
				AddsSystemBinding.StartAddsSystem();
			}

			_started = true;
		}
	}
	
	/// <summary>
	/// Shows the interstitial.
	/// </summary>
	private void ShowInterstitial()
	{
		// When the ad cannot be shown, the else branch calls ResumeGame, which clears the StopDrag
		// that CheckForNextAd set just before this call.
		if( AdSystemDefinitions.Active && _started  && PolarBowlerUtils.InternetConnectionAvailable() )
		{
			BELVONIASoundManager.Instance.IsMusicMuted = true;
			BELVONIASoundManager.Instance.IsMuted = true;
			BELVONIASoundManager.Instance.PauseMusicBackground ();
			Time.timeScale = 0;

			AddsSystemBinding.ShowInterstitial();
			ShowLoadingScreen();
		}
		else
		{
			ResumeGame();
		}
	}

	private bool IsFrameWithAd( int pCurrentFrame )
	{
		// Reading FramesForAds here may build the set from PlayerPrefs on first use.
		if (FramesForAds.Contains(pCurrentFrame)) {
			Debug.Log( "FRAME WITH AD! " + pCurrentFrame );
		}

		return FramesForAds.Contains(pCurrentFrame);
	}
	
	public void InterstitialReady(string pIsReady)
	{
		// The interstitial is about to cover the screen, so the placeholder loading screen is
		// removed.
		DestroyLoadingScreen();
	}
	
	/// <summary>
	/// Shows a loading window while the interstitial is not ready
	/// </summary>
	private void ShowLoadingScreen()
	{
		// Without an assigned prefab, no loading screen appears and the pause still applies. The
		// child path text/loadingText must exist in the prefab.
		if(loadingInterstitialScreen != null )
		{
			_loadingScreenGameObject = (GameObject) Instantiate( loadingInterstitialScreen );
			BELVONIAText loadingText = _loadingScreenGameObject.gameObject.transform.FindChild("text").FindChild("loadingText").GetComponent<BELVONIAText>();
			loadingText.gameObject.renderer.enabled = true;
		}	
	}
	
	
	/// <summary>
	/// Destroys the loading screen.
	/// </summary>
	private void DestroyLoadingScreen()
	{
		// Unity's bool test on an object is false both for null and for an already destroyed
		// object, so repeated callbacks do nothing.
		if( _loadingScreenGameObject ) Destroy( _loadingScreenGameObject );
	}
}
