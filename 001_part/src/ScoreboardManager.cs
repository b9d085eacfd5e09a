using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Score board manager. This will hold all logic for everything that has to do with scoring in PGB.
/// </summary>
public class ScoreboardManager : MonoBehaviour
{
	#region PUBLIC_PROPS

	public GameObject NormalBowlingFrameScorePrefab;
	public GameObject LastBowlingFrameScorePrefab;
	public BELVONIAText playerName;

	public bool ScoreValidated 
	{
		get
		{
			return _scoreValidated;
		}
		set
		{
			_scoreValidated = value;
		}
	}

	public FrameScoreManager[] ScoreManager 
	{
		get
		{
			if(_scoreManager == null)
			{
				PolarBowlerUtils.PrintWarning ( "Frame Score Manager in ScoreboardManager is null!" );
			}
			return _scoreManager; 
		}
		set{ _scoreManager = value; }
	}

	public static ScoreboardManager Singleton 
	{
		get
		{
			if(_singleton == null)
			{
				_singleton = GameObject.FindGameObjectWithTag(Definitions.SCORE_BOARD_MANAGER_TAG).GetComponent<ScoreboardManager>();
			}
			return _singleton;
		}
	}
	
	public bool IsRoundFinished 
	{
		get{return _isRoundFinished;}
		set{_isRoundFinished = value;}
	}

	
	public bool IsScoreboardCreated
	{
		get{return _isScoreboardCreated;}
		set{_isScoreboardCreated = value;}
	}

	public int CurrentFrame 
	{
		get{return _currentFrame;}
		set{_currentFrame = value;}
	}

	#endregion
	
	#region PRIVATE_PROPS

	private const int _maxPins = 10;
	private const int _maxRounds = 10;


	private FrameScoreManager[] _scoreManager;// This is how we will handle each items of the board separately.
	
	private bool _isRoundFinished = false; // This will tell us about the end of rounds
	private bool _isScoreboardCreated = false; // This will tell us if the Scoreboard game objects have already been created.
	private int _currentFrame; // This will tell us the current round for the current player.
	private static ScoreboardManager _singleton = null;
	private ScrollManager _scrollManager;
	private bool _scoreValidated; // This will let other scripts know when the current score is validated

	private int _currentTurn;
	private string _scoreInHud = string.Empty;

	#endregion

	#region UNITY_MONO_METHODS

	void Start()
	{

	}

	void Awake()
	{
		Singleton.enabled = true;

		if(!IsScoreboardCreated)
		{
			CreateScore();
			_scrollManager = GetComponent<ScrollManager>();
			_scrollManager.SetItemsScroll(_scoreManager);
			_scrollManager.MoveToCurrentFrame(0);
			DisableScoreBoard();
		}
	}

	#endregion

	#region PUBLIC_METHODS

	/// <summary>
	/// Creates the score board frames.
	/// </summary>
	public void CreateScore()
	{
		playerName.gameObject.SetActiveRecursively(true);
		_scoreManager = new FrameScoreManager[_maxRounds];
		Transform currentChild = null; 

		GameObject frameScore = null;

		for(int i = 0; i < _scoreManager.Length; ++i)
		{
			currentChild = transform.GetChild(i);
			if(currentChild)
			{
				if(i < _scoreManager.Length -1)
				{
					frameScore = InstantiateFrameGameObject(NormalBowlingFrameScorePrefab, currentChild);
				}
				else
				{
					frameScore = InstantiateFrameGameObject(LastBowlingFrameScorePrefab, currentChild);
				}

				frameScore.name = name +"_frame_" + (i + 1);// I do this to have better names for debugging purposes.
				frameScore.GetComponent<FrameScoreManager>().frameNumber.Text = (i+1).ToString();
				_scoreManager[i] = frameScore.GetComponent<FrameScoreManager>();
			}
			else
			{
				PolarBowlerUtils.PrintWarning( "Didn't find child " + i + " in children nodes of player_score");
			}
		}

		_isScoreboardCreated = true;
	}

