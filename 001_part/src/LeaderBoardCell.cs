/*
 * Holds one leaderboard row's score and date text components, exposing each as a string property.
 * Each accessor logs an error when its component is unassigned and then still dereferences it.
 */
using UnityEngine;

public class LeaderBoardCell : MonoBehaviour {
	
	public BELVONIAText dateText;
	public BELVONIAText scoreText;

	public string ScoreText {
		get {
			if (scoreText == null) {
				Debug.LogError("Score text is null in LeaderBoardCell !");
			}
			return scoreText.Text;
		}
		set {
			if (scoreText == null) {
				Debug.LogError("Score text is null in LeaderBoardCell !");
			}
			scoreText.Text = value;
		}
	}
	
	public string DateText {
		get { 
			if (dateText == null) {
				Debug.LogError("Date text is null in LeaderBoardCell !");
			}
			return dateText.Text;
		}
		set {
			if (dateText == null) {
				Debug.LogError("Date text is null in LeaderBoardCell !");
			}
			dateText.Text = value;
		}
	}
}
