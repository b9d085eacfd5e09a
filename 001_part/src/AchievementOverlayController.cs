using System.Collections.Generic;
using UnityEngine;

//Class to display achievements
public class AchievementOverlayController {

	public const string BANNER_PREFAB_NAME = "prefabs/achievements/achievement_banner";	

	//Achievement messages to show
	private static Queue<AchievementData> achievementMessageQueue = new Queue<AchievementData>();
	
	//Flag to determine if we are currently showing an achievement
	private static bool showingBanner = false;
	
	//Function to call from user tap.
	public static void ShowAchievementBanner(AchievementData data) {
		if (!showingBanner) {
			// show banner
			GameObject prefab = Resources.Load(BANNER_PREFAB_NAME) as GameObject;
			GameObject bannerControllerObject = GameObject.Instantiate(prefab) as GameObject;
			bannerControllerObject.name = "bannerController";
			AchievementBanner achievementBanner = bannerControllerObject.GetComponent<AchievementBanner>();
			achievementBanner.OnBannerHidden += OnAchievementFinishedShowing;
			achievementBanner.bannerTitle.Text = data.Name;
			achievementBanner.SetAchievementIcon(data.IconId);
			showingBanner = true;
		} else {
			// we are already in the middle of displaying something, queue the data for later
			achievementMessageQueue.Enqueue(data);
		}
	}
	
	private static void OnAchievementFinishedShowing(){
		// if message waiting, display it
		showingBanner = false;
		Debug.Log("Finished showing!");
		if (achievementMessageQueue.Count > 0) {
			AchievementData data = achievementMessageQueue.Dequeue();
			ShowAchievementBanner(data);
		}
	}
}
