using UnityEngine;

public class AchievementTest : MonoBehaviour {

	private int counter = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI(){
		if(GUI.Button (new Rect(50, 10, 150, 100), "I am a button")){
			print ("You clicked the button!");
			AchievementOverlayController.ShowAchievementBanner(new AchievementData("ach "+counter));
			counter ++;
		}
		 
	}
}
