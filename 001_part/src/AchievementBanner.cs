using UnityEngine;

/// <summary>
/// A banner to tell the user that he's earned a new achievement.
/// </summary>
public class AchievementBanner : MonoBehaviour 
{
	public BELVONIAText bannerTitle;	//!< Title for the banner
	public BELVONIAAnimatedSprite bannerAnimation;	//!< Animation played by the banner
	public event System.Action OnBannerHidden;	//!< Event that is raised when the banner has finished animating and is hidden.
	
	void Start () 
	{
	}
	
	void Update () 
	{
		if(bannerAnimation != null && !bannerAnimation.IsPlaying)	// If the animation exists but is no longer playing
		{
			Destroy(this.gameObject);
			if(OnBannerHidden != null)
			{
				OnBannerHidden();
			}
		}
	}

	/// <summary>
	/// Sets the achievement icon based on the string passed in
	/// </summary>
	/// <param name="label">Label that describes the sprite</param>
	public void SetAchievementIcon(string label)
	{
		GameObject bar = bannerAnimation.transform.FindChild("bar").gameObject;
		BELVONIAAnimatedSprite bgAnimSprite = bar.GetComponent<BELVONIAAnimatedSprite>();
		bgAnimSprite.GotoAndStop(label);
	}
}
