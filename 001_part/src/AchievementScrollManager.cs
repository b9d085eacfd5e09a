/*
 * Builds the achievements list screen in Start. It reads the full achievement list and the
 * player's progress from AchievementManager, creates one scroll-item row for every two
 * achievements, and fills each achievement into slot 0 or 1 of the current row. The player's
 * progress sets the percentage text, and only progress of 100 or more reveals the real icon;
 * otherwise the locked label is passed as the icon id. The finished list of rows is handed to the
 * scroll panel at the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementScrollManager : MonoBehaviour {

	/// <summary>
	/// Icon id used in place of an achievement's own icon until it is completed.
	/// </summary>
	protected const string ACHIEVEMENT_LOCKED_LABEL = "not_achieved";

	public GameObject achievementScrollItemPrefab;
	public FPLUIScrollPanel scrollPanel;
	
	protected GameObject AchievementScrollItemPrefab {
		get {
			if (achievementScrollItemPrefab == null) {
				Debug.LogError("achievementScrollItemPrefab is null in AchievementScrollManager");
			}
			return achievementScrollItemPrefab;
		}
	}
	
	protected FPLUIScrollPanel ScrollPanel {
		get {
			if (scrollPanel == null) {
				Debug.LogError("scrollPanel is null in AchievementScrollManager");
			}
			return scrollPanel;
		}
	}
	
	protected List<AchievementData> _achievementData;
	
	// Use this for initialization
	void Start () {
		_achievementData = AchievementManager.Instance.AchievementsList;
		Dictionary<string, AchievementData> playerAchievements = AchievementManager.Instance.PlayerAchievements;
		List<FPLUIScrollItem> scrollItems = new List<FPLUIScrollItem>();

		foreach(AchievementData data in _achievementData){
			Debug.Log("Got achievement: "+data.Name);
		}
		
		GameObject achievementScrollItemGameObject = null;
		AchievementScrollItem achievementScrollItem = null;
		FPLUIScrollItem uiScrollItem = null;
		int achievementIndex = 0;
		foreach(AchievementData currentItem in _achievementData) {
			// A new row starts on every even index, so achievements 0 and 1 share scroll_item_0
			// and 2 and 3 share scroll_item_1. A list of 5 makes 3 rows, and the last row fills
			// only slot 0.
			if((achievementIndex)%2 == 0) {
				achievementScrollItemGameObject = Instantiate(AchievementScrollItemPrefab) as GameObject;
				if (achievementScrollItemGameObject != null) {
					achievementScrollItem = achievementScrollItemGameObject.GetComponent<AchievementScrollItem>();
					uiScrollItem = achievementScrollItem.GetComponent<FPLUIScrollItem>();
					if (achievementScrollItem == null) {
						Debug.LogError("achievementScrollItem is null in Start of AchievementScrollManager");
					}
					if (uiScrollItem == null) {
						Debug.LogError("uiScrollItem is null in Start of AchievementScrollManager");
					}
					achievementScrollItemGameObject.transform.parent = this.transform;
					achievementScrollItemGameObject.name = "scroll_item_"+(achievementIndex/2);
					scrollItems.Add(uiScrollItem);
				} else {
					Debug.LogError("achievementScrollItemGameObject is null in Start of AchievementScrollManager");
				}
			}
			
			string iconName = ACHIEVEMENT_LOCKED_LABEL;
			string progressText = "0%";
			
			// An achievement with no entry for the player keeps 0% and the locked icon. An entry
			// with progress 40 shows "40%" but stays locked.
			if(playerAchievements.ContainsKey(currentItem.Id)){
				AchievementData achievementData = playerAchievements[currentItem.Id];
					
				progressText = achievementData.Progress.ToString()+"%";
					
				if(achievementData.Progress >= 100){
					iconName = currentItem.IconId;
				}
			}
				
			// index % 2 picks the slot within the row, and the object name uses the overall index.
			// For example, achievement 3 becomes achievement_3 in slot 1 of scroll_item_1.
			achievementScrollItem.SetAchievementInfoAtPosition(achievementIndex%2, "achievement_"+achievementIndex.ToString(), currentItem.Name, currentItem.Description, progressText, string.Empty, iconName);
			
			achievementIndex++;
		}
		ScrollPanel.ScrollItems = scrollItems;
	}
		
	
}