	/// <summary>
	/// This method build a specific score game objects.
	/// </summary>
	/// <returns>The frame gameobject.</returns>
	/// <param name="pPrefab">P prefab.</param>
	/// <param name="pParent">P parent.</param>
	private GameObject InstantiateFrameGameObject(GameObject pPrefab, Transform pParent)
	{
		GameObject frameGameObj = (GameObject)Instantiate(pPrefab, pParent.position, pParent.rotation);
		frameGameObj.transform.parent = pParent;
		frameGameObj.transform.localScale = Vector3.one;

		return frameGameObj;
	}

	public void CalculateScore( int droppedPins, Player pPlayer)
	{
		//***** IMPORTANT: The order in this method is important because we need to validate the shot BEFORE calculating the score.
		
		//Send the current score to the Validator
		ValidateShot(droppedPins);

		List<RoundScore> playerScores = pPlayer.PlayerGame.PlayerScores;
		int currentRound = pPlayer.PlayerGame.CurrentRound;
		int currentTurn = pPlayer.PlayerGame.CurrentTurn;
		_currentTurn = currentTurn;
		
		if(currentTurn == 1)
		{
			if(currentRound != 0 && currentRound != 1 && playerScores[currentRound-2].IsStrike && playerScores[currentRound-1].IsStrike)
			{
				// Set score for first two frames, since they are all strikes
				playerScores[currentRound-2].TotalScore = playerScores[currentRound-2].TotalScore + droppedPins; 
				playerScores[currentRound-1].TotalScore = playerScores[currentRound-2].TotalScore + playerScores[currentRound-1].GetShotScore(0);
			}
			
			if(currentRound != 0)
			{
				if(playerScores[currentRound-1].IsStrike || playerScores[currentRound-1].IsSpare)
				{
					playerScores[currentRound-1].TotalScore = playerScores[currentRound-1].TotalScore + droppedPins;
				}
			}
			
			if(droppedPins == _maxPins)
			{
				playerScores[currentRound].IsStrike = true;
				playerScores[currentRound].SetShotScore(0 , droppedPins);
				
				pPlayer.PlayerGame.LastScore = playerScores[currentRound].TotalScore;
				
				if(currentRound != 0) // Ignores first frame position, since the first frame has no previous score
				{
					playerScores[currentRound].TotalScore = playerScores[currentRound].TotalScore + playerScores[currentRound-1].TotalScore;
					pPlayer.PlayerGame.LastScore = playerScores[currentRound].TotalScore;
				}
				
				if(currentRound != _maxRounds - 1)
				{
					pPlayer.PlayerGame.LastScore = playerScores[currentRound].TotalScore;
					pPlayer.PlayerGame.CurrentRound++;
					if(RegularGameplayManager.Singleton.IsBumperActive)
					{
						RegularGameplayManager.Singleton.FramesWithBumperOn += 1.0f;
					}

					if (RegularGameplayManager.Singleton.IsAltControlActive)
					{
						RegularGameplayManager.Singleton.FramesWithAltControl += 1.0f;
					}

					_isRoundFinished = true;
				}
				else
				{
					pPlayer.PlayerGame.CurrentTurn += 1;
					//* This will happen after validating the shot, since we don't want to get a repeated shot
				}
			}
			else
			{
				playerScores[currentRound].SetShotScore(0 , droppedPins);
				pPlayer.PlayerGame.LastScore = playerScores[currentRound].TotalScore;
				
				if(currentRound != 0)// Ignores first frame position, since the first frame has no previous score
				{
					playerScores[currentRound].TotalScore = playerScores[currentRound].TotalScore + playerScores[currentRound-1].TotalScore;
					pPlayer.PlayerGame.LastScore = playerScores[currentRound].TotalScore; 
				}
				pPlayer.PlayerGame.CurrentTurn += 1;
			}
			
		}
		else if(currentTurn == 2)
		{
			if(!playerScores[currentRound].IsStrike && playerScores[currentRound].GetShotScore(0)+ droppedPins == _maxPins)
			{
				playerScores[currentRound].IsSpare = true;
			}

			playerScores[currentRound].SetShotScore(1, droppedPins);

			if(currentRound != 0 && playerScores[currentRound-1].IsStrike)
			{
				playerScores[currentRound-1].TotalScore = playerScores[currentRound-1].TotalScore + droppedPins;
			}
			
			if(currentRound != 0) // Ignores first frame position, since the first frame has no previous score
			{
				playerScores[currentRound].TotalScore = playerScores[currentRound].TotalScore + playerScores[currentRound-1].TotalScore;
				pPlayer.PlayerGame.LastScore = playerScores[currentRound].TotalScore; 
			}
			
			pPlayer.PlayerGame.CurrentTurn = 1;
			if(currentRound != _maxRounds - 1)
			{
				pPlayer.PlayerGame.LastScore = playerScores[currentRound].TotalScore;
				pPlayer.PlayerGame.CurrentRound++;
				if(RegularGameplayManager.Singleton.IsBumperActive)
				{
					RegularGameplayManager.Singleton.FramesWithBumperOn += 1.0f;
				}
				
				if (RegularGameplayManager.Singleton.IsAltControlActive)
				{
					RegularGameplayManager.Singleton.FramesWithAltControl += 1.0f;
				}
				_isRoundFinished = true;
				_isRoundFinished = true;
			}
			else if(!playerScores[currentRound].IsStrike && !playerScores[currentRound].IsSpare) // In this case, we are not changing turns since we are at the last turn
			{
				//* This will happen after validating the shot, since we don't want to get a repeated shot
				pPlayer.IsPlayerGameFinished = true;
				IsRoundFinished = true;
			}
			else
			{
				IsRoundFinished = false;// We will have one more to play. We have to reset.
				pPlayer.PlayerGame.CurrentTurn = 3;
			}
		}
		else
		{
			playerScores[currentRound].SetShotScore(currentTurn-1, droppedPins);
			playerScores[currentRound].TotalScore = playerScores[currentRound].TotalScore + playerScores[currentRound-1].TotalScore;
			pPlayer.PlayerGame.LastScore = playerScores[currentRound].TotalScore;
			pPlayer.PlayerGame.CurrentTurn = 1;
			_isRoundFinished = true;
			pPlayer.IsPlayerGameFinished = true;
		}

		HudControlsScreen.pinCount = 0;
		
		//At the end, fill scoreboard with all the new stuff that we know
		FillAllScores(playerScores, _currentFrame);
 		//We need to set the frame that follows right after calculating the score.
		_currentFrame = pPlayer.PlayerGame.CurrentRound;
	}
	
