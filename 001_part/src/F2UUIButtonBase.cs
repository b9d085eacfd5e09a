/*
 * Holds what both button variants share: the target sprite, optional label text, the click
 * delegate and a state machine per instance, which subclasses fill with states and step each
 * update.
 */
using UnityEngine;

public class F2UUIButtonBase : FPLUIComponent
{
    public delegate void OnButtonClickDelegate(F2UUIButtonBase sender);
    #region Public Fields
    public BELVONIAText text;
    [SerializeField]
    protected BELVONIASprite _sprite;
    public bool thowEventOnPress;
    #endregion

    #region Protected Fields
    protected OnButtonClickDelegate onClick;
    protected F2UFSM _fsm = new F2UFSM();
    #endregion

    #region Properties
    public virtual BELVONIASprite Sprite
    {
        get { return _sprite; }
        set { _sprite = value; }
    }
    public OnButtonClickDelegate OnClick
    {
        get { return onClick; }
        set { onClick = value; }
    }
    public F2UFSM FSM
    {
        get { return _fsm; }
    }
    #endregion

    #region Public Functions
    /// <summary>
    /// A public way to raise the click. onClick receives this button as sender, and with no handler
    /// assigned the call does nothing.
    /// </summary>
    public void NotifyEvent()
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }
    #endregion
}
