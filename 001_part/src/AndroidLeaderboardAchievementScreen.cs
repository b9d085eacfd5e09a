/*
 * Menu screen that sends the back button and gamepad B to the main menu, and opens the AGS
 * leaderboards or achievements overlay from the other two buttons. Each overlay button is
 * deactivated for five seconds after a tap, so repeated taps in that time do nothing.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class AndroidLeaderboardAchievementScreen : PolarBowlerMenuScreen
{
	public FPLUIButton backButton;
	public FPLUIButton leaderboardsButton;
	public FPLUIButton achievementsButton;
	
	public override void Start()
	{
		base.Start();
		this.backButton.OnClick += GoBack;
		this.leaderboardsButton.OnClick += ShowLeaderboards;
		this.achievementsButton.OnClick += ShowAchievements;
		// Registered here and removed in OnDestroy; keep the two calls paired so the delegate does
		// not outlive the screen.
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, ControllerInputGoBack);
	}
	
	
	private void OnDestroy()
	{
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, ControllerInputGoBack);
	}

	private void ControllerInputGoBack(JoystickButtons pButton)
	{
		// The sender is null here; GoBack never reads it.
		GoBack(null);
	}
	
	private void GoBack(FPLUIButton sender)
	{
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		_menuController.Goto(MenuManager.Screens.MAIN_MENU);
	}
	
	
	private void ShowLeaderboards(FPLUIButton sender)
	{
		// Started before the overlay call so the button is already deactivated when the overlay
		// opens.
		StartCoroutine(DisableForSeconds(sender, 5f));
		Debug.Log("ShowLeaderboards");
		AGSLeaderboardsClient.ShowLeaderboardsOverlay();
	}
	
	private void ShowAchievements(FPLUIButton sender)
	{
		StartCoroutine(DisableForSeconds(sender, 5f));
		Debug.Log("ShowAchievements");
		AGSAchievementsClient.ShowAchievementsOverlay();		
	}
	
	/// <summary>
	/// Deactivates the button, waits secs of scaled game time, then reactivates it; if this object
	/// is destroyed or its GameObject deactivated first, the coroutine stops and Activate is never
	/// reached.
	/// </summary>
	private IEnumerator DisableForSeconds(FPLUIButton pButton, float secs)
	{
		pButton.Deactivate();
		yield return new WaitForSeconds(secs);
		pButton.Activate();
	}
}
