/*
 * Pressed state for an animated button. It records whether the shortcut key caused the press,
 * activates the button and plays "press" or "down". Its transition checks decide whether the press
 * ends as an event, a rollover or a return to idle.
 */
using UnityEngine;


public class F2UUIAnimatedButtonPressedState : F2UUIAnimatedButtonState
{
	private bool _isShortcut;
	public F2UUIAnimatedButtonPressedState( F2UUIAnimatedButton button ) : base( button ){}
	
	public override void OnEnter()
	{
		base.OnEnter();
		// Sampled once on entry, so the later checks know whether to wait for the key or for the
		// pointer.
		_isShortcut = Input.GetKey( _button.shortCut );
		_button.Activate();
		
		if ( _button.AnimatedSprite.Labels.ContainsKey( "press" ) )
		{
			_button.AnimatedSprite.GotoAndPlay("press");			
		}
		else
		{
			_button.AnimatedSprite.GotoAndPlay("down");			
		}
	}
	
	public override void OnExit()
	{
		base.OnExit();
		_button.Deactivate();
	}
	
	public bool GoToNotifyEventState()
	{
		// Returns true at once when the button throws on press. Otherwise it is true when a
		// pointer press is released over the sprite, or when a shortcut press sees its key
		// released. A pointer release off the sprite gives false.
		return (_button.thowEventOnPress)? true : ( !( _isShortcut || F2UUIUtils.IsScreenPressed() || !_button.Sprite.HitTest( F2UUIUtils.GetScreenMousePosition() ) ) ||  (_isShortcut && !Input.GetKey(_button.shortCut) ) );
	}
	
	public override bool GoToRolloverState()
	{
		return ( !_isShortcut && base.GoToRolloverState() );
	}
	
	public override bool GoToIdleState()
	{
		return ( !_button.IsActive || ( !_isShortcut && base.GoToIdleState() ) );
	}
}
