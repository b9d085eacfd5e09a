/*
 * Picks the options screen to open. Builds without touch (Amazon TV) and any build with a game
 * controller connected get the gamepad layouts; the in-game variants are opened from the pause
 * screen.
 */
using UnityEngine;

public static class OptionsMenuScreenFactory
{
	public static MenuManager.Screens OptionsScreenForCurrentPlatform()
	{
		return UsesGamepadLayout() ? MenuManager.Screens.OPTIONS_GAMEPAD_MENU : MenuManager.Screens.OPTIONS;
	}

	public static MenuManager.Screens OptionsIngameScreenForCurrentPlatform()
	{
		return UsesGamepadLayout() ? MenuManager.Screens.OPTIONS_GAMEPAD_INGAME_MENU : MenuManager.Screens.OPTIONS_INGAME;
	}

	private static bool UsesGamepadLayout()
	{
		return BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.AmazonTV
			|| GamepadController.Instance.AreControllersConnected();
	}
}
