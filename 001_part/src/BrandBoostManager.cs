/*
 * Drives the sponsored bonus offer: it starts the native binding, checks whether a campaign
 * exists, shows the offer while pausing time and sound, and rewards the player when the offer is
 * accepted. StartBrandBoost sets _started only when a connection was available at that moment.
 * ShowBrandBoost and CheckForCampaign do nothing until then. BrandBoostFinished restores timeScale
 * and input, grants the reward and raises OnBrandBoostFinished. Sound stays muted until Update
 * restores it one second later.
 */
using System;
using UnityEngine;

public class BrandBoostManager : MonoBehaviour 
{
	/// <summary>
	/// Reason strings that BrandBoostFinished compares against. Any other string, or null, is
	/// treated as an error close.
	/// </summary>
	private const string BRAND_BOOST_DISMISSED = "1";
	private const string BRAND_BOOST_ACCEPTED = "0";
	private const float _timeToReturnAudio = 1.0f;
	
	public GameObject bonusCrateScreen;
	public AudioClip ingameMusic;

	/// <summary>
	/// Chooses the reward path on acceptance: the bonus crate screen when true, or a direct crate
	/// increment when false.
	/// </summary>
	private bool _isLoadedFromHud;

	private static BrandBoostManager _singleton;

	private bool _hideBannerThisSession;

	private bool _returnAudio;

	private float _currentTime;

	private bool _stopDrag;

	private bool _started;

	/// <summary>
	/// Raised at the end of every BrandBoostFinished call that passes its active and started check,
	/// whatever the reason string.
	/// </summary>
	public event Action<BrandBoostManager> OnBrandBoostFinished;

	/// <summary>
	/// Static, so it is shared across scenes. It is written only by ExistCampaign.
	/// </summary>
	public static bool campaignAvailable = false;
	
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

	public bool HideBannerThisSession 
	{
		get 
		{
			return _hideBannerThisSession;
		}
		
		set 
		{
			_hideBannerThisSession = value;
		}
	}

	public bool IsLoadedFromHud 
	{
		get 
		{
			return _isLoadedFromHud;
		}
		set 
		{
			_isLoadedFromHud = value;
		}
	}

	private void Start() 
	{
		StartBrandBoost();
	}

	/// <summary>
	/// Bugfix in case audio wasn't returned when the close banner was informed
	/// </summary>
	private void Update()
	{
		if (BrandBoostDefinitions.Active && _started && _returnAudio && _currentTime + _timeToReturnAudio < Time.time) 
		{
			BELVONIASoundManager.Instance.IsMuted = false;
			BELVONIASoundManager.Instance.IsMusicMuted = false;
			BELVONIASoundManager.Instance.ResumeMusicBackground ();
			_returnAudio = false;
			Debug.Log("Audio returned");
		}
	}

	/// <summary>
	/// Uses the object tagged BRAND_BOOST_MANAGER if one exists; otherwise a new GameObject with
	/// this component is created.
	/// </summary>
	public static BrandBoostManager Singleton
	{
		get
		{ 
			if (_singleton == null) 
			{  
				GameObject go = GameObject.FindGameObjectWithTag(Definitions.BRAND_BOOST_MANAGER); 
				if (go == null)
				{
					go = new GameObject("BrandBoostManager");
					_singleton = go.AddComponent<BrandBoostManager>();  
				}
				else
				{
					_singleton = GameObject.FindGameObjectWithTag(Definitions.BRAND_BOOST_MANAGER).GetComponent<BrandBoostManager>();
				}
			}  
			return _singleton;  
		}  
	} 
	
	public void BrandBoostFinished(string pReason)
	{
		if (BrandBoostDefinitions.Active && _started) 
		{
			Debug.Log("Callback when brandboost finished");
			
			// Sound is not unmuted here. Update does it once Time.time passes _currentTime plus
			// one second, which is why timeScale is restored first.
			_returnAudio = true;
			
			Time.timeScale = 1;
			_currentTime = Time.time;
			if (pReason !=  null && pReason.Equals(BRAND_BOOST_ACCEPTED)) 
			{	
				Debug.Log("Give Item to player");
				
				if( _isLoadedFromHud ) 
				{
					RegularGameplayManager.Singleton.MenuController.Goto (MenuManager.Screens.BONUS_CRATE_SCREEN);
				} 
				else 
				{
					// Besides adding a crate, this path sets two CrateSelector flags,
					// _isWaitForTap to false and _updateCrateAmount to true.
					CrateSelector.numberOfCrates++;	
					CrateSelector._isWaitForTap = false;
					CrateSelector._updateCrateAmount = true;	
				}
			} 
			else if( pReason != null && pReason.Equals(BRAND_BOOST_DISMISSED)) 
			{
				Debug.Log("Brandboost abandoned");
			}
			else
			{
				Debug.Log("Brandboost closed by error");
			}
			
			
			StopDrag = false;
			
			if( OnBrandBoostFinished != null )
			{
				OnBrandBoostFinished( this );
			}
		}
	}

	public void BrandBoostTapped ()
	{
		Debug.Log("Brand boost tapped callback Unity");
	}

	/// <summary>
	/// Native Brandboost starter (will try to display a banner)
	/// </summary>
	public void ShowBrandBoost()
	{
		// If a condition fails, nothing is paused and no callback follows, so the game simply
		// continues.
		if( BrandBoostDefinitions.Active && PolarBowlerUtils.InternetConnectionAvailable() && _started )
		{
			StopDrag = true;
			BELVONIASoundManager.Instance.IsMusicMuted = true;
			BELVONIASoundManager.Instance.IsMuted = true;
			BELVONIASoundManager.Instance.PauseMusicBackground();
			Time.timeScale = 0;
			BrandBoostBinding.ShowBrandBoost();
		}
	}
	public void CheckForCampaign()
	{
		if( BrandBoostDefinitions.Active && PolarBowlerUtils.InternetConnectionAvailable() && _started )
			BrandBoostBinding.CheckForCampaign();
	}

	public void ExistCampaign(string pIsCampaignActive)
	{

		// Only the exact string "true" sets the flag; null or any other value clears it.
		if(pIsCampaignActive != null && pIsCampaignActive.Equals("true"))
		{
			campaignAvailable = true;
		}else{
			campaignAvailable = false;
		}
	}
	public void StartBrandBoost()
	{
		if( BrandBoostDefinitions.Active ) 
		{
			BrandBoostBinding.SetWTParameters( BrandBoostDefinitions.PartnerName, BrandBoostDefinitions.SiteName, BrandBoostDefinitions.GameName );
			// Unlike AddSystemManager, _started stays false when no connection is available at
			// start. The feature then stays off until StartBrandBoost is called again.
			if( PolarBowlerUtils.InternetConnectionAvailable() )
			{
				BrandBoostBinding.StartBrandBoost();
				_started = true;
			}
		}
	}
}
