/*
 * Controls the lane bumpers in two ways. The on/off check boxes only record a pending request,
 * while the bumper button toggles at once through UpdateBumperState. That method raises or lowers
 * the bumpers by playing one animation forward or backward, switches every child collider of the
 * bumper collider object, and updates RegularGameplayManager.IsBumperActive. The state is kept in
 * static fields, so it is shared by every instance and kept across scene loads. The first Update
 * syncs the check box group to that state, and gamepad A presses the bumper button.
 */
using System.Collections;
using UnityEngine;

public class BumperManager : MonoBehaviour
{
    /// <summary>
    /// Whether the bumpers are actually raised; UpdateBumperState is what changes it here.
    /// </summary>
    public static bool isBumpersOn = false;
    /// <summary>
    /// True when a check box choice differs from isBumpersOn; ConfirmationDialog reads it through
    /// NeedActivateBumpers and then calls UpdateBumperState to apply it.
    /// </summary>
    public static bool _needActivateBumpers;
    /// <summary>
    /// The latest choice shown on the tabs and button, which can differ from isBumpersOn until the
    /// request is applied.
    /// </summary>
    public static bool _bumpersOnTabIsActive;
    private const string BUMPER_UP_ANIM_NAME = "10pin_bumpersup_anim";
    private const string BUMPERS_ON_ANIM_NAME = "bumpers_on";
    private const string BUMPERS_OFF_ANIM_NAME = "bumpers_off";

    public FPLUICheckBox bumpersOn;
    public FPLUICheckBox bumpersOff;
    public FPLUICheckBoxGroup checkBoxController;
    public FPLUIButton bumperButton;
    public GameObject bumpersEffect;


    private GameObject _bumpers;
    private GameObject _bumpersAnimation;
    /// <summary>
    /// True until the first Update has synced the check boxes.
    /// </summary>
    private bool _loadState = true;
    private RegularCharacter _regularChar;

    public bool NeedActivateBumpers
    {
        get { return _needActivateBumpers; }
        set { _needActivateBumpers = value; }
    }

    void Start()
    {
        _regularChar = GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG).GetComponent<RegularCharacter>();
        // The collider lookup and ActivateBumperColliders run only when the bumpersOn check box is
        // assigned, and they need an object with the collider tag.
        if (bumpersOn)
        {
            if (bumpersOn != null)
            {
                bumpersOn.OnTap += ShowBumpers;
                bumpersOff.OnTap += HideBumpers;
            }

            _bumpers = GameObject.FindGameObjectWithTag(Definitions.BUMPERS_COLLIDER_TAG);
            _bumpersAnimation = GameObject.FindGameObjectWithTag(Definitions.BUMPERS_ANIMATION_TAG);
            ActivateBumperColliders(isBumpersOn);
        }

