/*
 * Scores one bowling frame. Per-shot pin counts sit in an array where −1 marks a shot not yet
 * taken, alongside strike and spare flags, a strike bonus and a performance rating. SetShotScore
 * stores a count, rates the shot through EvaluatePerformance and recomputes the total.
 * EvaluatePerformance reads the current round from the current player's Game on
 * RegularGameplayManager.Singleton, so it needs that chain set up.
 */
using UnityEngine;

public class RoundScore 
{
	private const int All_PINS				= 10;
	private const int OVER_HALF				= 6;

	private bool	_isStrike;
	private bool	_isSpare;	
	private bool	_showTotalScore;
	private int[]	_scores;
	private int[] 	_polarScores;
	private int		_strikeBonus;
	private int 	_currentBoostBonus;
	private int		_currentpinHitBonus;
	private SHOOT_PERFORMANCE _performance;
	private int		_totalScore				= -1;

	public RoundScore()
	{
		Scores = new int[3];
	}

	/// <summary>
	/// Every slot starts at −1 so that CalculateTotalScore can skip shots not yet taken; the
	/// parameterless constructor leaves zeros instead.
	/// </summary>
	public RoundScore(int pNumShots)
	{
		Scores = new int[pNumShots];
		for (int i = 0; i < _scores.Length; i++) 
		{
			_scores[i]	=	-1;
		}
	}

	/// <summary>
	/// The parameters share the fields' names, so this. is needed to reach the fields.
	/// </summary>
	public RoundScore(bool _isStrike, bool _isSpare, int _firstScore, int _secondScore, int _totalScore)
	{
		Scores		=	new int[2];
		this._isStrike	=	_isStrike;
		this._isSpare	=	_isSpare;
		Scores[0]		=	_firstScore ;
		Scores[1]		=	_secondScore;
		this._totalScore	=	_totalScore;
	}

	public int[] Scores  {
		get{
			if(_scores == null)
			{
				PolarBowlerUtils.PrintWarning("Scores array is null in RoundScore class");
			}
			return _scores;
		}
		set{_scores = value;}
	}

	public bool IsStrike {
		get {return _isStrike;}
		set {_isStrike = value;}
	}

	public bool IsSpare {
		get {return _isSpare;}
		set {_isSpare = value;}
	}

	public bool ShowTotalScore {
		get {return _showTotalScore;}
		set {_showTotalScore = value;}
	}

	public int TotalScore {
		get {return _totalScore;}
		set {_totalScore = value;}
	}

	public int StrikeBonus{
		get {return _strikeBonus;}
		set {_strikeBonus = value;}
	}

	public SHOOT_PERFORMANCE Performance
	{
		get {return _performance;}
		set {_performance = value;}
	}

	public int GetShotScore(int pIndex)
	{
		return Scores[pIndex];
	}

	public void SetShotScore(int pIndex, int pScore)
	{
		Scores[pIndex] = pScore;
		EvaluatePerformance (pIndex, pScore);
		_totalScore = CalculateTotalScore ();
	}

	/// <summary>
	/// Persists across calls on this instance. In round 9 it marks that the next shot is rated like
	/// a first ball on a fresh rack.
	/// </summary>
	bool needReset = false;

	public void EvaluatePerformance(int pShoot, int pPins)
	{
		int totalShootScore = 0;
		Game currentGame = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame;
		int round = currentGame.CurrentRound;
		// This sum includes −1 for untaken slots. In round 9, shots 7 then 3 give 7 + 3 − 1 = 9
		// when the second shot is rated.
		for (int i = 0; i != _scores.Length; i++) {			
			totalShootScore += _scores [i];			
		}

		if( round != 9 ) //ROUNDS 1 - 9
		{
			// A first ball rates 10 pins as excellent, 7 to 9 as good, and 0 to 6 as bad.
			if (pShoot == 0) {
				if (pPins == All_PINS) {
					_performance = SHOOT_PERFORMANCE.EXCELLENT_SHOOT;
				} else if (pPins > OVER_HALF) {
					_performance = SHOOT_PERFORMANCE.GOOD_SHOOT;
				} else {
					_performance = SHOOT_PERFORMANCE.BAD_SHOOT;
				}
			} else if (pShoot == 1) {
				if (totalShootScore > 8) {
					_performance = SHOOT_PERFORMANCE.GOOD_SHOOT;
				} else {
					_performance = SHOOT_PERFORMANCE.BAD_SHOOT;
				}
			}
		} else { //GOOD THE TENTH ROUND
			
			if (pShoot == 0) {
				
				if (pPins == All_PINS) {
					_performance = SHOOT_PERFORMANCE.EXCELLENT_SHOOT;
					needReset = true;
				} else if (pPins > OVER_HALF) {
					_performance = SHOOT_PERFORMANCE.GOOD_SHOOT;
				} else {
					_performance = SHOOT_PERFORMANCE.BAD_SHOOT;
				}
			} else if (pShoot == 1) {
				// After a strike on shot 0, shot 1 is rated as a fresh first ball. After a shot-1
				// rating by the running sum, the flag is set so that shot 2 is rated fresh. For
				// example, 7 then 3 rates good, because 9 > 8.
				if (needReset) {
					needReset = false;
					if (pPins == All_PINS) {
						_performance = SHOOT_PERFORMANCE.EXCELLENT_SHOOT;
						needReset = true;
					} else if (pPins > OVER_HALF) {
						_performance = SHOOT_PERFORMANCE.GOOD_SHOOT;
					} else {
						_performance = SHOOT_PERFORMANCE.BAD_SHOOT;
					}
				} else {
					if (totalShootScore > 8) {
						_performance = SHOOT_PERFORMANCE.GOOD_SHOOT;
					} else {
						_performance = SHOOT_PERFORMANCE.BAD_SHOOT;
					}
					needReset = true;
				}
			}  else if (pShoot == 2) {
				if (needReset) {
					needReset = false;
					if (pPins == All_PINS) {
						_performance = SHOOT_PERFORMANCE.EXCELLENT_SHOOT;
						needReset = true;
					} else if (pPins > OVER_HALF) {
						_performance = SHOOT_PERFORMANCE.GOOD_SHOOT;
					} else {
						_performance = SHOOT_PERFORMANCE.BAD_SHOOT;
					}
				} else {
					if (totalShootScore > 8) {
						_performance = SHOOT_PERFORMANCE.GOOD_SHOOT;
					} else {
						_performance = SHOOT_PERFORMANCE.BAD_SHOOT;
					}
					needReset = true;
				}
			} else {
				_performance = SHOOT_PERFORMANCE.BAD_SHOOT;
			}
		}
	}

	/// <summary>
	/// Untaken −1 slots count as zero here, so [7, −1] totals 7.
	/// </summary>
	public int CalculateTotalScore()
	{
		int totalScore	=	0;

		for(int i = 0; i<Scores.Length;i++)
		{
			if(Scores[i] != -1)
			{
				totalScore = totalScore + Scores[i];
			}
		}

		return totalScore;
	}

	public enum SHOOT_PERFORMANCE
	{
		EXCELLENT_SHOOT	= 0,
		GOOD_SHOOT		= 1,
		BAD_SHOOT		= 2
	}
}
