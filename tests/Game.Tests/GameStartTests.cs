// Jobs 1 and 22 (start, build settings): the host starts the game into the main menu, and the
// shipped settings reach BuildDefinitions and BuildConfigurationReader.
using UnityEngine;

namespace Game.Tests;

/// <summary>
/// Each test boots a fresh data folder through GameSession.Start and checks the state it reaches.
/// </summary>
public class GameStartTests
{
	[Fact]
	public void StartReachesTheMainMenuOnFirstLaunch()
	{
		GameSession.Start();
		Assert.Equal(MenuManager.Screens.MAIN_MENU, MenuManager.saveScreen);
		// The first-launch flag is stored as the string "true".
		Assert.Equal("true", PlayerPrefs.GetString(Definitions.FIRST_APPLICATION_LAUNCH));
	}

	[Fact]
	public void ShippedSettingsGiveThePlatformBuildTypeVersionAndServer()
	{
		GameSession.Start();
		Assert.Equal(BuildDefinitions.TargetPlatform.GooglePlay, BuildDefinitions.CurrentTargetPlatform);
		Assert.Equal(BuildDefinitions.BuildType.ProductionFree, BuildDefinitions.CurrentBuildType);
		Assert.Equal("1.0.0", BuildDefinitions.AppVersion);
		// Only the prefix is checked, since GameSession.Offline rewrites the server address to a
		// loopback port chosen at run time.
		Assert.StartsWith("http://127.0.0.1:", BuildConfigurationReader.Instance.ReadStringConfiguration("MessageSystem", "ServerURL"));
	}

	[Fact]
	public void SettingsFileInTheDataFolderChoosesAnotherPlatform()
	{
		// An F2UBuildSettings.xml in the data folder overrides the shipped settings, and AmazonTV
		// boots into its own main menu screen.
		GameSession.Start(GameSession.Settings("AmazonTV", "Production-Paid"));
		Assert.Equal(BuildDefinitions.TargetPlatform.AmazonTV, BuildDefinitions.CurrentTargetPlatform);
		Assert.Equal(MenuManager.Screens.AMAZON_TV_MAIN_MENU_SCREEN, MenuManager.saveScreen);
	}
}
