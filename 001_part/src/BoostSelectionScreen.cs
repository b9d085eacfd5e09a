/*
 * Boost picker screen. Initialize binds every boost button and the no-boost button to
 * OnPowerButton, sets each button's sprite from BoostManager by index, and maps gamepad B to the
 * no-boost path. Picking a boost the player owns, the NONE boost, or any boost in arcade mode
 * stores it as BoostManager.SelectedBoost. It can also replace the level instance with a fresh
 * copy of the selected prefab, then returns to the in-game screen matching
 * MenuManager.currentIngame. During the tutorial's boost step, the no-boost path leaves only once
 * balloon pop is selected. EnterIdleMode refreshes the boost count labels.
 */
using UnityEngine;

public class BoostSelectionScreen : PolarBowlerMenuScreen
{
    public SinglePath mainCamera;
    public FPLUIAnimatedButton[] BoostButtons;
    public FPLUIAnimatedButton NoBoostButton;
    public BELVONIAText[] BoostAmount;
    public FPLUIButton controlsButton;
    /// <summary>
    /// Static flag. While it is false, the next boost pick keeps the current level instance; a
    /// successful pick sets it back to true.
    /// </summary>
    public static bool createPrefab = true;

    private bool _noBoostSelected;
    private bool _startFinished;
    private Boost _currentBoost;

    public BoostManager MyBoostManager
    {
        get { return BoostManager.Singleton; }
    }

    public bool NoBoostSelected
    {
        get { return _noBoostSelected; }
        set { _noBoostSelected = value; }
    }

