/*
 * Shows two leaderboards, bowling score and polar score. Start instantiates each from the same
 * prefab at its own reference transform. Each Leaderboard builds its cells in its own Start, so
 * Update polls both StartFinished flags and fills both boards on the first frame they are ready.
 * Scores come from the top-score lists of the wrapper that the factory returns for the current
 * device, cast to AndroidGameCenterWrapper.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardTabScreen : MonoBehaviour {
	
	public GameObject leaderBoardPrefab;
	public Transform polarScoreLeaderBoardReference;
	public Transform bowlingScoreLeaderBoardReference;
	
	public GameObject LeaderBoardPrefab { 
		get {
			if (leaderBoardPrefab == null) {
				Debug.LogError("LeaderBoardPrefab is null in LeaderboardTabScreen");
			}
			return leaderBoardPrefab;
		}
	}
	
	protected Leaderboard _polarScoreLeaderBoard;
	
	protected Leaderboard PolarScoreLeaderBoard {
		get {
			if (_polarScoreLeaderBoard == null) {
				Debug.LogError("PolarScoreLeaderBoard is null in LeaderboardTabScreen!");
			}
			return _polarScoreLeaderBoard;
		}
		set {
			this._polarScoreLeaderBoard = value;
		}
	}
	
	protected Leaderboard _bowlingScoreLeaderBoard;
	
	protected Leaderboard BowlingScoreLeaderBoard {
		get {
			if (_bowlingScoreLeaderBoard == null) {
				Debug.LogError("BowlingScoreLeaderBoard is null in LeaderboardTabScreen!");
			}
			return _bowlingScoreLeaderBoard;
		}
		set {
			this._bowlingScoreLeaderBoard = value;
		}
	}
	
	// Use this for initialization
	private void Start () {
		BowlingScoreLeaderBoard = InstantiateLeaderBoardAtPosition(bowlingScoreLeaderBoardReference.position, "bowling_score_leaderboard");
		PolarScoreLeaderBoard = InstantiateLeaderBoardAtPosition(polarScoreLeaderBoardReference.position, "polar_score_leaderboard");
	}
	
	/// <summary>
	/// Set before filling, so the fill happens at most once, even when it ends in an error log.
	/// </summary>
	protected bool _leaderBoardsWereInitialized;
	
	// Update is called once per frame
	void Update () {
		if(!_leaderBoardsWereInitialized && PolarScoreLeaderBoard.StartFinished && BowlingScoreLeaderBoard.StartFinished) {
			_leaderBoardsWereInitialized = true;
			// A direct cast, so a wrapper of another type throws InvalidCastException instead of
			// giving null; the null branch handles only a null return from the factory.
			AndroidGameCenterWrapper gameCenter = (AndroidGameCenterWrapper) GameCenterWrapperFactory.GetInstanceForCurrentDevice();
			if(gameCenter != null){
				FillLeaderBoard(BowlingScoreLeaderBoard, gameCenter.BowlingScoreLeaderBoardManager.TopScores);
				FillLeaderBoard(PolarScoreLeaderBoard, gameCenter.PolarScoreLeaderBoardManager.TopScores);
			} else {
				Debug.LogError("Couldn't get AndroidGameCenterWrapper from GameCenterWrapperFactory");
			}
		}
	}
	
	protected Leaderboard InstantiateLeaderBoardAtPosition(Vector3 pPosition, string name) {
		GameObject leaderBoardGameObject = Instantiate(LeaderBoardPrefab) as GameObject;
		Leaderboard result = null;
		if (leaderBoardGameObject != null) {
			result = leaderBoardGameObject.GetComponent<Leaderboard>();
		}
		if (result == null) {
			Debug.LogError("Couldn't instantiate leader board prefab");
		} else {
			leaderBoardGameObject.transform.position = pPosition;
			leaderBoardGameObject.transform.parent = this.transform;
			leaderBoardGameObject.transform.name = name;
		}
		return result;
	}
	
	/// <summary>
	/// Entry i of data goes to cell i. A score of -1, the local manager's no-score marker, shows
	/// localized placeholder text and "-" as the date. Each entry beyond the board's size logs an
	/// error instead of being shown.
	/// </summary>
	private void FillLeaderBoard(Leaderboard leaderBoard, List<Pair<int, string>> data){
		for(int i = 0; i < data.Count; i++){
			if(data[i].First == -1){
				leaderBoard.SetLeaderBoardEntry(i, BELVONIALocalizer.LocalizeText("NoScoreYetText"), "-");
			} else {
				leaderBoard.SetLeaderBoardEntry(i, data[i].First.ToString(), data[i].Second.ToString());	
			}
		}
	}
	
}
