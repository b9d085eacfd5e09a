/*
 * Menu screen that shows one sub-menu at a time. Entries in menuButtons, gameCenterMenus and
 * gameCenterMenuLabels are matched by index, so the three arrays must line up. Initialize wires
 * the back button and gamepad B, then menu 0 is created a frame later. Tapping a menu button swaps
 * in the matching prefab and plays its label on the animated sprite. The back button, Escape or
 * gamepad B removes the current sub-menu and returns to the main menu.
 */
using System.Collections;
using UnityEngine;

public class GameCenterScreen:PolarBowlerMenuScreen
{
    public FPLUIAnimatedButton backButton;
    public FPLUITap[] menuButtons;
    public GameObject[] gameCenterMenus;
    public string[] gameCenterMenuLabels;
    public Transform menuCenterReference;
    protected GameObject _currentMenu;
    /// <summary>
    /// -1 means no sub-menu is shown yet, so the first CreateMenu(0) is not skipped as a repeat.
    /// </summary>
    protected int _currentMenuIndex = - 1;
    protected bool _startFinished;

    protected FPLUIAnimatedButton BackButton {
        get {
            if (backButton == null) {
                Debug.LogError("backButton is null in GameCenterScreen");
            }
            return backButton;
        }
    }

    protected FPLUITap[] MenuButtons {
        get {
            if (menuButtons == null) {
                Debug.LogError("menuButtons is null in GameCenterScreen");
            }
            return menuButtons;
        }
    }

    protected GameObject[] GameCenterMenus {
        get {
            if (gameCenterMenus == null) {
                Debug.LogError("gameCenterMenus is null in GameCenterScreen");
            }
            return gameCenterMenus;
        }
    }

    protected string[] GameCenterMenuLabels {
        get {
            if (gameCenterMenuLabels == null) {
                Debug.LogError("gameCenterMenuLabels is null in GameCenterScreen");
            }
            return gameCenterMenuLabels;
        }
    }

    protected Transform MenuCenterReference {
        get {
            if (menuCenterReference == null) {
                Debug.LogError("menuCenterReference is null in GameCenterScreen");
            }
            return menuCenterReference;
        }
    }

    public override void Initialize()
    {
        BackButton.OnClick += BackButtonPressed;
        // CreateMenu(0) runs on the next frame, after base.Initialize below has returned.
        StartCoroutine(CreateAfterFrame());
        _startFinished = true;
        GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, LoadOptionsScreen);
        base.Initialize();
    }

    private IEnumerator CreateAfterFrame()
    {
        yield return null;
        CreateMenu(0);
    }

    /// <summary>
    /// Removes the B-button delegate added in Initialize, so a disabled screen no longer reacts to
    /// it.
    /// </summary>
    private void OnDisable()
    {
        GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, LoadOptionsScreen);
    }

    public override void Update()
    {
        // This runs every frame, so each handler is removed before it is added again. That keeps
        // exactly one subscription per button, because removing a handler that is not subscribed
        // does nothing.
        for (int i = 0; i < MenuButtons.Length; i ++)
        {
            MenuButtons[i].OnTap -= OnCreateMenuButtonTapped;
            MenuButtons[i].OnTap += OnCreateMenuButtonTapped;
        }
        // Escape counts as back only after Initialize has run, and only while the back button is
        // active, enabled and not disabled.
        if ((((_startFinished && Input.GetKeyUp(KeyCode.Escape)) && BackButton.gameObject.active) && BackButton.enabled) && ! BackButton.IsDisable)
        {
            BackButtonPressed(BackButton);
        }
    }

    /// <summary>
    /// Gamepad B acts as back only when no navigable component is selected, and it passes null as
    /// the sender.
    /// </summary>
    private void LoadOptionsScreen(JoystickButtons pButton)
    {
        if (!SelectableComponentNavigatorManager.Instance.IsAnyComponentSelected()) {
            BackButtonPressed(null);
        }
    }

    protected void BackButtonPressed(FPLUIAnimatedButton pSender)
    {
        RemoveCurrentMenuFromScreen();
        this._menuController.Goto(MenuManager.Screens.MAIN_MENU);
    }

    protected void OnCreateMenuButtonTapped(FPLUITap pSender)
    {
        for (int i = 0; i < MenuButtons.Length; i ++)
        {
            if (pSender == MenuButtons[i])
            {
                CreateMenu(i);
            }
        }
    }

    /// <summary>
    /// A request for the menu already shown is ignored. The old menu is destroyed before the new
    /// one is created. If instantiation returns null, _currentMenu becomes null but the index is
    /// still recorded, so a request for that index is then ignored.
    /// </summary>
    protected void CreateMenu(int pMenuIndex)
    {
        if (_currentMenuIndex != pMenuIndex)
        {
            RemoveCurrentMenuFromScreen();
            AnimatedSprite.GotoAndPlay(GameCenterMenuLabels[pMenuIndex]);
            GameObject currentMenu = Instantiate(GameCenterMenus[pMenuIndex]) as GameObject;
            if (currentMenu != null)
            {
                currentMenu.transform.position = MenuCenterReference.position;
                currentMenu.transform.parent = this.transform;
            } else {
                Debug.LogError("Error creating menu with index: " + pMenuIndex + " in GameCenterScreen");
            }
            _currentMenu = currentMenu;
            _currentMenuIndex = pMenuIndex;
        }
    }

    /// <summary>
    /// The _currentMenu reference is left in place; CreateMenu overwrites it right after calling
    /// this.
    /// </summary>
    protected void RemoveCurrentMenuFromScreen()
    {
        if (_currentMenu != null)
        {
            Destroy(_currentMenu);
        }
    }
}
