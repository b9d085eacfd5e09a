using UnityEngine;

/// <summary>
/// This class checks which achievements should have been raised after the last action from the Character
/// </summary>
public class AchievementChecker
{
	private int _lastRoundChecked;
	private Character _mainCharacter;

	private bool _verbose = true;

	#region PUBLIC_PROPS

	public Character MainCharacter
	{
		get{return _mainCharacter;}
		set{ _mainCharacter = value; }
	}
	#endregion
	#region PUBLIC_METHODS

	public void Check(int lastRound, int lastTurn)
	{
		if(_mainCharacter == null)
		{
			return;
		}

		_lastRoundChecked = lastRound;
		PrintMessage("Checking for achievements...");

		CheckEnhanceAchievement();
		CheckBearMinimumAchievement();
		CheckStrikeOne();
		CheckGobbleGobble();
		CheckCrazyDriver();
		CheckCrateScott();
		CheckNicePitch();
		CheckLuftBallons();
		CheckMindTheGap();
		CheckSplitTheGoalPosts();
		CheckFinalScoringAchievements();
	}
	#endregion


	#region PRIVATE_METHODS

	/// <summary>
	/// Gets the round for achievements calculation.
	/// </summary>
	/// <returns>The round for achievements calculation.</returns>
	private int GetRoundForAchievementsCalculation()
	{
		return _lastRoundChecked;
	}

	#region ACHIEVEMENTS_MANAGEMENT_METHODS
	
	/// <summary>
	/// Gets the total of the balloons popped
	/// </summary>
	/// <returns>The total balloons popped.</returns>
	private int GetTotalBalloonsPopped()
	{
		int balloonsPopped = 0;
		if (PlayerPrefs.HasKey( "PoppedBalloons" ) )
		{
			balloonsPopped = PlayerPrefs.GetInt("PoppedBalloons");
		}
		return balloonsPopped;
	}
	
	/// <summary>
	/// Gets the total of crates collected
	/// </summary>
	/// <returns>The total collected crates.</returns>
	private int GetTotalCollectedCrates()
	{
		int collectedCrates = 0;
		if(PlayerPrefs.HasKey ( "CollectedCrates" ) )
		{
			collectedCrates = PlayerPrefs.GetInt ( "CollectedCrates" );
		}
		return collectedCrates;
	}
	
	/// <summary>
	/// Gets whether the character has fallen in gutter.
	/// </summary>
	/// <returns><c>true</c>, if in gutter was fallen, <c>false</c> otherwise.</returns>
	private bool HasFallenInGutter()
	{
		return _mainCharacter.HasDoneEvent ( Character.GameEvent.FALL_IN_GUTTER );
	}

	/// <summary>
	/// Calculates the levels for final scoring achievements.
	/// </summary>
	private void CheckFinalScoringAchievements()
	{
		PrintMessage( "Checking final scoring achievements....");
		//Calculate the last round to evaluate
		int lastRound = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.CurrentRound;
		bool isSnowBallBoostUsed = _mainCharacter.HasDoneEvent( Character.GameEvent.SNOWBALL_BOOST_USED);
		bool isBalloonBoostUsed = _mainCharacter.HasDoneEvent( Character.GameEvent.BALLOON_POP_BOOST_USED );
		
		if(lastRound == 9)
		{
			// If we are in the final round, then check the following achievements
			// Perfect Game & Balloon Animal
			int score = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.PlayerScores[lastRound].TotalScore;
			if(score != -1)
			{
				if(score == 300)
				{
					AchievementManager.Instance.RegisterAchievementProgress( "Perfect_Game", 100);
				}
				// Lesson Time
				PrintMessage( "Total score: " + RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.PlayerScores[lastRound].TotalScore);
				if(score < 50)
				{
					AchievementManager.Instance.RegisterAchievementProgress( "Lesson_Time", 100);
				}
				//Pitch perfect (perfect game + snowball boost selected )
				if(isSnowBallBoostUsed && score == 300)
				{
					AchievementManager.Instance.RegisterAchievementProgress( "Pitch_Perfect", 100);
				}
				//Balloon animal (perfect game + balloon boost selected )
				if(isBalloonBoostUsed && score == 300)
				{
					AchievementManager.Instance.RegisterAchievementProgress( "Balloon_Animal", 100);
				}
				//Pineapple Prince (perfect game with viking)
				if(RegularGameplayManager.Singleton.CurrentPlayerIndex == 1  && score == 300)
				{
					AchievementManager.Instance.RegisterAchievementProgress( "Pineapple_Prince", 100);
				}
				//Strong Finish (3 or more strikes in the last round)
				if(score < 300)
				{
					int strikesCount = 0;
					for( int i=0;  i < 3; i++)
					{
						if(RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.PlayerScores[lastRound].Scores[i] == 10)
						{
							strikesCount ++;
						}
					}
					if(strikesCount >= 3 && strikesCount != 12)// (Not a perfect game)
					{
						AchievementManager.Instance.RegisterAchievementProgress( "Strong_Finish", 100);
					}
				}
			}
		}
		PrintMessage("*************");
	}

	/// <summary>
	/// Calculates the levels for the Nice Pitch achievement
	/// </summary>
	private void CheckNicePitch()
	{
		PrintMessage( "Checking achievement: Nice Pitch" );
		
		int round2Verify = GetRoundForAchievementsCalculation();

		bool isSpare = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.PlayerScores[round2Verify].IsSpare;
		Boost.POWER_TYPE powerType = BoostManager.Singleton.SelectedBoost != null? BoostManager.Singleton.SelectedBoost.GetPowerType(): Boost.POWER_TYPE.NONE;
		if( isSpare && powerType == Boost.POWER_TYPE.SNOW_BALL_THROW_TYPE)
		{
			AchievementManager.Instance.RegisterAchievementProgress("Nice_Pitch", 100);
		}
		PrintMessage( "*************");
	}

