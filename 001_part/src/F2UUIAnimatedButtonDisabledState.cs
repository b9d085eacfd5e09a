/*
 * Disabled state for an animated button: plays the "disabled" label on entry and allows leaving
 * for idle once IsDisable becomes false.
 */
using UnityEngine;


public class F2UUIAnimatedButtonDisabledState : F2UUIAnimatedButtonState
{
	public F2UUIAnimatedButtonDisabledState( F2UUIAnimatedButton button ) : base( button ){}
	
	public override void OnEnter()
	{
		base.OnEnter();
		_button.AnimatedSprite.GotoAndPlay("disabled");
	}
	
	public override bool GoToIdleState()
	{
		return !_button.IsDisable;
	}
}
