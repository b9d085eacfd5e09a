/*
 * Base component for power-ups: it finds the player character on Start and tracks whether the
 * power is active (_available) and finished (_isDone). For time-based powers it counts powerTime
 * down each frame while active, then ends the power. Subclasses override the press, release, end
 * and activate hooks; by default ActivatePower leads to OnButtonPressed, and PowerEnded leads to
 * DeactivatePower and then OnButtonReleased.
 */
using UnityEngine;

public class Boost : MonoBehaviour, CratePrize {
    public int counter = 1;
    public float cameraMoment = 1;
    public bool timeBasedPower = true;

    public enum POWER_TYPE {
        JET_PACK_TYPE,
        BALLON_POP_TYPE,
        SNOW_GUN_TYPE,
        INFLATE_TYPE,
        SNOW_BALL_THROW_TYPE,
        NONE
	};

    public POWER_TYPE boostID;
	public string boostName;
	public string boostLabel;
	public Character _mainCaracter;
    public float powerTime;
    public Texture prizeTexture;
    public string previousAnimation;
    public float waitTimeToActivate;
    public float completeKinematicTime;
    public bool isKinematicBoost;
    public float _probabilityOfAppearance;

    protected bool _isDone;
    protected POWER_TYPE _type;
    protected bool _available;

	public float ProbabilityOfAppearance{
		get{
			return _probabilityOfAppearance;
		}
		set{
			// Out-of-range values only log a warning and are still stored, so 0 or 1.5 end up in
			// the field as given.
			if(value <= 0 || value > 1){
				Debug.LogWarning("Invalid ProbabilityOfAppearance assigned to "+boostName+" boost.  Probability should be a value between 0 (exclusive) and 1 (inclusive)");
			}
			_probabilityOfAppearance = value;
		}
	}
	
	
	public virtual void Start() {
		_mainCaracter = GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG).GetComponent<Character>();
    }
	
	public virtual POWER_TYPE GetPowerType() {
		return _type;
	}
	
	/// <summary>
	/// Time only runs down while the power is active and not finished, e.g. powerTime 3 at 60
	/// frames per second ends after about 180 active frames; _isDone is set before PowerEnded, so
	/// it fires a single time.
	/// </summary>
	public virtual void Update() {
        if (!_isDone && timeBasedPower) {
			if (_mainCaracter && _available) {
				powerTime -= Time.deltaTime;
                if (powerTime <= 0) {
					_isDone = true;
					PowerEnded();
				}
			}
		}
	}

    public virtual void ActivatePower() {
        if (!_isDone) {
         
            OnButtonPressed();
        }
    }

    public virtual void DeactivatePower() {
        OnButtonReleased();
    }

    public virtual void OnButtonReleased() {
        _available = false;
    }

    public virtual void OnButtonPressed() {
        _available = true;
    }

    public virtual void PowerEnded() {
        DeactivatePower();
    }

	public void AddToPlayerInventory(Player pPlayer) {
		pPlayer.AddBoost(boostID);
	}
	
	public string CratePrizeMessage() {
		string message = string.Empty;
		// Any boostName not listed here yields an empty message.
		switch(boostName){
		  case "Ballon Pop":
                message = BELVONIALocalizer.LocalizeText("BallonPopCompleteText");
                break;
			case "Inflate":
                message = BELVONIALocalizer.LocalizeText("InflateBoostCompleteText");
                break;
            case "Snowball Throw":
                message = BELVONIALocalizer.LocalizeText("SnowBallThrowBoostCompleteText");
                break;
		}	

        return message;
	}
	
	public void SetPrizeTexture(Renderer pRend) {
		if (prizeTexture) {
			pRend.material.mainTexture = prizeTexture;
		}
	}
}
