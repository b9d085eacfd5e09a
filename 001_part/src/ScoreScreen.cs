/*
 * Result screen after an arcade level: Start wires all three buttons to OnButtonPress, shows the
 * pin count, picks a star frame from the level's limits and then clears the count. Next level
 * loads the in-game scene, advances the level prefab from 1 to 2 to 3 and back to 1, and opens
 * boost selection; restart does the same without changing the prefab; home loads the main menu.
 */
using UnityEngine;

public class ScoreScreen : PolarBowlerMenuScreen{

	private const string INGAME_SCENE_NAME = "Ingame";
	private const string MAIN_MENU_SCENE_NAME = "pb_main_menu_scene";
	
	public FPLUIButton nextLevelButton;
	public FPLUIButton restartButton;
	public FPLUIButton homeButton;
	
	public GameObject level1Prefab;
	public GameObject level2Prefab;
	public GameObject level3Prefab;
	
	public BELVONIAText scoreText;
	
	public BELVONIAAnimatedSprite starsAnimation;
	
	public override void Start () {
	
		base.Start();
		
		// Plain assignment replaces any handlers already on the buttons instead of adding to them.
		nextLevelButton.OnClick = OnButtonPress;
		restartButton.OnClick = OnButtonPress;
		homeButton.OnClick = OnButtonPress;
		
		scoreText.Text = HudControlsScreen.pinCount.ToString();
		
		// Limits are strict: a count equal to oneStarLimit shows frame 0; with limits 3, 6 and 9,
		// a count of 7 sets frame 1 and then frame 2.
		if( HudControlsScreen.pinCount > HudControlsArcadeScreen.levelProperties.oneStarLimit )
		{
			starsAnimation.GotoFrame( 1, true );
			if( HudControlsScreen.pinCount > HudControlsArcadeScreen.levelProperties.twoStarLimit )
			{
				starsAnimation.GotoFrame( 2, true );
				if( HudControlsScreen.pinCount > HudControlsArcadeScreen.levelProperties.threeStarLimit )
				{
					starsAnimation.GotoFrame( 3, true );
				}
			}
		}
		else
		{
			starsAnimation.GotoFrame( 0, true );
		}
		
		// Cleared so the next level counts pins from zero.
		HudControlsScreen.pinCount = 0;		
	}
	
	public void OnButtonPress( FPLUIButton sender )
	{
		if( sender == nextLevelButton)
		{
			Application.LoadLevel( INGAME_SCENE_NAME );

			// A level number outside 1 to 3 leaves the earlier prefab selection as it was.
			if( HudControlsArcadeScreen.levelProperties.levelNumber == 1 )
			{
				MenuManager.selectedLevelPrefab = level2Prefab;
			}
			else if( HudControlsArcadeScreen.levelProperties.levelNumber == 2 )
			{
				MenuManager.selectedLevelPrefab = level3Prefab;
			}
			else if( HudControlsArcadeScreen.levelProperties.levelNumber == 3 )
			{
				MenuManager.selectedLevelPrefab = level1Prefab;
			}
			
			_menuController.Goto( MenuManager.Screens.BOOST_SELECT );
		}
		else if( sender == restartButton )
		{
			Application.LoadLevel( INGAME_SCENE_NAME );
			_menuController.Goto( MenuManager.Screens.BOOST_SELECT );
		}
		else if( sender == homeButton )
		{
			Application.LoadLevel( MAIN_MENU_SCENE_NAME );
		}
	}
	
}
