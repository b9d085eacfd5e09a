/*
 * Drives the visible bear-and-tube character: it swaps which tube and bear model are shown
 * according to the selected boost, plays animations by enum position, and toggles particle
 * effects. Clip names are read once per model into lists, and ChangeAnimation maps a
 * BEAR_ANIMATION value to the clip at that index in the current list. Inflate and Deinflate only
 * set a target scale and position, and Update eases the current tube and bear toward them every
 * frame. PlayKinematicAnimation opens a timed window during which ChangeAnimation does nothing,
 * and RotateTo pairs with IsDoneRotatingBack through an iTween completion callback.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

public class BearTube : MonoBehaviour
{
	/// <summary>
	/// Each value is used as an index into the clip-name lists, so its position must match the
	/// order in which the models' Animation components enumerate their clips; for example
	/// STEER_RIGHT is 2 and selects the third clip.
	/// </summary>
	public enum BEAR_ANIMATION
	{
		IDLE = 0,
		STEER_LEFT,
		STEER_RIGHT,
		HANDS_UP,
		COVER_EYES,
		LEAN_BACK,
		LEAN_FORWARD,
		EARS_DOWN,
		SCOOCH_BACK,
		SNOW_BALL_THROW,
        BALLOON_POP
	}

    public Transform pinCollider;
	public Transform balloonPopTube;
	public Transform inflateTube;
	public Transform jetPackTube;
	public Transform regularTube;

	public GameObject balloon;
	public GameObject snowBall;

	public GameObject snowParticlesAnimation;
	public GameObject jetFireParticlesAnimation;
	public GameObject balloonPopParticlesAnimation;
    public GameObject backSnowParticlesAnimation;
	public GameObject splashPaticlesAnimation;
	public GameObject velocityEffectAnimation;
	
	public GameObject crateCollectAnimation;
	public GameObject crateCollectHighDefAnimation;
	public GameObject shadowEffect;

	public Renderer bearRenderer;
	public Renderer inflateBearRenderer;
	public Renderer balloonPopBearRenderer;
	public Renderer snowThrowBearRenderer;

	public Transform balloonPopBear;
	public Transform snowThrowBear;
	public Transform inflateBear;
	public Transform regularBear;

    public Texture player1Texture;
    public Texture player2Texture;
	
	/// <summary>
	/// Tube currently shown; Update scales it and UpdateCharacter hides it before replacing it.
	/// </summary>
	private Transform _currentTube;
	
	/// <summary>
	/// Cleared by RotateTo and set by OnRotationEnded when the iTween rotation finishes.
	/// </summary>
	private bool _doneRotatingBack;
	
	/// <summary>
	/// Filled only from regularTube's clips, yet ChangeAnimation uses it to pick clip names for
	/// whichever tube is current.
	/// </summary>
	private List<string> _tubeAnimationNames;
	private List<string> _currentBearAnimationNames; //The animation name array will change depending on the current character;
	private List<string> _balloonPopAnimationsNames;
	private List<string> _regularBearAnimationNames;
	private List<string> _inflateBearAnimationNames;
	private List<string> _snowBallThrowBearAnimationNames;

    private bool _startOpaque;
	
	private bool _isInflate;
	private bool _splashEffectRunning;

    /// <summary>
    /// Target scale that Update eases the current tube toward; set by Inflate and Deinflate.
    /// </summary>
    private Vector3 tubeScale = new Vector3(1.0f, 1.0f, 1.0f);
    private float inflateColliderRadius = 1.25f;
    private float deInflateColliderRadius = 0.35f;

    /// <summary>
    /// Target local position for the current bear; zero is the resting position.
    /// </summary>
    private Vector3 bearPosition = Vector3.zero;
		
	private Transform _currentBear;
	private Renderer _currentBearRenderer;
	
	/// <summary>
	/// Set by PlayKinematicAnimation; while true ChangeAnimation is ignored, and Update clears it
	/// once Time.time passes _endKinematicModeTime.
	/// </summary>
	private bool _inKinematicMode;
	private float _endKinematicModeTime;

    private void Start()
    {
		// Start begins with the regular tube, bear and renderer; UpdateCharacter changes them
		// later.
		_currentTube = regularTube;
		_currentBear = regularBear;
		_currentBearRenderer = bearRenderer;
		
		UpdateBearAnimationArray();
		UpdateTubeAnimationArray();

		// The boost tubes start hidden; the regular tube's visibility is left as it is.
		if (jetPackTube) MenuManager.SetVisible(jetPackTube.gameObject, false);
		if (balloonPopTube) MenuManager.SetVisible(balloonPopTube.gameObject, false);
		if (inflateTube) MenuManager.SetVisible(inflateTube.gameObject, false);
		
		if (crateCollectAnimation)
        {
			crateCollectAnimation.SetActiveRecursively(false);
        }
		if (crateCollectHighDefAnimation)
        {
			crateCollectHighDefAnimation.SetActiveRecursively(false);
        }
		
		// The alternate bear models start inactive; UpdateCharacter activates the one it picks.
		balloonPopBear.gameObject.SetActiveRecursively(false);
		snowThrowBear.gameObject.SetActiveRecursively(false);
		inflateBear.gameObject.SetActiveRecursively(false);

        StopTraceAnimation();
		StopJetBoostAnimation();
		StopBalloonPopAnimation();

        // The back snow trail is switched off here only when quality is not LOW;
        // StartTraceAnimation and StartTrailAnimation switch it on only at LOW quality.
        if (GraphicsManager.currentQuality != GraphicsManager.CURRENT_QUALITY.LOW && backSnowParticlesAnimation)
        {
            backSnowParticlesAnimation.SetActiveRecursively(false);
        }
		
		SwitchSplashEffect(false);
		
		// Must follow UpdateBearAnimationArray, which creates the list assigned here.
		_currentBearAnimationNames = _regularBearAnimationNames;
    }

    /// <summary>
    /// Each list is filled only while it is null, so later calls are cheap and never pick up clips
    /// added afterwards. Names are stored in the order the Animation component enumerates its
    /// states, which is the order BEAR_ANIMATION indexes into.
    /// </summary>
    public void UpdateBearAnimationArray()
    {
		if (_balloonPopAnimationsNames == null)
		{
			_balloonPopAnimationsNames = new List<string>();
			foreach (AnimationState clip in balloonPopBear.animation)
			{
				_balloonPopAnimationsNames.Add(clip.clip.name);
			}
		}

		if (_regularBearAnimationNames == null)
		{
			_regularBearAnimationNames = new List<string>();
			foreach (AnimationState clip in regularBear.animation)
			{
				_regularBearAnimationNames.Add(clip.clip.name);
			}
		}
		
		if (_inflateBearAnimationNames == null)
		{
			_inflateBearAnimationNames = new List<string>();
			foreach (AnimationState clip in inflateBear.animation)
			{
				_inflateBearAnimationNames.Add(clip.clip.name);
			}
		}
		
		if (_snowBallThrowBearAnimationNames == null)
		{			
			_snowBallThrowBearAnimationNames = new List<string>();
			foreach (AnimationState clip in snowThrowBear.animation)
			{
				_snowBallThrowBearAnimationNames.Add(clip.clip.name);
			}
		}
    }

    /// <summary>
    /// Same lazy fill as UpdateBearAnimationArray, but only for regularTube.
    /// </summary>
    public void UpdateTubeAnimationArray()
    {
		if (_tubeAnimationNames == null)
		{
			_tubeAnimationNames = new List<string>();
			foreach (AnimationState clip in regularTube.animation)
			{
				_tubeAnimationNames.Add(clip.clip.name);
			}
		}
    }
	
	/// <summary>
	/// Sets the targets that Update eases toward and enlarges the sphere collider at once. The bear
	/// target is taken from its current, possibly mid-ease, position plus 0.5 up, so a second call
	/// before it settles raises the target again; for example from y 0 the target is 0.5, and a
	/// call made when y is 0.4 gives 0.9.
	/// </summary>
	public void Inflate(Vector3 inflateValue)
	{	
		pinCollider.localScale = inflateValue;
		
		bearPosition = _currentBear.localPosition + Vector3.up * 0.5f;
		tubeScale = inflateValue;
		
		_isInflate = true;
		pinCollider.GetComponent<SphereCollider>().radius = inflateColliderRadius;
	}
	
	/// <summary>
	/// Sends the bear target back to zero and returns the collider to the small radius at once,
	/// while the visible tube scale still eases toward inflateValue in Update.
	/// </summary>
	public void Deinflate(Vector3 inflateValue)
	{
		pinCollider.localScale = inflateValue;
		
		bearPosition = Vector3.zero;
		tubeScale = inflateValue;
		pinCollider.GetComponent<SphereCollider>().radius = deInflateColliderRadius;
	}


	
	/// <summary>
	/// Lerp with t = deltaTime * 2 covers a fixed fraction of the remaining gap each frame, so
	/// motion slows as it nears the target; at 60 fps t is about 0.033, closing roughly 3.3% of the
	/// gap per frame.
	/// </summary>
	private void Update()
	{
		_currentBear.localPosition = Vector3.Lerp(_currentBear.localPosition, bearPosition, Time.deltaTime * 2);
		_currentTube.localScale = Vector3.Lerp(_currentTube.localScale, tubeScale, Time.deltaTime * 2);

        if (_startOpaque)
        {
            ApplyOpaque();
        }
		
		// Ends the kinematic window once its end time has passed, letting ChangeAnimation work
		// again.
		if (_inKinematicMode && _endKinematicModeTime < Time.time)
		{
			_inKinematicMode = false;
		}
	}
	
	
	#region CHARACTER_SWITCH
	
	/// <summary>
	/// Picks the tube, bear model, renderer and clip-name list from the selected boost's power
	/// type, hiding the previous tube and bear first. A boost tube that is not assigned falls back
	/// to regularTube. The bear texture is then chosen by player index, where 0 gets player1Texture
	/// and any other index gets player2Texture, and the chosen bear is activated last.
	/// </summary>
	public void UpdateCharacter()
	{
		if (BoostManager.Singleton.SelectedBoost)
		{
			if (BoostManager.Singleton.SelectedBoost.GetPowerType() == Boost.POWER_TYPE.BALLON_POP_TYPE)
			{
				if (_currentTube)
				{
					MenuManager.SetVisible(_currentTube.gameObject, false);
				}
				if (_currentBear)
				{
					_currentBear.gameObject.SetActiveRecursively(false);
				}
				
				if(balloonPopTube)
				{
					_currentTube = balloonPopTube;
                }
				else
				{
					_currentTube = regularTube;
				}
                _currentBear = balloonPopBear;
                _currentBearRenderer = balloonPopBearRenderer;
                _currentBearRenderer.enabled = true;
				
				_currentBearAnimationNames =  _balloonPopAnimationsNames;
				
				MenuManager.SetVisible(_currentTube.gameObject, true);
			}
			else if (BoostManager.Singleton.SelectedBoost.GetPowerType() == Boost.POWER_TYPE.JET_PACK_TYPE)
			{
				if (_currentTube)
				{
					MenuManager.SetVisible(_currentTube.gameObject, false);
				}
				if (_currentBear)
				{
					_currentBear.gameObject.SetActiveRecursively(false);
				}
				
				if(jetPackTube)
				{
					_currentTube = jetPackTube;
                }
				else
				{
					_currentTube = regularTube;
				}
 

                _currentBear = regularBear;
                // Disables the previous bear's renderer before switching back to the regular
                // renderer.
                _currentBearRenderer.enabled = false;
                _currentBearRenderer = bearRenderer;
                _currentBearRenderer.enabled = true;

                _currentBearAnimationNames =  _regularBearAnimationNames;

				MenuManager.SetVisible(_currentTube.gameObject, true);
			}
			else if (BoostManager.Singleton.SelectedBoost.GetPowerType() == Boost.POWER_TYPE.INFLATE_TYPE)
			{
				if (_currentTube)
				{
					MenuManager.SetVisible(_currentTube.gameObject, false);
				}
				if (_currentBear)
				{
					_currentBear.gameObject.SetActiveRecursively(false);
				}
				
				if(inflateTube)
				{
					_currentTube = inflateTube;
                }
				else
				{
					_currentTube = regularTube;
				}
                _currentBear = inflateBear;
                _currentBearRenderer = inflateBearRenderer;
                _currentBearRenderer.enabled = true;
				
				_currentBearAnimationNames = _inflateBearAnimationNames;
				
				MenuManager.SetVisible(_currentTube.gameObject, true);
			}
			else if (BoostManager.Singleton.SelectedBoost.GetPowerType() == Boost.POWER_TYPE.SNOW_BALL_THROW_TYPE)
			{
				if (_currentTube)
				{
					MenuManager.SetVisible(_currentTube.gameObject, false);
				}
				if (_currentBear)
				{
					_currentBear.gameObject.SetActiveRecursively(false);
				}
				
				// The snowball character has no tube of its own and uses regularTube.
				_currentTube = regularTube;
                _currentBear = snowThrowBear;
                _currentBearRenderer = snowThrowBearRenderer;
                _currentBearRenderer.enabled = true;
                _currentBearAnimationNames = _snowBallThrowBearAnimationNames;
				MenuManager.SetVisible(_currentTube.gameObject, true);
			}
			else
			{
				if (_currentTube)
				{
					MenuManager.SetVisible(_currentTube.gameObject, false);
				}
				if (_currentBear)
				{
					_currentBear.gameObject.SetActiveRecursively(false);
				}
				
				_currentTube = regularTube;
                _currentBear = regularBear;
                _currentBearRenderer = bearRenderer;
                _currentBearAnimationNames = _regularBearAnimationNames;
                

				MenuManager.SetVisible(_currentTube.gameObject, true);
			}
		}
		else
		{
			if (_currentTube)
			{
				MenuManager.SetVisible(_currentTube.gameObject, false);
			}
			// The regular bear is skipped here; the final SetActiveRecursively(true) below leaves
			// it active.
			if (_currentBear != regularBear)
			{
				_currentBear.gameObject.SetActiveRecursively(false);
			}
			
			_currentTube = regularTube;
            _currentBear = regularBear;
            _currentBearRenderer = bearRenderer;
            _currentBearAnimationNames =  _regularBearAnimationNames;
	
			MenuManager.SetVisible(_currentTube.gameObject, true);
		}
		
		
		if (RegularGameplayManager.Singleton.CurrentPlayerIndex == 0)
		{
			_currentBearRenderer.material.mainTexture = player1Texture;	
		}
		else
		{
			_currentBearRenderer.material.mainTexture = player2Texture;
		}
		
        _currentBear.gameObject.SetActiveRecursively(true);

    }
	
	/// <summary>
	/// Does nothing unless both a current tube and a current bear are set.
	/// </summary>
	public void HideCurrentBear()
	{
		if (_currentTube && _currentBear)
		{
			MenuManager.SetVisible(_currentTube.gameObject, false);
			_currentBear.gameObject.SetActiveRecursively(false);
		}
	}
	#endregion


    /// <summary>
    /// Rotates over 0.3 seconds with linear easing via iTween, which calls OnRotationEnded on this
    /// object when done; the flag is cleared before starting so IsDoneRotatingBack reads false for
    /// the whole tween.
    /// </summary>
    public void RotateTo(Vector3 pRotation)
    {
        Hashtable hash = new Hashtable();
		hash.Add("rotation", pRotation);
		hash.Add("time", 0.3f);
		hash.Add("easetype", iTween.EaseType.linear);
		
        hash.Add("oncomplete", "OnRotationEnded");
		hash.Add("oncompletetarget",gameObject);
		hash.Add("oncompleteparams", this);
		
		_doneRotatingBack = false;
		
		iTween.RotateTo(gameObject, hash);
    }
	
	public bool IsInflate()
	{
		return _isInflate;
	}
	
	public void OnRotationEnded()
	{
		_doneRotatingBack = true;
	}

	public bool IsDoneRotatingBack()
	{
		return _doneRotatingBack;
	}

    /// <summary>
    /// Skipped entirely during a kinematic window. The enum value indexes the tube and bear
    /// clip-name lists; an index past the end of a list does nothing, and a name whose clip is
    /// missing logs a warning for the tube and an error for the bear. The lazy list builders run
    /// first so the lists exist even if this runs before Start.
    /// </summary>
    public void ChangeAnimation(BEAR_ANIMATION pAnimation)
    {		
			if(!_inKinematicMode)
			{
				UpdateBearAnimationArray();
				UpdateTubeAnimationArray();
		        if (_currentTube)
				{
					if (_currentTube.animation != null && _currentTube.animation.GetClipCount() > 0)
					{
						if (_tubeAnimationNames.Count > (int)pAnimation)
						{
							if (_currentTube.animation[_tubeAnimationNames[(int)pAnimation]])
							{
								if (_currentTube.animation.name != _tubeAnimationNames[(int)pAnimation])
								{
            						_currentTube.animation.CrossFade(_tubeAnimationNames[(int)pAnimation]);
								}
							}
							else
							{
								Debug.LogWarning(_currentTube.gameObject.name + " does not have the " + _tubeAnimationNames[(int)pAnimation] + " animation.");
							}
						}
					}
					else
					{
						Debug.LogWarning("Impossible to change the animation, because game object " + _currentTube.gameObject.name + " does not have an animation componenet");
					}
				}
				
				if (_currentBear)
				{
					if (_currentBear.animation != null && _currentBear.animation.GetClipCount() > 0)
					{
						if (_currentBearAnimationNames != null &&  _currentBearAnimationNames.Count > (int)pAnimation)
						{
							if (_currentBear.animation[_currentBearAnimationNames[(int)pAnimation]])
							{
								if (_currentBear.animation.name != _currentBearAnimationNames[(int)pAnimation])
								{
            						_currentBear.animation.CrossFade(_currentBearAnimationNames[(int)pAnimation]);
								}
							}
							else
							{
								Debug.LogError(_currentBear.gameObject.name + " does not have the " + _currentBearAnimationNames[(int)pAnimation] + " animation.");
							}
						}
					}
					else
					{
						Debug.LogWarning("Impossible to change the animation, because game object " + _currentBear.gameObject.name + " does not have an animation componenet");
					}
				}
			}
    }

    /// <summary>
    /// Only turns effects on, and only at LOW quality; at other qualities it leaves them as they
    /// are.
    /// </summary>
    public void StartTraceAnimation()
    {
        if (GraphicsManager.currentQuality == GraphicsManager.CURRENT_QUALITY.LOW)
        {
            if (snowParticlesAnimation)
            {
                snowParticlesAnimation.SetActiveRecursively(true);
            }

            if (backSnowParticlesAnimation)
            {
                backSnowParticlesAnimation.SetActiveRecursively(true);
            }
        }
    }


    public void StopTraceAnimation()
    {
        
        if (snowParticlesAnimation)
        {
            snowParticlesAnimation.SetActiveRecursively(false);
        }
    }

    public void StopTrailAnimation()
    {
        if (backSnowParticlesAnimation)
        {
            backSnowParticlesAnimation.SetActiveRecursively(false);
        }
    }

    public void StartTrailAnimation()
    {
        if (backSnowParticlesAnimation && GraphicsManager.currentQuality == GraphicsManager.CURRENT_QUALITY.LOW)
        {
            backSnowParticlesAnimation.SetActiveRecursively(true);
        }
    }

    public void StartJetBoostAnimation()
    {
        if (jetFireParticlesAnimation)
        {
            jetFireParticlesAnimation.SetActiveRecursively(true);
        }
    }

    public void StopJetBoostAnimation()
    {
        if (jetFireParticlesAnimation)
        {
            jetFireParticlesAnimation.SetActiveRecursively(false);
        }
    }
	
	public void HideShadowEffect()
	{
		if (shadowEffect)
		{
			shadowEffect.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// The running flag makes repeated true calls do nothing until a false call clears it; a false
	/// call clears the flag even when no particle object is assigned.
	/// </summary>
	public void SwitchSplashEffect(bool pValue)
	{
		if (pValue)
		{
			if (splashPaticlesAnimation && !_splashEffectRunning)
			{
				_splashEffectRunning = true;
				splashPaticlesAnimation.SetActiveRecursively(true);
			}
		}
		else
		{
			if (splashPaticlesAnimation)
			{
				splashPaticlesAnimation.SetActiveRecursively(false);
			}
			_splashEffectRunning = false;
		}
	}

	public void SwitchVelocityEffect(bool pValue)
	{
	}
	
	/// <summary>
	/// At LOW quality the crateCollectHighDefAnimation object is the one enabled, otherwise
	/// crateCollectAnimation; a missing object logs an error.
	/// </summary>
	public void PlayCollectAnimation()
	{
        if (GraphicsManager.currentQuality == GraphicsManager.CURRENT_QUALITY.LOW)
        {
            if (crateCollectHighDefAnimation)
            {
                crateCollectHighDefAnimation.SetActiveRecursively(true);
            }
            else
            {
                Debug.LogError("no collect animaion has been assigned");
            }
        }
        else
        {
            if (crateCollectAnimation)
            {
                crateCollectAnimation.SetActiveRecursively(true);
            }
            else
            {
                Debug.LogError("no collect animaion has been assigned");
            }
        }
	}
	
	public void StopBalloonPopAnimation()
	{
		if (balloonPopParticlesAnimation)
		{
			balloonPopParticlesAnimation.SetActiveRecursively(false);
		}
	}
	
	#region OPAQUE_EFFECT
	
	public void StartOpaqueAnimation()
	{
		_startOpaque = true;
	}
	
	public void StopOpaqueAnimation()
	{
		_startOpaque = false;
	}
	
	private void ApplyOpaque()
	{
    }
	#endregion
	
	/// <summary>
	/// Writes to the regular bear's renderer whichever bear is current.
	/// </summary>
	public void ChangePlayerTexture(Texture pPlayerTexture)
	{
		bearRenderer.material.mainTexture = pPlayerTexture;
	}
	
	/// <summary>
	/// Hides the snowball object rather than showing it.
	/// </summary>
	public void StartSnowBallThrowAnimation()
	{
		if (snowBall)
		{
			snowBall.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Shows the pop particles and hides the balloon object.
	/// </summary>
	public void StartBalloonPopAnimation()
	{
		if (balloonPopParticlesAnimation)
		{
			balloonPopParticlesAnimation.SetActiveRecursively(true);
		}
		if (balloon)
		{
			balloon.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Does nothing if the current bear has no clip by that name. Otherwise it crossfades to it and
	/// blocks ChangeAnimation for pTime seconds; for example at Time.time 10 with pTime 1.5,
	/// ChangeAnimation resumes once Update sees a time past 11.5.
	/// </summary>
	public void PlayKinematicAnimation(string pName, float pTime)
	{
		if (_currentBear.animation[pName] )
		{	
			_inKinematicMode = true;
			_endKinematicModeTime = Time.time + pTime;
			_currentBear.animation.CrossFade(pName);
		}
	}
}
