/*
 * Turns a tap control into a checkbox whose animated sprite plays a checked, unchecked or disabled
 * label. Each tap toggles the state through IsChecked. SetCheckboxState plays the matching label
 * and calls OnCheckBoxStateChanged only when the value actually changes, which is what
 * FPLUICheckBoxGroup relies on.
 */
using UnityEngine;

public class FPLUICheckBox : FPLUITap
{
    private const string HIT_AREA_SPRITE_NAME = "hit_area";
    private const string CHECKED_LABEL_NAME = "checked";
    private const string UNCHECKED_LABEL_NAME = "unchecked";
    private const string DISABLED_LABEL_NAME = "disabled";

    public delegate void OnCheckBoxStateChangedDelegate(FPLUICheckBox sender);

    [SerializeField]
    protected BELVONIAAnimatedSprite _animatedSprite;

    private bool _isChecked;

    private OnCheckBoxStateChangedDelegate _onCheckBoxStateChanged;

    #region Properties
    public OnCheckBoxStateChangedDelegate OnCheckBoxStateChanged
    {
        get { return _onCheckBoxStateChanged; }
        set { _onCheckBoxStateChanged = value; }
    }
    public bool IsChecked
    {
        get { return _isChecked; }
        set
        {
            // Assigning the current value plays no animation and fires no callback.
            if (_isChecked != value)
            {
                SetCheckboxState(value);
            }
        }
    }

    public override bool IsDisable
    {
        get
        {
            return base.IsDisable;
        }
        set
        {
            // While disabled, the disabled label shows. On re-enabling, the checked or unchecked
            // label plays again without firing the callback, because the value has not changed.
            if (_isDisable != value)
            {
                if (value)
                {
                    _animatedSprite.GotoAndPlay(DISABLED_LABEL_NAME);
                }
                else
                {
                    SetCheckboxState(_isChecked);
                }
                _isDisable = value;
            }
        }
    }
    #endregion

    #region Unity Functions
    protected override void Awake()
    {
        base.Awake();
        if (!_animatedSprite)
        {
            _animatedSprite = GetComponent<BELVONIAAnimatedSprite>();
        }

        if (!_sprite)
        {
            // Only a direct child named "hit_area" is used as the hit sprite.
            Transform hitAreaObj = transform.Find(HIT_AREA_SPRITE_NAME);
            if (hitAreaObj)
            {
                _sprite = hitAreaObj.GetComponent<BELVONIASprite>();
            }
        }
    }

    protected override void NotifyEvent(bool deactivate)
    {
        base.NotifyEvent(deactivate);
        // The toggle runs after the base notification, and it fires OnCheckBoxStateChanged because
        // the value always changes.
        IsChecked = !_isChecked;
    }
    #endregion

    #region Public Functions
    private void OnEnable()
    {
        Debug.Log("OnEnable");
        // Replays the label for the stored state so the animation matches it after the object is
        // re-enabled.
        Refresh();
    }
    public void Refresh()
    {
        _animatedSprite.GotoAndPlay(_isChecked ? CHECKED_LABEL_NAME : UNCHECKED_LABEL_NAME);
    }
    public void SetCheckboxState(bool isChecked)
    {
        // The label is played even when the state is unchanged; only the callback depends on a
        // change.
        _animatedSprite.GotoAndPlay(isChecked ? CHECKED_LABEL_NAME : UNCHECKED_LABEL_NAME);
        if (_isChecked != isChecked)
        {
            _isChecked = isChecked;
            if (_onCheckBoxStateChanged != null)
            {
                _onCheckBoxStateChanged(this);
            }
        }
    }
    #endregion
}
