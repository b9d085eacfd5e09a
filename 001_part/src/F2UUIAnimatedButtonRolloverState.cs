/*
 * Rollover state for an animated button: plays "over" if the sprite has that label, otherwise
 * keeps the current animation, and goes idle when the pointer leaves the sprite.
 */
using UnityEngine;


public class F2UUIAnimatedButtonRolloverState : F2UUIAnimatedButtonState
{
	public F2UUIAnimatedButtonRolloverState( F2UUIAnimatedButton button ) : base( button ){}
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		if ( _button.AnimatedSprite.Labels.ContainsKey( "over") )
		{
			_button.AnimatedSprite.GotoAndPlay("over");
		}
	}
	
	public override bool GoToIdleState()
	{
		return !_button.Sprite.HitTest( F2UUIUtils.GetScreenMousePosition() );
	}
}
