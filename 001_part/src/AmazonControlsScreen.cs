/*
 * Controls help screen. Two buttons switch the menu sprite to a labelled animation, and the close
 * button or the controller B button goes back to an options screen. Start wires the button events
 * and registers the B-button delegate on the shared GamepadController. OnDestroy removes that
 * delegate again.
 */
using UnityEngine;

public class AmazonControlsScreen : PolarBowlerMenuScreen
{
    private const string GAMEPAD_LABEL = "gamepad";
    private const string REMOTE_LABEL = "remote";
    private const string SELECTED = "selected";
    private const string NOT_SELECTED = "deselected";
    [SerializeField] private BELVONIAAnimatedSprite _menuAnimatedSprite;
    [SerializeField] private FPLUIButton _gamepadButton;
    [SerializeField] private BELVONIAAnimatedSprite _gamepadButtonAnimatedSprite;
    [SerializeField] private FPLUIButton _remoteButton;
    [SerializeField] private BELVONIAAnimatedSprite _remoteButtonAnimatedSprite;  
    [SerializeField] private FPLUIButton _closeButton;  

    public override void Start()
    {
        base.Start();
        _gamepadButton.OnClick += GamepadPressed;
        _remoteButton.OnClick += RemotePressed;   
        _closeButton.OnClick += ClosePressed;    
        // Registered on the shared GamepadController instance, and OnDestroy removes it so that
        // later B presses stop reaching this screen.
        GamepadController.Instance.SetDelegate( JoystickButtons.BUTTON_B, ControllerBackPressed );
    }    

    private void OnDestroy()
    {
        GamepadController.Instance.RemoveDelegate( JoystickButtons.BUTTON_B, ControllerBackPressed );
    }

    private void GamepadPressed( FPLUIButton pSender )
    {
        _menuAnimatedSprite.GotoAndPlay(GAMEPAD_LABEL);
    }
   
    private void RemotePressed( FPLUIButton pSender )
    {
        _menuAnimatedSprite.GotoAndPlay(REMOTE_LABEL);
    }
    
    private void ControllerBackPressed(JoystickButtons pButton)
    {
        // ClosePressed ignores its sender, so null is passed.
        ClosePressed(null);
    } 

    private void ClosePressed( FPLUIButton pSender )
    {
         // Closing mid-game returns to the in-game options screen, and otherwise to the regular
         // options screen, each chosen for the current platform.
         if( RegularGameplayManager.Singleton.IsGameStarted == true )
         {
             _menuController.Goto(OptionsMenuScreenFactory.OptionsIngameScreenForCurrentPlatform());
         }
         else
         {
             _menuController.Goto(OptionsMenuScreenFactory.OptionsScreenForCurrentPlatform());
         }
    }
}
