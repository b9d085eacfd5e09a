/*
 * Tracks the tutorial step, stored as an integer in PlayerPrefs, and shows a gesture prefab for
 * it. Awake loads the saved state and treats any value other than the finished step as a fresh
 * start. After PauseGameAfterShoot hands over the bear's transform, Update freezes time once the
 * bear passes a z threshold during a steering step and starts the gesture, picked by index from
 * gestures.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	private const string GESTURE_ANIMATION = "gesture";
	/// <summary>
	/// Index into gestures used for steering steps when the slide control scheme is selected.
	/// </summary>
	private const int SLIDER_GESTURE = 5;
	private const string TUTORIAL_MANAGER = "TutorialManager";
	private const float STOP_Z_POSITION = 60.0f;

	/// <summary>
	/// Indexed by step number, so its order must follow TUTORIAL_STEPS or the AmazonTV mapping. For
	/// example, PC_KEY_STEP uses element 8.
	/// </summary>
	public List<GameObject> gestures;
	/// <summary>
	/// Values are saved as integers in PlayerPrefs, so reordering or inserting entries changes what
	/// saved progress means.
	/// </summary>
	public enum TUTORIAL_STEPS{PULL_BACK_STEP, LEFT_RIGHT_STEP_01, LEFT_RIGHT_STEP_02, STEER_STEP, 
						  CRATE_STEP, BOOST_STEP, BUY_CRATE_STEP, SLOW_STEER_STEP,
						  PC_KEY_STEP, PC_MOUSE_STEP, AMAZON_SLINGSHOT_STEP,
						  AMAZON_LEFT_RIGHT_STEP, AMAZON_SLINGSHOT_GAMEPAD_STEP,
						  AMAZON_LEFT_RIGHT_GAMEPAD_STEP, FISNISHED_STEP};

	
	private static TutorialManager _singleton;
	private float _animationTime = 0.0f;
	private float _timer = 0.0f;
	
	private Transform _bear;
	private bool _gamePaused = false;
	private bool _stopBear = false;
	private bool _testMode = false;
	private TUTORIAL_STEPS _currentPhase;
	private GameObject _currentAnimation;
	
	public TUTORIAL_STEPS CurrentPhase
	{
		get
		{
			return _currentPhase;	
		}
		set
		{
			_currentPhase = value;	
		}
	}
	
	public GameObject CurrentAnimation
	{
		get
		{
			return _currentAnimation;	
		}
		set
		{
			_currentAnimation = value;	
		}
	}

	
	public bool GamePaused
	{
		get 
		{ 
			return _gamePaused;	
		}
		set 
		{ 
			_gamePaused = value;	
		}
	}

	private void Awake()
	{
		// Check if the current save file has a tutorial state parameter
		if(!PlayerPrefs.HasKey(Definitions.TUTORIAL_STATE))
		{
			// Since there is no tutorila phase parameter in the save file, 
			// we have to create it by initializing it as zero (the not started phase)
			PlayerPrefs.SetInt(Definitions.TUTORIAL_STATE, 0);
		}

		if(_testMode)
		{
			PlayerPrefs.SetInt(Definitions.TUTORIAL_STATE, 0);	
			_gamePaused = false;
		}

		// Only a saved finished value is kept, and that case also sets _gamePaused. Any other
		// saved step restarts at PULL_BACK_STEP.
		if(PlayerPrefs.GetInt(Definitions.TUTORIAL_STATE) == (int)TUTORIAL_STEPS.FISNISHED_STEP)
		{
			_currentPhase = TUTORIAL_STEPS.FISNISHED_STEP;
			_gamePaused = true;
		}
		else
		{
			_currentPhase = TUTORIAL_STEPS.PULL_BACK_STEP;
		}
	}

	void Update ()
	{
		if(_bear != null)
		{
			if(_bear.position.z > STOP_Z_POSITION)
			{
				if(_currentPhase == TutorialManager.TUTORIAL_STEPS.STEER_STEP 	   || 
				   _currentPhase == TutorialManager.TUTORIAL_STEPS.SLOW_STEER_STEP ||
				   _currentPhase == TutorialManager.TUTORIAL_STEPS.PC_MOUSE_STEP   ||
				   _currentPhase == TutorialManager.TUTORIAL_STEPS.PC_KEY_STEP
					)
				{
					// _stopBear makes the freeze happen once per PauseGameAfterShoot call. A
					// timeScale of 0 stops scaled game time until something raises it again.
					if(_stopBear == true)
					{
						_stopBear = false;
						_gamePaused = true;
						Time.timeScale = 0.0f;
						
						StartGestureAnimation();
					}
				}
			}
		}
	}
	
	public static TutorialManager Singleton
	{
		get
		{
			if(_singleton == null)
			{
				GameObject singletonObject = GameObject.FindGameObjectWithTag(Definitions.TUTORIAL_MANAGER_TAG);
				
				if(singletonObject == null)
				{
					singletonObject = new GameObject(TUTORIAL_MANAGER);
					
					// AddComponent runs Awake on the new component at once, so a created manager
					// still loads the saved step.
					_singleton = singletonObject.AddComponent<TutorialManager>();
				}
				else
				{
					_singleton = GameObject.FindGameObjectWithTag(Definitions.TUTORIAL_MANAGER_TAG).GetComponent<TutorialManager>();
				}
			}
			
			return _singleton;
		}
	}
	
	// PUBLIC METHODS //
	public void StartGestureAnimation()
	{
		AnalyticsTracking.Singleton.TutorialStepEvent(_currentPhase.ToString());
		
		if(_currentAnimation != null)
		{
			// The previous gesture is destroyed first, so a new step does not leave the old one on
			// screen.
			Destroy(_currentAnimation);
		}	
			
		if(_currentPhase == TUTORIAL_STEPS.STEER_STEP 	   		  || 
		   _currentPhase == TUTORIAL_STEPS.SLOW_STEER_STEP  	  || 
		   _currentPhase == TUTORIAL_STEPS.PC_MOUSE_STEP		  ||
		   _currentPhase == TUTORIAL_STEPS.PC_KEY_STEP 
			)
		{
			// Steering steps with the slide scheme all share the slider gesture, whatever their
			// own index.
			if(HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.SLIDE)
			{
				_currentAnimation = (GameObject)GameObject.Instantiate(gestures[SLIDER_GESTURE]);
				return;
			}
		}
			
		int tutorialStep = (int)_currentPhase;
		
		if(BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.AmazonTV) {
			// On AmazonTV the helper maps the step to another step, and that step's number is used
			// as the index.
			tutorialStep = (int)AmazonTutorialManagerHelper.AmazonStepForTutorialStep(_currentPhase);
		}
		
		_currentAnimation = (GameObject)GameObject.Instantiate(gestures[tutorialStep]);
	}
	
	public void StopGestureAnimation()
	{
		if(_currentAnimation != null)
		{
			// The field is not cleared, but a destroyed object compares equal to null under
			// Unity's overloaded ==, so later checks here still skip it.
			Destroy(_currentAnimation);
		}
	}
	
	public void HideGestureAnimation()
	{
		if(_currentAnimation != null)
		{
			_currentAnimation.SetActiveRecursively(false);
		}
	}

	public void ShowGestureAnimation()
	{
		if(_currentAnimation != null)
		{
			_currentAnimation.SetActiveRecursively(true);
		}
	}
	
	public void PauseGameAfterShoot(Transform pBear)
	{
		// Only records the bear and arms the pause; Update does the freezing once the bear crosses
		// the threshold.
		_bear = pBear;
		_stopBear = true;
	}
	
} // TutorialManager
