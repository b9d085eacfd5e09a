/*
 * Screen shown after the bear return sequence. Initialize hides the in-game scoreboard, fills this
 * screen's own frame rows from the current player's round scores, shows the polar and bowling
 * bonus totals, and hides the penguin. The screen ends through the skip button, Enter or Space, or
 * when the character's bearReturn reports ReturnFinished. All three paths go through
 * OnSkipButtonPressed, which restores the character and tells RegularGameplayManager that the
 * scene ended. Exit turns the penguin back on. FillAllScores expects ten RoundScore entries and
 * one FrameScoreManager per frame in _scoreManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class BearReturnScreen : PolarBowlerMenuScreen 
{
	
	/// <summary>
	/// A first shot equal to this counts as a strike, and two shots that sum to it count as a
	/// spare.
	/// </summary>
	private const int _maxPins = 10;
	
	
	public FPLUIAnimatedButton skipButton;
	public GameObject NormalBowlingFrameScorePrefab;
	public GameObject LastBowlingFrameScorePrefab;
	public GameObject scoreboard;
    public BELVONIAText polarScore;
    public BELVONIAText bonusScore;
    public BELVONIAText bowlingBonus;

	/// <summary>
	/// Indexed by frame number, 0 to 9; FillAllScores and the two Set methods write through it.
	/// </summary>
	public List<FrameScoreManager> _scoreManager = new List<FrameScoreManager>();
	
    //Aux variables
	private float _initialTime;
	/// <summary>
	/// Update adds a further 0.1 s, so _showedScores flips about 2.1 s after Initialize.
	/// </summary>
	private float _animationWaitTime = 2.0f;
	private bool _showedScores;
	private bool _startedAnimation;
	/// <summary>
	/// Set by the first skip so the ReturnFinished check in Update does not call
	/// OnSkipButtonPressed again on every frame.
	/// </summary>
	private bool _exit;
    RegularCharacter _mainCharacter;
    private GameObject _penguin;
	
	/// <summary>
	/// Update reads _mainCharacter without a null check, so a tagged player with a RegularCharacter
	/// must exist before this screen updates.
	/// </summary>
	public override void Initialize()
	{
        ScoreboardManager.Singleton.DisableScoreBoard();
        GameObject player = GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG);
        if (player)
        {
            _mainCharacter = player.GetComponent<RegularCharacter>();
        }

		FillAllScores( RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.PlayerScores);
		_initialTime = Time.time;
		SetPolarScore();
        _penguin = GameObject.FindGameObjectWithTag(Definitions.PENGUIN_TAG);
        if (_penguin)
        {
        	// Disabled here and re-enabled in Exit.
        	_penguin.SetActiveRecursively(false);
        }
        _showedScores = false;
        skipButton.OnClick +=OnSkipButtonPressed;
	}
	
    
    
	private void OnSkipButtonPressed(FPLUIAnimatedButton sender)
	{
	    BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
        // Set before anything else so the ReturnFinished branch in Update will not re-enter.
        _exit = true;
        _mainCharacter.bearReturn.Reset();
	    if (_mainCharacter)
	    {
	        _mainCharacter.Restore();
	    }
        // The shot result is stored before BearReturnSceneEnded is called, so the manager already
        // has it when it runs.
        RegularGameplayManager.Singleton.CurrentPlayerLastShotResult = Definitions.REGULAR_SHOT_RESULT;
		RegularGameplayManager.Singleton.BearReturnSceneEnded();
	}
	
	public override void Update()
	{
		if(_initialTime + _animationWaitTime+0.1f < Time.time && !_showedScores) 
		{
			_showedScores = true;
		}
        if(_mainCharacter.bearReturn.ReturnFinished && !_exit)
        {
            OnSkipButtonPressed(skipButton);
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
        {
            OnSkipButtonPressed(skipButton);
        }
		base.Update();
	}

	/// <summary>
	/// Frames 0 to 8 go through the loop, since Count - 1 is 9 for ten rounds. Shot 0 shows X for
	/// 10, blank for -1 and the number otherwise; shot 1 shows / for a spare. A frame's total stays
	/// blank while later shots can still change it. Example: frame 3 is a strike and frame 4 holds
	/// [7, -1], so the third condition holds and frame 3 shows no total until frame 4's second shot
	/// is thrown. The last frame is handled after the loop, shot by shot.
	/// </summary>
	public  void FillAllScores(List<RoundScore> pPlayerScores) {
		
		for(int i=0 ; i < pPlayerScores.Count - 1 ; i++) {
			
			if(pPlayerScores[i].GetShotScore(0) == _maxPins) {
				SetScoreForFrame(i, 0, "X");
			}
			else if (pPlayerScores[i].GetShotScore(0) == -1){
				SetScoreForFrame(i, 0, string.Empty);
			}
			else {
				SetScoreForFrame(i, 0, pPlayerScores[i].GetShotScore(0) + string.Empty);
			}
			
			if(pPlayerScores[i].IsSpare) {
				SetScoreForFrame(i, 1, "/");
			}
			else if (pPlayerScores[i].GetShotScore(1) == -1) {
				SetScoreForFrame(i, 1, string.Empty);
			}
			else {
				SetScoreForFrame(i, 1, pPlayerScores[i].GetShotScore(1) + string.Empty);
			}
			// For a double strike, frames before 8 wait on the first shot of frame i+2; frame 8
			// waits on the second shot of frame 9, because the last frame holds the bonus balls.
			if(pPlayerScores[i].TotalScore == -1 ||
			   (pPlayerScores[i].IsStrike && pPlayerScores[i+1].Scores[0] == -1 && pPlayerScores[i+1].Scores[1] == -1) ||
			   (pPlayerScores[i].IsStrike && !pPlayerScores[i+1].IsStrike && pPlayerScores[i+1].Scores[0] != -1 && pPlayerScores[i+1].Scores[1] == -1) ||
			   (pPlayerScores[i].IsStrike && pPlayerScores[i+1].IsStrike && ((i < 8 && pPlayerScores[i+2].Scores[0] == -1) || (i == 8 && pPlayerScores[i+1].Scores[1] == -1)) ) ||
			   (pPlayerScores[i].IsSpare && pPlayerScores[i+1].Scores[0] == -1) ||
			   (pPlayerScores[i].Scores[0] != -1 && pPlayerScores[i].Scores[1] == -1 && !pPlayerScores[i].IsStrike)) {
				SetTotalScoreForFrame(i, string.Empty);
			}
			else {
				SetTotalScoreForFrame(i, pPlayerScores[i].TotalScore + string.Empty);
			}
		}
		// set last frame score
		for (int j = 1; j <= 3; j++) {
			DetermineStringScoreForFrame(pPlayerScores, 9, j, pPlayerScores[9].GetShotScore( j-1 ) );
		}
		// The last frame's total stays blank if it has a strike or a spare and the third shot is
		// still -1, or if it is an open frame whose second shot is missing.
		if(pPlayerScores[9].TotalScore == -1 ||
		   (pPlayerScores[9].IsStrike && pPlayerScores[9].Scores[2] == -1) ||
		   (pPlayerScores[9].IsSpare && pPlayerScores[9].Scores[2] == -1) ||
		   (pPlayerScores[9].Scores[0] != -1 && pPlayerScores[9].Scores[1] == -1 && !pPlayerScores[9].IsSpare && !pPlayerScores[9].IsStrike)) {
			SetTotalScoreForFrame(9, string.Empty);
		}
		else {
			SetTotalScoreForFrame(9, pPlayerScores[9].TotalScore + string.Empty);
		}
	}
	
	/// <summary>
	/// Turns one shot into its display mark. For turns after the first, the previous shot plus this
	/// one is compared with 10. Example for shots 7 then 3: turn 2 gives 7 + 3 = 10 and the first
	/// shot is not 10, so the code reaches the / branch. Example for 10, 10, 10 in the last frame:
	/// turn 1 is X; turn 2 is X because shot 0 was 10; turn 3 is X because shot 1 was 10. The X
	/// cases after turn 1 apply only when pCurrentRound is the last index of _scoreManager.
	/// </summary>
	private void DetermineStringScoreForFrame(List<RoundScore> scores, int pCurrentRound, int pCurrentTurn, int pScore) {
		string wScore = string.Empty + pScore;
		RoundScore wFrameScore = scores[pCurrentRound];
		
		if( pScore == _maxPins ||
		   (pCurrentTurn > 1 && wFrameScore.GetShotScore(pCurrentTurn -2) + pScore == _maxPins &&
		   (wFrameScore.GetShotScore(pCurrentTurn -2) != _maxPins || wFrameScore.GetShotScore(pCurrentTurn -1) == _maxPins))) {
			if(pCurrentTurn == 1 || (pCurrentRound == _scoreManager.Count - 1 && pScore == _maxPins &&
			  	( ( pCurrentTurn == 2 && wFrameScore.GetShotScore( 0 ) == _maxPins) ||
				  ( pCurrentTurn == 3 && (wFrameScore.GetShotScore( 1 ) == _maxPins || wFrameScore.IsSpare) ) ) ) ) {
				wScore = "X";
			}
			else if (pCurrentTurn == 2 || !wFrameScore.IsSpare){
				wScore = "/";
			}
		}		
		
		// -1 marks a shot not yet thrown, and it is shown as blank.
		if(wScore.Equals("-1")) {
			wScore = string.Empty;
		}
		SetScoreForFrame(pCurrentRound, pCurrentTurn -1, wScore);
	}
	
	public void SetScoreForFrame(int pFrameNumber, int pShotNumber, string score) {
		if (pFrameNumber >= _scoreManager.Count) {
			Debug.LogError("Index out of bounds in Set Score For Frame in ScoreBoardManager. Max index: " + _scoreManager.Count + " Index received: " + pFrameNumber);
		}
		
		// pShotNumber is the 0-based shot within the frame.
		_scoreManager[pFrameNumber].SetScore(pShotNumber, score);
	}
	
	public void SetTotalScoreForFrame(int pFrameNumber, string score) {
		if (pFrameNumber >= _scoreManager.Count) {
			Debug.LogError("Index out of bounds in Set Total Score For Frame in ScoreBoardManager. Max index: " + _scoreManager.Count + " Index received: " + pFrameNumber);
		}
		
		_scoreManager[pFrameNumber].SetTotalScore(score);
	}
	
	/// <summary>
	/// Looks for a child named Scores and sets each BELVONIAText under it to visible or hidden;
	/// nothing happens when that child is absent.
	/// </summary>
	private void HideScores(bool hide)
	{
		Transform scores = transform.gameObject.transform.FindChild("Scores");
		if (scores != null)
		{
			BELVONIAText[] texts = scores.gameObject.GetComponentsInChildren<BELVONIAText>();
			if (texts != null)
			{
				for (int i = 0; i < texts.Length; i++)
				{
					MenuManager.SetVisible(texts[i].gameObject, !hide);
				}
			}
		}
	}
	
    /// <summary>
    /// The bonus label shows the polar total and the bowling label shows LastScore; the main label
    /// shows their sum. For example, 1200 and 150 display as 1200, 150 and 1350. The dictionary
    /// must contain "totalScore", or the indexer throws.
    /// </summary>
    void SetPolarScore()
    {
        Player player = RegularGameplayManager.Singleton.GetPlayer(RegularGameplayManager.Singleton.CurrentPlayerIndex);
        Dictionary<string, int> polarScoreData = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.GetTotalPolarScore();
        int bowlingBonusScore = player.PlayerGame.LastScore;
        bowlingBonus.Text = bowlingBonusScore.ToString();
		bonusScore.Text = polarScoreData["totalScore"].ToString();
		polarScore.Text = (polarScoreData["totalScore"] + bowlingBonusScore).ToString();
    }
	
    public override void Exit() 
    {
	    // Turns back on the penguin that Initialize disabled.
	    if (_penguin)
	    {
	        _penguin.SetActiveRecursively(true);
	    }
        base.Exit();
	}
}