	/// <summary>
	/// Calculates the levels for the Split The Goalposts achievement
	/// </summary>
	private void CheckSplitTheGoalPosts()
	{
		PrintMessage( "Checking achievement: Split the Goal Posts" );
		
		int round2Verify = GetRoundForAchievementsCalculation();
		
		bool isSpare = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.PlayerScores[round2Verify].IsSpare;
		bool isSplitAndConvert = _mainCharacter.HasDoneEvent( Character.GameEvent.SPLIT_7_10 );
		Boost.POWER_TYPE powerType = BoostManager.Singleton.SelectedBoost != null? BoostManager.Singleton.SelectedBoost.GetPowerType(): Boost.POWER_TYPE.NONE;
		
		if(isSpare && isSplitAndConvert && powerType == Boost.POWER_TYPE.NONE)
		{
			AchievementManager.Instance.RegisterAchievementProgress("Goal_Posts", 100);
		}
		PrintMessage("*************");
	}

	/// <summary>
	/// Calculates the levels for the Mind the Gap achievement
	/// </summary>
	private void CheckMindTheGap()
	{
		PrintMessage( "Checking achievement: Mind the Gap" );
		
		if(HasFallenInGutter())
		{
			AchievementManager.Instance.RegisterAchievementProgress("The_Gap", 100);
		}

		PrintMessage("*************");
	}

	/// <summary>
	/// Calculates the level for the Luftballons achievement
	/// </summary>
	private void CheckLuftBallons()
	{
		PrintMessage( "Checking achievement: Luftballons" );
		
		int poppedBalloons = GetTotalBalloonsPopped();

		int progress = (poppedBalloons * 100) / 99;
		AchievementManager.Instance.RegisterAchievementProgress( "99_balloons", progress );
		
		PrintMessage("*************");
	}

	/// <summary>
	/// Calculates the levels for the Crate Scott achievement
	/// </summary>
	private void CheckCrateScott()
	{
		PrintMessage( "Checking achievement: Crate Scott" );
		
		int collectedCrates = GetTotalCollectedCrates();
		
		AchievementManager.Instance.RegisterAchievementProgress( "Crate_Scott", collectedCrates);
		
		PrintMessage("*************");
	}

	/// <summary>
	/// Calculates the levels for the Crazy Driver achievement
	/// </summary>
	private void CheckCrazyDriver()
	{
		PrintMessage( "Checking achievement: Crazy Driver" );
		
		int bumperHits = _mainCharacter.BumperHits;
		
		if( bumperHits == 3 )
		{
			AchievementManager.Instance.RegisterAchievementProgress( "Crazy_Driver", 100);
		}
		PrintMessage("*************");
	}

	/// <summary>
	/// Calculates the levels for the Gobble Gobble Achievement
	/// </summary>
	private void CheckGobbleGobble()
	{
		PrintMessage( "Checking achievement: Gobble Gobble" );

		int round2Verify = GetRoundForAchievementsCalculation();
		if(round2Verify >= 2)
		{
			int roundStart = round2Verify - 2;
			int strikesInRow = 0;
			//Check the last 3 rounds to see if we got 3 strikes in a row
			for(int i=0; i < 3; i++)
			{
				if(RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.PlayerScores[roundStart + i].IsStrike)
				{
					strikesInRow ++;
				}
			}
			if( strikesInRow == 3)
			{
				AchievementManager.Instance.RegisterAchievementProgress( "Turkey", 100);
			}
		}
		PrintMessage("*************");
	}

	/// <summary>
	/// Calculates the levels for the Strike One achievement
	/// </summary>
	private void CheckStrikeOne()
	{
		PrintMessage( "Checking achievement: Steerike one" );
		
		int round2Verify = GetRoundForAchievementsCalculation();
		
		bool isStrike = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.PlayerScores[round2Verify].IsStrike;
		PrintMessage("Steerike One -> round to check: " + round2Verify);
		if( isStrike )
		{
			PrintMessage("IS STRIKE!!! Registering...");
			AchievementManager.Instance.RegisterAchievementProgress ( "Strike_One", 100);
		}
		PrintMessage("*************");
	}

	/// <summary>
	/// Calculates the level for the enhance achievement
	/// </summary>
	private void CheckEnhanceAchievement()
	{
		PrintMessage("Checking enhance achievement");
		
		int round2Verify = GetRoundForAchievementsCalculation();
		int multiplier = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.CurrentMultiplier;
		bool isStrike = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.PlayerScores[round2Verify].IsStrike;
		if(multiplier == 3 && isStrike )
		{
			AchievementManager.Instance.RegisterAchievementProgress( "3X_Multiplier", 100);
		}
		PrintMessage("*************");
	}

	/// <summary>
	/// Calculates the level for the bear minimum achievement
	/// </summary>
	private void CheckBearMinimumAchievement()
	{
		PrintMessage( "Checking bear minimum achievement" );
		int pinsCount = _mainCharacter.MyPinManager.GetNumberOfPinsDropped();
		int currentTurn = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.CurrentTurn;

		if(pinsCount == 1 && currentTurn == 2)
		{
			AchievementManager.Instance.RegisterAchievementProgress( "Bear_Minimum", 100);
		}
		PrintMessage("*************");
	}
	#endregion

	/// <summary>
	/// Prints the message if the verbose mode is enable and debugging is active for this project
	/// </summary>
	/// <param name="message">Message.</param>
	private void PrintMessage(string message)
	{
		if(_verbose && Debug.isDebugBuild)
		{
			Debug.Log (message);
		}
	}

	#endregion

}
