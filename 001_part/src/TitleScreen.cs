/*
 * Initialize sets the play button's handler, replacing any other, so a press opens the environment
 * select screen.
 */
using UnityEngine;

public class TitleScreen : PolarBowlerMenuScreen {
	

	
	public FPLUIButton playButton;

	
	public override void Start(){
		base.Start();
		
		
	}
	
	public override void Initialize()
	{
		playButton.OnClick = OnPlayPress;
	}
	public void OnPlayPress(FPLUIButton sender){
		
		_menuController.Goto(MenuManager.Screens.ENV_SELECT);
		
	}
	

}