    public override void Initialize()
    {
        for (int i = 0; i < BoostButtons.Length; i++)
        {
            // Plain assignment replaces any earlier delegates. Button i pairs with
            // GetBoostByIndex(i).
            BoostButtons[i].OnClick = OnPowerButton;
            // If NoBoostButton is also in the array, it shows the no_boost sprite instead of the
            // boost at that index.
            if (BoostButtons[i] == NoBoostButton)
            {
                SetBoostOnButton(BoostButtons[i], "no_boost");
            }
            else
            {
                SetBoostOnButton(BoostButtons[i], MyBoostManager.GetBoostByIndex(i).boostLabel);
            }
        }
        NoBoostButton.OnClick = OnPowerButton;
        controlsButton.OnClick = OnControlsPressedDelegate;
        // Update ignores Escape until this is set.
        _startFinished = true;
        GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, GoBack);
    }

    public override void Update()
    {
        base.Update();
        // Escape returns to the game only while the no-boost button is active, enabled and not
        // disabled, and it leaves SelectedBoost unchanged.
        if (_startFinished && Input.GetKeyUp(KeyCode.Escape) && NoBoostButton.gameObject.active && NoBoostButton.enabled && !NoBoostButton.IsDisable)
        {
            GoBackToGame();
        }
    }

    public void OnControlsPressedDelegate(FPLUIButton sender)
    {
        BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
        _menuController.Goto(MenuManager.Screens.CONTROL_SELECTION);
    }

    public void OnBackButtonPress(FPLUIButton sender)
    {
        BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
        _menuController.Goto(MenuManager.Screens.ENV_SELECT);
    }

    public void OnPowerButton(FPLUIAnimatedButton sender)
    {
        BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
        if (sender == NoBoostButton)
        {
            // Outside the boost tutorial step, no-boost sets the selection to the NONE boost and
            // leaves.
            if (TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.BOOST_STEP)
            {
                MyBoostManager.SelectedBoost = MyBoostManager.GetBoost(Boost.POWER_TYPE.NONE);
                MyBoostManager.IsBoostSelected = false;
                GoBackToGame();
            }
            else
            {
                // Inside the boost step, tapping no-boost does nothing unless balloon pop is
                // already selected.
                if(MyBoostManager.SelectedBoost == MyBoostManager.GetBoost(Boost.POWER_TYPE.BALLON_POP_TYPE))
                {
                    GoBackToGame();
                }
            }
        }
        else
        {
            int index = 0;
            // Cleared first, so a tap on a boost the player may not use leaves SelectedBoost null
            // and the screen stays open.
            MyBoostManager.SelectedBoost = null;
            Boost wBoost = null;
            bool boostSelected = false;
            for (int i = 0; i < BoostButtons.Length; i++)
            {
                if (sender == BoostButtons[i])
                {
                    wBoost = MyBoostManager.GetBoostByIndex(i);    
                    if (RegularGameplayManager.Singleton.CurrentPlayer.HasBoost(wBoost.boostID) ||
                        wBoost.boostID == Boost.POWER_TYPE.NONE || MenuManager.currentIngame == MenuManager.Ingames.ARCADE)
                    {
                        index = i;
                        MyBoostManager.SelectedBoost = MyBoostManager.GetBoostByIndex(index);
                        boostSelected = true;
                        TutorialManager.Singleton.StopGestureAnimation();
                    }
                    // Recorded for the tapped button even when the boost was not allowed.
                    _currentBoost = wBoost;
                }
            }
            if (boostSelected)
            {
                // When createPrefab is false, the old level instance is neither destroyed nor
                // replaced.
                if (MenuManager.selectedLevelInstance && createPrefab)
                {
                    Destroy(MenuManager.selectedLevelInstance);
                    MenuManager.selectedLevelInstance = null;
                }
                if(MenuManager.selectedLevelPrefab && createPrefab)
                {
                    MenuManager.selectedLevelInstance = (GameObject) Instantiate(MenuManager.selectedLevelPrefab);
                    // The pin count restarts with the new level instance.
                    HudControlsScreen.pinCount = 0;
                }
                // Resetting the flag here means that one false value affects only this single
                // pick.
                createPrefab = true;
                GoBackToGame();
            }
        }
    }

    private void GoBackToGame()
    {
        // If currentIngame is neither ARCADE nor REGULAR, no navigation happens.
        if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE)
        {
            _menuController.Goto(MenuManager.Screens.INGAME);
        }
        else if (MenuManager.currentIngame == MenuManager.Ingames.REGULAR)
        {
            _menuController.Goto(MenuManager.Screens.INGAME_REGULAR);
        }
    }

    public override void EnterIdleMode()
    {
        SetBoostInventory();
    }

    private void SetBoostInventory()
    {
        Player wPlayer = RegularGameplayManager.Singleton.CurrentPlayer;
        Boost wBoost = null;
        // Label i pairs with GetBoostByIndex(i); an amount of 3 shows "x3", and 0 shows blank.
        for (int i = 0; i < BoostAmount.Length; i++)
        {
            wBoost = MyBoostManager.GetBoostByIndex(i);
            if (wPlayer.GetAmountOfBoost(wBoost.boostID) != 0)
            {
                BoostAmount[i].Text = "x" + wPlayer.GetAmountOfBoost(wBoost.boostID);
            }
            else
            {
                BoostAmount[i].Text = string.Empty;
            }
        }
    }

    /// <summary>
    /// During the boost step, B does nothing until a boost is selected; after that it goes through
    /// the same no-boost path as a tap.
    /// </summary>
    private void GoBack(JoystickButtons pButton)
    {
        if (TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.BOOST_STEP)
        {
            OnPowerButton(NoBoostButton);
        }
        else
        {
            if (BoostManager.Singleton.IsBoostSelected)
            {
                OnPowerButton(NoBoostButton);
            }
        }
    }

    private void OnDisable()
    {
        // Removes the B delegate that Initialize set.
        GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, GoBack);
    }
    
    private void SetBoostOnButton(FPLUIAnimatedButton pButton, string pBoostName)
    {
        // Expects a child named "sprite" carrying a BELVONIAAnimatedSprite; the boost label names
        // the frame it stops on.
        pButton.transform.FindChild("sprite").GetComponent<BELVONIAAnimatedSprite>().GotoAndStop(pBoostName);
    }
}
