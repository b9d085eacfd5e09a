/*
 * Holds a rate-message sprite prefab and a scheduler field. Its only behaviour is clearing the
 * AppRated preference.
 */
using UnityEngine;

public class RateMessageManager : MonoBehaviour
{
	public BELVONIAAnimatedSprite _rateMessageAnimatedSpritePrefab;
	
	private Scheduler _messageScheduler;
	
	void Start ()
	{

	}

	void Update ()
	{
	}
	
	public void ResetRateMessageAnswer() {
		if (PlayerPrefs.HasKey("AppRated")) {
			PlayerPrefs.DeleteKey("AppRated");
		}
	}
	
	
}
