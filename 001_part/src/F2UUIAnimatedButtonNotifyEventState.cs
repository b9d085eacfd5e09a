/*
 * Animated-button state entered after a completed press. It activates the button, plays "pressed"
 * or "up", and raises the button's event once per enter/exit pair, either on entry or on exit
 * depending on two button flags. Leaving for rollover or idle is held back until the animation
 * stops playing.
 */
using UnityEngine;


public class F2UUIAnimatedButtonNotifyEventState : F2UUIAnimatedButtonState
{
	private bool _isEventThrownOnEnter;
	public F2UUIAnimatedButtonNotifyEventState( F2UUIAnimatedButton button ) : base( button ){}
	
	public override void OnEnter()
	{
		base.OnEnter();
		_button.Activate();
		
		if ( _button.AnimatedSprite.Labels.ContainsKey( "pressed" ) )
		{
			_button.AnimatedSprite.GotoAndPlay("pressed");			
		}
		else
		{
			_button.AnimatedSprite.GotoAndPlay("up");
		}
		
		//hack for events
		_isEventThrownOnEnter = !_button.waitForAnimation || _button.thowEventOnPress;
		
		// The event fires on entry when the button does not wait for its animation or throws on
		// press. For example, waitForAnimation true with thowEventOnPress false defers the event
		// to OnExit.
		if ( _isEventThrownOnEnter == true )
		{
			_button.NotifyEvent();
		}
	}
	
	public override void OnExit()
	{
		base.OnExit();
		
		//hack for events
		if ( _isEventThrownOnEnter == false )
		{
			_button.NotifyEvent();
		}
		
		_button.Deactivate();
	}
	
	public override bool GoToRolloverState()
	{
		return ( !_button.AnimatedSprite.IsPlaying && base.GoToRolloverState() );
	}
	
	public override bool GoToIdleState()
	{
		return ( !_button.AnimatedSprite.IsPlaying && base.GoToIdleState() );
	}
}
