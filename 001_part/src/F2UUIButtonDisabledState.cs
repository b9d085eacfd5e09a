/*
 * Disabled state for a tinted button: applies the disable color to the sprite, and to the text
 * when text transformations are on, until IsDisable becomes false.
 */
using UnityEngine;


public class F2UUIButtonDisabledState : F2UUIButtonState
{
	public F2UUIButtonDisabledState( F2UUIButton button ) : base( button ){}
	
	public override void OnEnter()
	{
		base.OnEnter();
		//revert color
		_button.Sprite.Color = _button.disableColor;
	
		//set text disable color
		if ( _button.text && _button.enableTextTransformations )
		{
			_button.text.Color = _button.disableTextColor;
		}
	}
	
	public override bool GoToIdleState()
	{
		return !_button.IsDisable;
	}
}
