/*
 * Idle state for a tinted button that restores the sprite and text colors captured when the state
 * was constructed.
 */
using UnityEngine;


public class F2UUIButtonIdleState : F2UUIButtonState 
{

	//original button colors
	private Color _releasedColor;
	private Color _releasedTextColor;
		
	/// <summary>
	/// Colors are captured once, here, and the text color only if text exists at that moment. Every
	/// idle entry overwrites any later color changes.
	/// </summary>
	public F2UUIButtonIdleState( F2UUIButton button ) : base( button )
	{
		//get original colors
		_releasedColor = button.Sprite.Color;
		
		if ( button.text )
		{
			_releasedTextColor = button.text.Color;
		}
	}

	public override void OnEnter()
	{
		base.OnEnter();
		//revert color
		_button.Sprite.Color = _releasedColor;

		//revert text color
		if ( _button.text && _button.enableTextTransformations )
		{
			_button.text.Color = _releasedTextColor;
		}
	}
}
