/*
 * Lets the player pick one of six levels: each level button maps to a prefab that is stored in
 * MenuManager.selectedLevelPrefab before the screen moves on to boost selection, while the back
 * button returns to environment selection.
 */
using UnityEngine;

public class LevelSelectScreen : PolarBowlerMenuScreen {

    #region Editor fields

    public FPLUIButton level1Button;
    public FPLUIButton level2Button;
    public FPLUIButton level3Button;
    public FPLUIButton level4Button;
    public FPLUIButton level5Button;
    public FPLUIButton level6Button;

    public FPLUIButton backButton;

    public GameObject level1Prefab;
    public GameObject level2Prefab;
    public GameObject level3Prefab;
    public GameObject level4Prefab;
    public GameObject level5Prefab;
    public GameObject level6Prefab;

    #endregion

    #region Public Methods

    /// <summary>
    /// Uses assignment rather than +=, so calling Initialize again replaces the handlers instead of
    /// stacking them.
    /// </summary>
    public override void Initialize() {

        this.level1Button.OnClick = this.OnLevelButtonPressed;
        this.level2Button.OnClick = this.OnLevelButtonPressed;
        this.level3Button.OnClick = this.OnLevelButtonPressed;
        this.level4Button.OnClick = this.OnLevelButtonPressed;
        this.level5Button.OnClick = this.OnLevelButtonPressed;
        this.level6Button.OnClick = this.OnLevelButtonPressed;
        this.backButton.OnClick = this.OnBackButtonPress;
    }

    #endregion

    #region Events

    public void OnBackButtonPress(FPLUIButton sender) {

        _menuController.Goto(MenuManager.Screens.ENV_SELECT);
    }
    
    public void OnLevelButtonPressed(FPLUIButton sender) {

        // The pin count is reset on every level pick, before the prefab is chosen.
        HudControlsScreen.pinCount = 0;

        // The prefab is chosen by comparing the sender with each button reference; a sender
        // matching none leaves the previous selection in place, yet the screen still moves on to
        // boost selection.
        if(sender == this.level1Button) {

            MenuManager.selectedLevelPrefab = this.level1Prefab;
        } else if(sender == this.level2Button) {

            MenuManager.selectedLevelPrefab = this.level2Prefab;
        } else if(sender == this.level3Button) {

            MenuManager.selectedLevelPrefab = this.level3Prefab;
        } else if (sender == this.level4Button) {

            MenuManager.selectedLevelPrefab = this.level4Prefab;
        } else if (sender == this.level5Button) {

            MenuManager.selectedLevelPrefab = this.level5Prefab;
        } else if (sender == this.level6Button) {

            MenuManager.selectedLevelPrefab = this.level6Prefab;
        }
        
        _menuController.Goto(MenuManager.Screens.BOOST_SELECT);
    }

    #endregion
}
