using UnityEngine;

/// <summary>
/// One entry of the achievements list: its texts and the icon, an animated sprite whose frame
/// labels are the achievements' icon ids (plus the locked icon).
/// </summary>
public class SingleAchievement : MonoBehaviour
{
	public BELVONIAText titleLabel;
	public BELVONIAText descriptionLabel;
	public BELVONIAText progressLabel;
	public BELVONIAText pointsLabel;
	public BELVONIAAnimatedSprite icon;

	public string TitleText
	{
		get { return titleLabel.Text; }
		set { titleLabel.Text = value; }
	}

	public string DescriptionText
	{
		get { return descriptionLabel.Text; }
		set { descriptionLabel.Text = value; }
	}

	public string ProgressText
	{
		get { return progressLabel.Text; }
		set { progressLabel.Text = value; }
	}

	public string PointsText
	{
		get { return pointsLabel.Text; }
		set { pointsLabel.Text = value; }
	}

	public void SetImage(string pIconId)
	{
		icon.GotoAndStop(pIconId);
	}
}
