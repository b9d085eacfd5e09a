/*
 * Rollover state for a tinted button: on entry it tints the sprite and scales the transform by
 * rolloverScale, on exit it restores the saved scale, and it goes idle when the pointer is off the
 * sprite.
 */
using UnityEngine;


public class F2UUIButtonRolloverState : F2UUIButtonState
{
	private Vector3 _initialScale;

	public F2UUIButtonRolloverState( F2UUIButton button ) : base( button ){}
	
	public override void OnEnter()
	{
		base.OnEnter();
				
		//change color
		_button.Sprite.Color = _button.rolloverColor;
		
		//change scale
		if ( _button != null )
		{
			Vector3 buttonScale = _button.transform.localScale;
			_initialScale = buttonScale;
			// Component-wise product. For example, scale (1,1,1) with rolloverScale (1.1,1.1,1)
			// gives (1.1,1.1,1).
			buttonScale.Scale( _button.rolloverScale );
			_button.transform.localScale = buttonScale;
		}
	}
	
	public override void OnExit()
	{
		base.OnExit();
		//change scale 
		_button.transform.localScale = _initialScale;
	}
	
	public override bool GoToIdleState()
	{
		return !_button.Sprite.HitTest( F2UUIUtils.GetScreenMousePosition() );
	}
}
