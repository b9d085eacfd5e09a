/*
 * Base state for the animated-button state machine. It holds the button and supplies default
 * transition tests that subclasses override or combine with the base call.
 */
using UnityEngine;


public class F2UUIAnimatedButtonState : F2UState
{
	protected F2UUIAnimatedButton _button;
	
	public F2UUIAnimatedButtonState( F2UUIAnimatedButton button ) 
	{ 
		_button = button;
	}

	public virtual bool GoToRolloverState()
	{
		return false;	
	}

	public virtual bool GoToPressedState()
	{
		// Pressed requires a button that is not inactive and a screen press, either on the sprite
		// or with the shortcut key held.
		return ( !_button.IsInactive && F2UUIUtils.IsScreenPressed() && ( _button.Sprite.HitTest( F2UUIUtils.GetScreenMousePosition() ) || Input.GetKey( _button.shortCut ) ) );	 	
	}
		
	public virtual bool GoToIdleState()
	{
		return ( !F2UUIUtils.IsScreenPressed() || ( !_button.Sprite.HitTest( F2UUIUtils.GetScreenMousePosition() ) && !Input.GetKey( _button.shortCut ) ) );
	}
	
	public virtual bool GoToDisabledState()
	{
		return _button.IsSelfDisabled;
	}

}
