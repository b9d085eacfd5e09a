using UnityEngine;

public class AchievementsScreen : PolarBowlerMenuScreen
{
    public FPLUIAnimatedButton backButton;

    public override void Start()
    {
        base.Start();
        backButton.OnClick = GoBack;
    }

    private void GoBack(FPLUIAnimatedButton sender)
    {
        BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
        _menuController.Goto(MenuManager.Screens.MAIN_MENU);
    }
}
