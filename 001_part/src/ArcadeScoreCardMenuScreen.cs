/*
 * Arcade version of the score card: shows a score that other code sets beforehand, and sends
 * restart and home actions back into the level editor flow by storing the target screen in
 * MenuManager.saveScreen before loading a scene.
 */
using UnityEngine;

public class ArcadeScoreCardMenuScreen : SingleScoreCardMenuScreen {
	
	/// <summary>
	/// Static, so it can be set before this screen exists; Start turns it into text.
	/// </summary>
	public static int scoreToDisplay = 0;
	
     /// <summary>
     /// Does not call base.Start; it only sets the score text and creates the buttons.
     /// </summary>
     override public void Start() {
        score.Text = scoreToDisplay + string.Empty;
        CreateButtons();
    }
    
    protected override void RestartGame (FPLUIButton sender) {
        _menuController.Goto(MenuManager.Screens.INGAME_EDITOR_SCREEN);
    }
    
    protected override void HomeButton (FPLUIButton sender) {
        // saveScreen is set before LoadLevel so the loaded scene can read which screen to open.
        MenuManager.saveScreen = MenuManager.Screens.LEVEL_EDITOR_SCREEN;
        Application.LoadLevel("pb_level_editor_window");
    }
	
	
	protected override void RestartRegularGame (FPLUIAnimatedButton sender) {
        MenuManager.saveScreen = MenuManager.Screens.INGAME_EDITOR_SCREEN;
        Application.LoadLevel("pb_arcade_bowling_preview");
    }
    protected override void HomeRegularButton (FPLUIAnimatedButton sender) {
        MenuManager.saveScreen = MenuManager.Screens.LEVEL_EDITOR_SCREEN;
        Application.LoadLevel("pb_level_editor_window");
    }
}
