/*
 * Menu for choosing between regular and arcade bowling. Back returns to the main menu. Regular
 * records the mode, moves to the in-game regular screen and moves the camera to the bear. Arcade
 * records the mode, stores ENV_SELECT in MenuManager.saveScreen and loads the arcade scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class EpisodesMenuScreen : PolarBowlerMenuScreen
{
    public BELVONIAAnimatedSprite scene;
    public FPLUIAnimatedButton backButton;
    public FPLUIAnimatedButton regularBowlingButton;
    public FPLUIAnimatedButton arcadeBowlingButton;

    public List<BELVONIAText> mainMenuLabels;

    public override void Start()
    {
        base.Start();
        CreateButtons();
    }

    private void CreateButtons()
    {
        backButton.OnClick += LoadMainMenuScreen;
        regularBowlingButton.OnClick += OnButtonPressed;
        arcadeBowlingButton.OnClick += OnButtonPressed;
    }

    private void LoadMainMenuScreen(FPLUIAnimatedButton sender)
    {
        this._menuController.Goto(MenuManager.Screens.MAIN_MENU);
    }

    protected override void OnButtonPressed(FPLUIAnimatedButton sender)
    {
        if (sender == regularBowlingButton)
        {
            MenuManager.currentIngame = MenuManager.Ingames.REGULAR;
            _menuController.Goto(MenuManager.Screens.INGAME_REGULAR);
			GotoBearCameraPosition();
        }
        else if (sender == arcadeBowlingButton)
        {
            // Arcade play loads a separate scene, so the mode and screen are written to static
            // fields first, which keep their values across the level load.
            MenuManager.currentIngame = MenuManager.Ingames.ARCADE;
            MenuManager.saveScreen = MenuManager.Screens.ENV_SELECT;
            Application.LoadLevel("pb_arcade_bowling_ingame");
        }
    }

    private void EnableCurrentLabels()
    {
        foreach (BELVONIAText label in this.mainMenuLabels)
        {
            label.gameObject.SetActiveRecursively(true);
        }
    }
}
