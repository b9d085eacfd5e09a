/*
 * Idle state for an animated button: on entry it plays the "released" label when the sprite
 * defines one, and falls back to "idle" otherwise.
 */
using UnityEngine;


public class F2UUIAnimatedButtonIdleState : F2UUIAnimatedButtonState 
{
	public F2UUIAnimatedButtonIdleState( F2UUIAnimatedButton button ) : base( button ){}

	public override void OnEnter()
	{
		base.OnEnter();
		
		if ( _button.AnimatedSprite.Labels.ContainsKey( "released" ) )
		{
			_button.AnimatedSprite.GotoAndPlay("released");			
		}
		else
		{
			_button.AnimatedSprite.GotoAndPlay("idle");
		}
	}
}
