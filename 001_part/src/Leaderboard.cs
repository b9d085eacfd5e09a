/*
 * Builds a vertical column of leaderBoardSize cells in Start, and lets callers set or read each
 * cell's score and date by zero-based position. Cells start at this object's position and step
 * down 0.3 units each, so with three cells the last sits 0.6 below the first. StartFinished
 * becomes true only after Start has built the cells. LeaderboardTabScreen checks it before filling
 * entries, because positions are checked against the array Start creates.
 */
using UnityEngine;

public class Leaderboard : MonoBehaviour {

	/// <summary>
	/// Negative, so each following cell is placed lower on the y axis.
	/// </summary>
	private const float VERTICAL_SPACE_BETWEEN_LEADER_BOARD_CELLS = -0.3f;
	
	public GameObject leaderBoardCellPrefab;
	public int leaderBoardSize;
	
	public GameObject LeaderBoardCellPrefab {
		get {
			if (leaderBoardCellPrefab == null) {
				Debug.LogError("LeaderBoardCellPrefab is null in Leaderboard!");
			}
			return leaderBoardCellPrefab;
		}
	}
	
	public int LeaderBoardSize {
		get {
			return this.leaderBoardSize;
		}
	}
	
	protected LeaderBoardCell[] leaderBoardCell;
	protected bool _startFinished = false;
	
	public bool StartFinished {
		get {
			return _startFinished;
		}
	}
	
	void Start() {
		Vector3 currentPosition = this.transform.position;
		leaderBoardCell = new LeaderBoardCell[leaderBoardSize];
		for (int index = 0; index < leaderBoardSize; index++) {
			GameObject newCell = Instantiate(LeaderBoardCellPrefab) as GameObject;
			newCell.transform.position = currentPosition;
			newCell.transform.parent = this.transform;
			// Names are numbered from 1, while the positions passed to the accessors are
			// zero-based.
			newCell.name = "leaderboard_cell_"+(index+1);
			leaderBoardCell[index] = newCell.GetComponent<LeaderBoardCell>();
			currentPosition = new Vector3(currentPosition.x, currentPosition.y + VERTICAL_SPACE_BETWEEN_LEADER_BOARD_CELLS, currentPosition.z);
		}
		_startFinished = true;
	}
	
	public void SetLeaderBoardEntry(int position, string score, string date) {
		if (ValidPosition(position)) {
			leaderBoardCell[position].ScoreText = score;
			leaderBoardCell[position].DateText = date;
		} else {
			Debug.LogError("Invalid position received at SetLeaderBoardEntry "+position);
		}
	}
	
	public string GetLeaderBoardCellScore(int position) {
		if (ValidPosition(position)) {
			return leaderBoardCell[position].ScoreText;
		}
		Debug.LogError("Invalid position received at GetLeaderBoardCellScore "+position);
		return string.Empty;
	}
	
	public string GetLeaderBoardCellDate(int position) {
		if (ValidPosition(position)) {
			return leaderBoardCell[position].DateText;
		}
		Debug.LogError("Invalid position received at GetLeaderBoardCellDate "+position);
		return string.Empty;
	}
	
	/// <summary>
	/// Reads leaderBoardCell.Length, so calling any accessor before Start has created the array
	/// throws a NullReferenceException.
	/// </summary>
	private bool ValidPosition(int position){
		return (position >= 0) && (position < leaderBoardCell.Length);
	}
}