	/// <summary>
	/// Fills all scores in the scorecard based on the scores passed as parameter
	/// </summary>
	/// <param name="pPlayerScores">P player scores.</param>
	public void FillAllScores(List<RoundScore> pPlayerScores, int pCurrentFrame)
	{
		for(int i = 0; i < (pPlayerScores.Count - 1) ; i++)
		{

			// FIRST SHOT RENDERING
			if(pPlayerScores[i].GetShotScore(0) == _maxPins)
			{
				SetScoreForFrame(i, 0, "X");
			}
			else if(pPlayerScores[i].GetShotScore(0) == -1)
			{
				SetScoreForFrame(i, 0, string.Empty);
			}
			else
			{
				SetScoreForFrame(i, 0, pPlayerScores[i].GetShotScore(0) + string.Empty);
			}

			// SECOND SHOT RENDERING
			if(pPlayerScores[i].IsSpare) 
			{
				SetScoreForFrame(i, 1, "/");
			}
			else if(pPlayerScores[i].GetShotScore(1) == -1)
			{
				SetScoreForFrame(i, 1, string.Empty);
			}
			else
			{
				SetScoreForFrame(i, 1, pPlayerScores[i].GetShotScore(1) + string.Empty);
			}

			if(pPlayerScores[i].TotalScore == -1 || 
			   (pPlayerScores[i].IsStrike && pPlayerScores[i + 1].Scores[0] == -1 && pPlayerScores[i + 1].Scores[1] == -1) ||
			   (pPlayerScores[i].IsStrike && !pPlayerScores[i + 1].IsStrike && pPlayerScores[i + 1].Scores[0] != -1 && pPlayerScores[i + 1].Scores[1] == -1) ||
			   (pPlayerScores[i].IsStrike && pPlayerScores[i + 1].IsStrike && (i < _maxPins - 2 && pPlayerScores[i + 2].Scores[0] == -1 || i == _maxPins - 2 && pPlayerScores[i + 1].Scores[1] == -1)) ||
			   (pPlayerScores[i].IsSpare && pPlayerScores[i + 1].Scores[0] == -1) ||
			   (pPlayerScores[i].Scores[0] != -1 && pPlayerScores[i].Scores[1] == -1 && !pPlayerScores[i].IsStrike)) 
			{
				SetTotalScoreForFrame(i, string.Empty);
			}
			else
			{
				SetTotalScoreForFrame(i, pPlayerScores[i].TotalScore + string.Empty);
			}
			
			//Render Extra rolls
			if(i == pPlayerScores.Count - 1)
			{
				if(pPlayerScores[i].IsStrike && pPlayerScores[i].Scores[2] == -1 || 
				   pPlayerScores[i].IsSpare && (pPlayerScores[i].Scores[2] == -1) ||
				   (pPlayerScores[i].Scores[0] != -1 && pPlayerScores[i].Scores[1] == -1 && !pPlayerScores[i].IsSpare && !pPlayerScores[i].IsStrike)) // Is skip frame
				{
					SetTotalScoreForFrame(i, string.Empty);
				}
				else
				{
					SetTotalScoreForFrame(i, pPlayerScores[i].TotalScore + string.Empty);
				}
			}
		}

		

		for(int i = 1; i <= 3; i++)
		{
			DetermineStringScoreForFrame(pPlayerScores, 9, i, pPlayerScores[9].GetShotScore(i-1));
		}
		ForceSpare();
		
		if(pPlayerScores[9].TotalScore == -1 || 
		   (pPlayerScores[9].IsStrike && pPlayerScores[9].Scores[2] == -1) || 
		   (pPlayerScores[9].IsSpare && (pPlayerScores[9].Scores[2] == -1)) ||
		   (pPlayerScores[9].Scores[0] != -1 && pPlayerScores[9].Scores[1] == -1 && !pPlayerScores[9].IsSpare && !pPlayerScores[9].IsStrike))
		{
			SetTotalScoreForFrame(9, string.Empty);
		}
		else
		{
			SetTotalScoreForFrame(9, pPlayerScores[9].TotalScore + string.Empty);
		}
		
		ScrollManager scrollManager = GetComponent<ScrollManager>();
		scrollManager.MoveToCurrentFrame(pCurrentFrame);
	}
	