        if (bumperButton != null)
        {
            bumperButton.OnClick += BumpersButtonTapEvent;
            if (_bumpersOnTabIsActive)
                bumperButton.GetComponent<BELVONIAAnimatedSprite>().GotoAndPlay(BUMPERS_ON_ANIM_NAME);
            else
                bumperButton.GetComponent<BELVONIAAnimatedSprite>().GotoAndPlay(BUMPERS_OFF_ANIM_NAME);
        }
        StartCoroutine(UnsubscribeButtons());
        GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_A, ControllerBumperButtonPressed);
    }

    private IEnumerator UnsubscribeButtons()
    {
        // Waits one frame, then removes bumperButton from the navigator's selectable set.
        yield return null;
        SelectableComponentNavigatorManager.Instance.Unsubscribe(bumperButton);
    }

    void Update()
    {
        if (_loadState)
        {
            if (isBumpersOn)
            {
                // The check box follows the tab choice, not isBumpersOn alone.
                if (checkBoxController && _bumpersOnTabIsActive)
                {
                    checkBoxController.SelectedCheckBox = bumpersOn;
                }
                if (bumpersEffect)
                {
                    // The effect is spawned again when a scene loads with the bumpers already up.
                    Instantiate(bumpersEffect);
                }
            }
            else if (checkBoxController)
            {
                if (_bumpersOnTabIsActive)
                {
                    checkBoxController.SelectedCheckBox = bumpersOn;
                }
                else
                {
                    checkBoxController.SelectedCheckBox = bumpersOff;
                }
            }
            _loadState = false;
        }

        // Once the character is in the gutter, both check boxes are disabled; nothing here turns
        // them back on.
        if (bumpersOn && _regularChar != null && _regularChar.isInGutter)
        {
            bumpersOff.IsDisable = true;
            bumpersOn.IsDisable = true;
        }
    }

    private void OnDestroy()
    {
        GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_A, ControllerBumperButtonPressed);
    }

    private void ControllerBumperButtonPressed(JoystickButtons pButton)
    {
        if (bumperButton != null && bumperButton.gameObject.active && !bumperButton.IsDisable)
        {
            BumpersButtonTapEvent(bumperButton);
        }
    }

    public void ShowBumpers(FPLUITap sender)
    {
        BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
        // Only records the request. With bumpers down, tapping On sets the pending flag to true;
        // with bumpers already up, it sets the flag to false.
        if (!isBumpersOn)
        {
            _needActivateBumpers = true;
            RegularGameplayManager.Singleton.IsBumperActive = true;
            _bumpersOnTabIsActive = true;
        }
        else
        {
            _needActivateBumpers = false;
            RegularGameplayManager.Singleton.IsBumperActive = true;
            _bumpersOnTabIsActive = true;
        }
    }

    public void HideBumpers(FPLUITap sender)
    {
        BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
        if (isBumpersOn)
        {
            _needActivateBumpers = true;
            RegularGameplayManager.Singleton.IsBumperActive = false;
            _bumpersOnTabIsActive = false;
        }
        else
        {
            _needActivateBumpers = false;
            RegularGameplayManager.Singleton.IsBumperActive = false;
            _bumpersOnTabIsActive = false;
        }
    }

    private void BumpersButtonTapEvent(FPLUIButton sender)
    {
        UpdateBumperState();
    }

    public void UpdateBumperState()
    {
        // Looked up again on each call, so the current scene's objects are used.
        _bumpers = GameObject.FindGameObjectWithTag(Definitions.BUMPERS_COLLIDER_TAG);
        _bumpersAnimation = GameObject.FindGameObjectWithTag(Definitions.BUMPERS_ANIMATION_TAG);
        if (!isBumpersOn)
        {
            if (_bumpersAnimation)
            {
                // Playing from time 0 at speed 1 raises the bumpers.
                _bumpersAnimation.animation[BUMPER_UP_ANIM_NAME].speed = 1.0f;
                _bumpersAnimation.animation[BUMPER_UP_ANIM_NAME].time = 0;
                _bumpersAnimation.animation.Play(BUMPER_UP_ANIM_NAME);
            }
            if (bumpersEffect)
            {
                Instantiate(bumpersEffect);
            }
            BELVONIASoundManager.Instance.PlaySFX(Definitions.BUMPER_UP);
            isBumpersOn = true;
            ActivateBumperColliders(true);

            if (bumperButton != null)
            {
                bumperButton.GetComponent<BELVONIAAnimatedSprite>().GotoAndPlay(BUMPERS_ON_ANIM_NAME);
            }

            RegularGameplayManager.Singleton.IsBumperActive = true;
            _bumpersOnTabIsActive = true;
        }
        else
        {
            if (_bumpersAnimation)
            {
                // Playing backward from the clip's end lowers them with the same clip.
                _bumpersAnimation.animation[BUMPER_UP_ANIM_NAME].speed = -1.0f;
                _bumpersAnimation.animation[BUMPER_UP_ANIM_NAME].time = _bumpersAnimation.animation[BUMPER_UP_ANIM_NAME].length;
                _bumpersAnimation.animation.Play(BUMPER_UP_ANIM_NAME);
            }
            BELVONIASoundManager.Instance.PlaySFX(Definitions.BUMPER_DOWN);
            isBumpersOn = false;
            ActivateBumperColliders(false);

            if (bumperButton != null)
            {
                bumperButton.GetComponent<BELVONIAAnimatedSprite>().GotoAndPlay(BUMPERS_OFF_ANIM_NAME);
            }

            RegularGameplayManager.Singleton.IsBumperActive = false;
            _bumpersOnTabIsActive = false;
        }
        // A direct toggle clears any pending check box request.
        _needActivateBumpers = false;
    }

    public void ActivateBumperColliders(bool pEnable)
    {
        
        // Only direct children are visited, and each one needs a collider.
        foreach(Transform t in _bumpers.transform)
        {
            t.collider.enabled = pEnable;
        }
    }
}
