/*
 * Pressed state for a tinted button. It notes whether the shortcut key caused the press, activates
 * the button and applies the pressed colors. Its checks choose between notifying, rolling over and
 * returning to idle.
 */
using UnityEngine;


public class F2UUIButtonPressedState : F2UUIButtonState
{
	private bool _isShortcut;
	
	public F2UUIButtonPressedState( F2UUIButton button ) : base( button ){}
	
	public override void OnEnter()
	{
		base.OnEnter();
		_isShortcut = Input.GetKey( _button.shortCut );
		_button.Activate();
		_button.Sprite.Color = _button.pressedColor;
		
		if ( _button.text && _button.enableTextTransformations )
		{
			_button.text.Color = _button.pressedTextColor;
		}
	}
	
	public override void OnExit()
	{
		base.OnExit();
		_button.Deactivate();
	}
	
	public bool GoToNotifyEventState()
	{
		return (_button.thowEventOnPress)? true : ( !( _isShortcut || F2UUIUtils.IsScreenPressed() || !_button.Sprite.HitTest( F2UUIUtils.GetScreenMousePosition() ) ) ||  (_isShortcut && !Input.GetKey(_button.shortCut) ) );
	}
	
	public override bool GoToRolloverState()
	{
		return ( !_isShortcut && base.GoToRolloverState() );
	}
	
	public override bool GoToIdleState()
	{
		// An inactive button always goes idle. A shortcut press skips the base idle test, so it
		// stays pressed until its key is released.
		return ( !_button.IsActive || ( !_isShortcut && base.GoToIdleState() ) );
	}
}