	/// <summary>
	/// Resets the entire scoreboard.
	/// </summary>
	public void ResetScoreBoard()
	{
		for(int i = 0; i < _scoreManager.Length ; i++)
		{
			ScoreManager[i].SetScore(0, "");
			ScoreManager[i].SetScore(1, "");
			ScoreManager[i].SetTotalScore("");
		}
		
		ScoreManager[ScoreManager.Length-1].SetScore(2,"");
	}

	/// <summary>
	/// Sets the score for the current frame. This needs to be refactored
	/// </summary>
	/// <param name="score">Score.</param>
	public void SetScoreForCurrentFrame(int score)
	{
	}

	/// <summary>
	/// Sets the score for frame.
	/// </summary>
	/// <param name="pFrameNumber">P frame number.</param>
	/// <param name="pShotNumber">P shot number</param>
	/// <param name="score">Score.</param>
	public void SetScoreForFrame(int pFrameNumber, int pShotNumber, string score)
	{
		if(pFrameNumber >= _scoreManager.Length)
		{
			PolarBowlerUtils.PrintError( "Index out of bounds in Set Score For Frame in ScoreBoardManager. Max index: " + _scoreManager.Length + " Index received: " + pFrameNumber);
		}
		_scoreManager[pFrameNumber].SetScore(pShotNumber, score);
	}

	/// <summary>
	/// Sets the total score for frame.
	/// </summary>
	/// <param name="pFrameNumber">P frame number.</param>
	/// <param name="score">Score.</param>
	public void SetTotalScoreForFrame(int pFrameNumber, string score)
	{
		if(pFrameNumber >= _scoreManager.Length)
		{
			PolarBowlerUtils.PrintError( "Index out of bounds in Set Total Score For Frame in ScoreBoardManager. Max index: " + _scoreManager.Length + " Index received: " + pFrameNumber);
		}

		_scoreManager[pFrameNumber].SetTotalScore(score);
	}

