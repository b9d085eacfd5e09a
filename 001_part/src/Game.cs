/*
 * Tracks one player's ten-round bowling game and a separate running bonus score. CreateAllRounds
 * rebuilds the round list, with two shot slots for rounds 0 to 8 and three for round 9, and
 * randomly marks rounds that get a boost crate; IsRoundWithBoost hands each crate out once. During
 * play the Add methods grow running bonus fields. CalculateAllBonus adds per-pin velocity and
 * multiplier points and the strike bonus, then rebuilds the detail dictionary. AddBumperBonus then
 * adds its own entry and writes the summed total. ResetBonus clears only per-shot factors and pin
 * lists, so the totals keep growing across shots.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System;

public class Game {
	private const float MAX_DRAG_DISTANCE 	= 5.5f;
	private const float MIDDLE_DRAG_DISTANCE = 3f;
	private const int MAX_PINS				= 10;
	private int _currentRound;
	/// <summary>
	/// Indexed by _currentRound, which runs from 0 to 9; round 9 is the three-shot final round.
	/// </summary>
	private List<RoundScore> _playerScores;

	private int _currentTurn 				= 1;
	private int _currentMultiplier 			= 1;
	private int _polarScore					= 0;
	private int _currentpinHitBonus			= 0;
	private int _currentStrikeBonus			= 0;
	private int _currentBoostBonus			= 0;
	private int _currentSpareBonus			= 0;
	private int _currentTipItBonus			= 0;
	private int _currentBumperBonus			= 0;
	private float _bonusValue				= 0f;
	private int _lastScore					= 0;
	private int _multiplierBonus			= 0;
	private int _velocityBonus				= 0;
	private bool _islastRound				= false;
	/// <summary>
	/// Holds one flag per round index. CreateAllRounds sets the flags, and IsRoundWithBoost clears
	/// each one when it reports it.
	/// </summary>
	private List<bool> _boostsRound			= new List<bool>();
	private int _currentVelocityMultiplier  = 1;
	/// <summary>
	/// Holds the pins already counted this shot; the membership check keeps a pin from being
	/// recorded twice, and ResetBonus empties both lists.
	/// </summary>
	private List<GameObject> _pinsKnockedDownByBoost = new List<GameObject>();
	private List<GameObject> _pinsWithTipItBonus = new List<GameObject>();		
	Dictionary<string, int> scoreDetails 	= new Dictionary<string, int>();
	Dictionary<int, string> scoreDetailsReversed 	= new Dictionary<int, string>();

	public static int PIN_BONUS 			= 	10;
	public static int	STRIKE_BONUS		=	5000;
	public static int BONUS_PER_BUMPER_HIT	=	500;
	public static int BONUS_PER_TIP_IT_PIN	=	1000;
	private int _boostPerRound				= 	-1;


	public Game() 
	{
		_islastRound 	= 	false;
		_currentRound	=	0;
		_currentTurn	=	1;
		_playerScores	=	new List<RoundScore>();
	}


	public int CurrentRound   
	{
		get{return _currentRound;}
		set {_currentRound = value;}
	}

	public int CurrentTurn
	{
		get {return _currentTurn;}
		set {_currentTurn = value;}
	}

	public int LastScore
	{
		get {return _lastScore;}
		set {_lastScore = value;}
	}

	public int CurrentMultiplier
	{
		get {return _currentMultiplier;}
		set {
			// A non-positive value is still stored after the warning.
			if (value <= 0) {
				PolarBowlerUtils.PrintWarning ("Setting non positive value to a player multiplier!");
			}
			_currentMultiplier = value; 
		}
	}

	public int BoostsPerRound
	{
		get {
			// -1 means the setting has not been loaded yet. It is read on first access and clamped
			// to 0..10, since there are only ten rounds to place crates in. The setter skips the
			// clamp, and assigning -1 forces a reload on the next read.
			if (_boostPerRound == -1 ) {
				_boostPerRound = PlayerPrefs.GetInt(Definitions.CRATES_PER_ROUND_SAVE_KEY, Definitions.DEFAULT_CRATES_PER_ROUND);
				_boostPerRound = Mathf.Clamp(_boostPerRound, 0, MAX_PINS);
			}
			return _boostPerRound;
		}
		set {_boostPerRound = value;}
	}

	public List<RoundScore> PlayerScores  
	{
		get{return _playerScores;}
		set {_playerScores = value;}
	}

	/// <summary>
	/// Outside the final round, a turn-1 call reads the previous round entry (_currentRound-1), and
	/// any other turn reads the current one. Once IsRoundWithBoost has flagged round 9 as last, the
	/// current entry is read on every turn.
	/// </summary>
	public RoundScore.SHOOT_PERFORMANCE GetLastShootPerformance()
	{
		if (!_islastRound)
		{
			if (_currentTurn == 1)
			{
				return _playerScores[_currentRound-1].Performance;
			}
			return _playerScores[_currentRound].Performance;
		}
		return 	_playerScores[_currentRound].Performance;
	}

	public int GetTotalPolarScoreBonus() 
	{

		return _polarScore;
	}

	public void CreateAllRounds()
	{
		_playerScores.Clear ();
		_boostsRound.Clear ();
		int randomRound;
		int crateCount = 0;
		for (int i = 0; i < 9; i++) 
		{
			_playerScores.Add (new RoundScore (2));
			_boostsRound.Add(false);
		}
		_playerScores.Add (new RoundScore (3));
		_boostsRound.Add(false);

		List<int> availableRounds = new List<int>();
		for(int i = 0;i < MAX_PINS;i++)
		{
			availableRounds.Add(i);
		}

		// Crate rounds are drawn without replacement, because each pick removes its index, so no
		// round gets two crates. The loop stops after BoostsPerRound picks or when all ten rounds
		// are used; with 3, three distinct indices out of 0..9 end up true.
		while(crateCount < BoostsPerRound && availableRounds.Count > 0) {
			randomRound = UnityEngine.Random.Range(0, availableRounds.Count);
			_boostsRound[availableRounds[randomRound]]= true;
			Debug.Log ("BOOST: " + availableRounds[randomRound]);
			availableRounds.RemoveAt(randomRound);
			crateCount++;
		}
	}

	public bool IsRoundWithBoost()
	{
		// If the list is not longer than the round index, for example before CreateAllRounds has
		// run, the method returns true.
		if(_boostsRound.Count > _currentRound)
		{
			if (_currentRound == 9) {
				_islastRound = true;
			}
			// The flag is cleared as it is reported, so a second call in the same round returns
			// false.
			if(_boostsRound[_currentRound])
			{
				_boostsRound[_currentRound] = false;
				PolarBowlerUtils.PrintMessage ("--------- SHOW CRATE -----------");
				return true;
			}
			return false;
		}
		return true;
	}

	public void CalculateAllBonus(int pNumberOfPins)
	{
		scoreDetails.Clear ();
		scoreDetailsReversed.Clear (); 
		int pinScorePerPin = 100;
		// Velocity points add pins × 100 × the factor set by AddVelocityBonus; for example, 7 pins
		// at factor 2 add 1400.
		_velocityBonus = _velocityBonus + (pNumberOfPins*pinScorePerPin)*_currentVelocityMultiplier;
		if (_currentMultiplier != 1) {
			// Only the extra above the base 100 per pin is counted: 7 pins at multiplier 3 add
			// 2100 − 700 = 1400.
			_multiplierBonus = _multiplierBonus + ((pNumberOfPins*100)*_currentMultiplier - (pNumberOfPins*100));
		}
		AddStrikeBonus (pNumberOfPins);
		PolarBowlerUtils.PrintMessage ("multiplierBonus" + _multiplierBonus);
		PolarBowlerUtils.PrintMessage ("velocityBonus" + _velocityBonus);
		PolarBowlerUtils.PrintMessage ("pinHitBonus" + _currentpinHitBonus);
		PolarBowlerUtils.PrintMessage ("strikeBonus" + _currentStrikeBonus);				
		PolarBowlerUtils.PrintMessage ("tipItBonus" + _currentTipItBonus);
		PolarBowlerUtils.PrintMessage ("spareBonus" + _currentSpareBonus);
		PolarBowlerUtils.PrintMessage ("bumperBonus" + _currentBumperBonus);
		PolarBowlerUtils.PrintMessage ("boostBonus" + _currentBoostBonus);

		// Bumper points are not listed here because AddBumperBonus adds them. totalScore holds
		// _polarScore from the last AddBumperBonus call, not a sum of the values above.
		scoreDetails.Add ("multiplier", 		_multiplierBonus);
		scoreDetails.Add ("boostBonus", 		_currentBoostBonus);
		scoreDetails.Add ("pinHitBonus", 		_currentpinHitBonus);
		scoreDetails.Add ("strikeBonus", 		_currentStrikeBonus);
		scoreDetails.Add ("spareBonus", 		_currentSpareBonus);
		scoreDetails.Add ("tipItBonus", 		_currentTipItBonus);
		scoreDetails.Add ("velocityMultiplier", _velocityBonus);
		scoreDetails.Add ("totalScore", 		_polarScore);
	}

	public Dictionary<string,int> GetTotalPolarScore()
	{
		return scoreDetails;
	}

	public Dictionary<int,string> GetTotalPolarScoreReversed()
	{
		return scoreDetailsReversed;
	}

	public void AddStrikeBonus(int pNumberOfPins) 
	{
		// A turn-1 strike right after a round whose IsStrike is set chains, storing the previous
		// round's StrikeBonus plus 5000. Three straight strikes store 5000, 10000 and 15000. This
		// class never sets IsStrike itself.
		if (_currentRound != 0 && _currentTurn == 1 && pNumberOfPins == MAX_PINS && _playerScores[_currentRound - 1].IsStrike) 
		{
			_playerScores[_currentRound].StrikeBonus = _playerScores[_currentRound - 1 ].StrikeBonus + STRIKE_BONUS;
		} 
		else if (_currentTurn == 1 && pNumberOfPins == MAX_PINS) 
		{
			_playerScores [_currentRound].StrikeBonus = STRIKE_BONUS;
		}

		// The round's stored StrikeBonus is added on every call, including calls in which neither
		// branch above ran.
		_currentStrikeBonus = _currentStrikeBonus + _playerScores[_currentRound].StrikeBonus;
	}

	public void AddPinHitByPinBonus(int pNumberOfHits)
	{
		_currentpinHitBonus = _currentpinHitBonus + (pNumberOfHits*PIN_BONUS);
	}
	
	public void ResetBonus()
	{
		_currentMultiplier = 1;
		_currentVelocityMultiplier = 1;
		_pinsKnockedDownByBoost.Clear();
		_pinsWithTipItBonus.Clear();
	}
	
	public void AddPinHitByBoostBonus(Boost.POWER_TYPE pCurrentBoost, GameObject pCurrentPin)
	{
		int pinScorePerPin = 0;
		if (!_pinsKnockedDownByBoost.Contains (pCurrentPin)) 
		{
			_pinsKnockedDownByBoost.Add(pCurrentPin);
		}
		switch(pCurrentBoost)
		{
		case Boost.POWER_TYPE.BALLON_POP_TYPE:
			pinScorePerPin = 100;
			break;
		case Boost.POWER_TYPE.INFLATE_TYPE:
			pinScorePerPin = 300;
			break;
		case Boost.POWER_TYPE.SNOW_BALL_THROW_TYPE:
			pinScorePerPin = 500;
			break;
		}

		// Each call adds the per-pin value once for every distinct pin recorded since the last
		// ResetBonus, so the total grows stepwise. With INFLATE_TYPE, the first three new pins add
		// 300, 600 and 900. Boost types without a case score 0, but their pins are still recorded.
		for(int i = 0; i< _pinsKnockedDownByBoost.Count;i++)
		{
			_currentBoostBonus = _currentBoostBonus + (pinScorePerPin);
		}
	}	
	
	/// <summary>
	/// Sets the factor read by CalculateAllBonus. A power above 5.5 gives 5, a power strictly
	/// between 3 and 5.5 gives 2, and anything else gives 1, so exactly 5.5 falls to 1 and 4.0
	/// yields 2.
	/// </summary>
	public void AddVelocityBonus(float pSlingshootPower)
	{
		if(pSlingshootPower > MAX_DRAG_DISTANCE)
		{
			_currentVelocityMultiplier = 5;
		}
		else if(pSlingshootPower < MAX_DRAG_DISTANCE && pSlingshootPower > MIDDLE_DRAG_DISTANCE)
		{
			_currentVelocityMultiplier = 2;
		}
		else
		{
			_currentVelocityMultiplier = 1;
		}
	}

	public void AddSpareDifficultBonus(Pin[] pPinsGroup)
	{
		float subValues = 0f;
		float mediumValue = 0f;
		float totalValues = 0f;
		int totalArray = 0;

		foreach (Pin i in pPinsGroup) 
		{
			if(i != null)
			{
				if(!i.IsDown)
				{
					totalValues +=	i.transform.position.x;
					totalArray ++;
				}
			}
		}
		// Measures how scattered the standing pins are along x: the mean x, then the mean absolute
		// distance from it. Standing pins at x −1 and 1 give a mean of 0 and a spread of 1. Null
		// entries and fallen pins are skipped.
		mediumValue = totalValues / totalArray;

		foreach (Pin j in pPinsGroup) 
		{
			if(j != null)
			{
				if(!j.IsDown)
				{
					subValues +=	Mathf.Abs(mediumValue - j.transform.position.x);
				}
			}
		}

		// Only turn 1 records the spread, and turn 2 scores against it.
		if (_currentTurn == 1) {
			_bonusValue = subValues /	totalArray;
		}

		// A spare scores only when no pins stand on turn 2. A spread of at least 0.9 earns 2000,
		// above 0.6 earns 1000, and anything lower earns 500, so the spread-1 example earns 2000.
		if (_currentTurn == 2 && totalArray == 0) {
			if (_bonusValue >= 0.9f) 
			{
				_currentSpareBonus = _currentSpareBonus + 2000;
			} else if (_bonusValue < 0.9f && _bonusValue > 0.6) {
				_currentSpareBonus = _currentSpareBonus + 1000;
			} else {
				_currentSpareBonus = _currentSpareBonus + 500;
			}
		} else {
			_currentSpareBonus = _currentSpareBonus;
		}
	}

	public void AddTipItBonus(float pTimer, GameObject pPin)
	{
		// Only timer values above 1 score. Each scoring call adds 1000 for every distinct pin
		// recorded since ResetBonus, so the second distinct pin adds 2000.
		if (pTimer > 1f) 
		{
			if(!_pinsWithTipItBonus.Contains(pPin))
			{
				_pinsWithTipItBonus.Add(pPin);
			}
			_currentTipItBonus = _currentTipItBonus + (_pinsWithTipItBonus.Count) *BONUS_PER_TIP_IT_PIN;
		} else
		{
			_currentTipItBonus = _currentTipItBonus;
		}
	}

	public void AddBumperBonus(int pBumperHits, int pDroppedPins)
	{
		int finalScore = 0;
		if(pDroppedPins > 0)
		{
			// The bumper total is replaced, not added to, and only when pins fell; with no dropped
			// pins the previous value is kept. For example, 3 hits give 1500.
			_currentBumperBonus = pBumperHits * BONUS_PER_BUMPER_HIT;
		}
		// Dictionary.Add throws on a duplicate key, so each call needs a CalculateAllBonus call
		// before it, since that is the only method that clears scoreDetails.
		scoreDetails.Add ("bumperBonus", 		_currentBumperBonus);
		// _polarScore becomes the sum of all running totals, so roundScore and totalScore carry
		// the same value.
		finalScore = _velocityBonus + _multiplierBonus + _currentStrikeBonus + _currentpinHitBonus + _currentBoostBonus + _currentSpareBonus + _currentBumperBonus + _currentTipItBonus;
		_polarScore = finalScore;
		scoreDetails ["roundScore"] = finalScore;
		scoreDetails ["totalScore"] = _polarScore;
	}
}