	/// <summary>
	/// Destroies the scoreboard. This method should be called at garbage collection points.
	/// </summary>
	public void DestroyScoreboard()
	{
		GameObject.Find( Definitions.PLAYER_NAME_TEXT_OBJECT_NAME ).SetActiveRecursively(false);

		Transform currentChild; 
		for(int i = 0; i < _scoreManager.Length; ++i)
		{
			currentChild = transform.GetChild(i);
			if(currentChild)
			{
				Destroy(currentChild.gameObject);
			}
		}
	}

	/// <summary>
	/// Disables the score board.
	/// </summary>
	public void DisableScoreBoard()
	{
		GetComponent<ScrollManager>().ResetItems();
		this.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Enables the score board.
	/// </summary>
	public void EnableScoreBoard()
	{
		this.gameObject.SetActiveRecursively(true);
		if (_scrollManager) 
		{
			_scrollManager.ResetScales();
		}

	}

	/// <summary>
	/// Disables the name of the player.
	/// </summary>
	public void DisablePlayerName()
	{
		playerName.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Enables the name of the player.
	/// </summary>
	public void EnablePlayerName()
	{
		playerName.gameObject.SetActiveRecursively(true);
	}

	public void RestartCurrentPins()
	{
	}

	public bool isGameFinished()
	{
		return RegularGameplayManager.Singleton.IsGameFinished();
	}

	public void ResetScoreboard()
	{
		_currentFrame = 0;
	}

	#endregion

	#region PRIVATE_METHODS

	private string DetermineStringScoreForFrame(List<RoundScore> scores, int pCurrentRound, int pCurrentTurn, int pScore)
	{
		string score = string.Empty + pScore;
		string shotResult = Definitions.REGULAR_SHOT_RESULT;
		RoundScore roundScore = scores[pCurrentRound];

		Debug.Log("SCORE: " + pCurrentRound + " " + pCurrentTurn +   " " +pScore);
		
		if(pScore == _maxPins || (pCurrentTurn > 1 && 
		   roundScore.GetShotScore(pCurrentTurn - 2) + pScore == _maxPins && 
		   (roundScore.GetShotScore(pCurrentTurn - 2) != _maxPins || roundScore.GetShotScore(pCurrentTurn - 1) == _maxPins)))
		{
			if(pCurrentTurn == 1 || 
			   (pCurrentRound == ScoreManager.Length -1 && pScore == _maxPins && (pCurrentTurn == 2 && roundScore.GetShotScore(0) == _maxPins || pCurrentTurn == 3 && (roundScore.GetShotScore(1) == _maxPins || roundScore.IsSpare))))
			{
				Debug.LogWarning("STRIKE");
				score = "X";
				shotResult = Definitions.STRIKE_SHOT_RESULT;
			}
			else if(pCurrentTurn == 2 || !roundScore.IsSpare)
			{
				Debug.LogWarning("SPARE " + pCurrentTurn + " " + roundScore.IsSpare);
				score = "/";
				shotResult = Definitions.SPARE_SHOT_RESULT;
			}
		}

		if(score.Equals("-1")) // Fix for missing shot
		{
			score = string.Empty;
		}
		else if(shotResult == Definitions.REGULAR_SHOT_RESULT)
		{
			Debug.Log( "REGULAR" );
		}

		SetScoreForFrame(pCurrentRound,pCurrentTurn -1, score);
		_scoreInHud = score;

		ForceSpare();

		return shotResult;
	}

	#endregion

	public void ValidateShot(int droppedPins)
	{
		// First we get the current score
		Game game = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame;
		int round = (game.CurrentRound == _maxRounds ? game.CurrentRound - 1 : game.CurrentRound) ;
		
		string shotResult = DetermineStringScoreForFrame(RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.PlayerScores, round, game.CurrentTurn, droppedPins);

		// Second we place it into the CurrentPlayerLastShotResult so it can be handle properly
		RegularGameplayManager.Singleton.CurrentPlayerLastShotResult = shotResult;

		ForceSpare();
		// Finally we let the HUD know that the score is validated so it can draw it.
		_scoreValidated = true;
	}

	private void ForceSpare()
	{
		if (_scoreInHud == "/" && _currentTurn == 2 && _currentFrame == 9)
		{
			RegularGameplayManager.Singleton.CurrentPlayerLastShotResult = Definitions.SPARE_SHOT_RESULT;
			_scoreInHud = string.Empty;
		}
	}
}
