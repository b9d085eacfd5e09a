/*
 * Tinted-button state after a completed click: it activates the button, optionally plays the click
 * sound, and raises the event on exit. When waitForSound is set and a channel was returned,
 * transitions to rollover and idle are blocked until the playback-complete callback clears the
 * flag.
 */
using System;
using UnityEngine;


public class F2UUIButtonNotifyEventState : F2UUIButtonState 
{
	private bool _isWaitingForSound;
	
	public F2UUIButtonNotifyEventState( F2UUIButton button ) : base( button ){}
	
	public override void OnEnter()
	{
		base.OnEnter();
		// Reset on every entry, so a flag left over from an earlier visit cannot block
		// transitions.
		_isWaitingForSound = false;
		_button.Activate();
		
		if ( _button.HasSound && BELVONIASoundManager.Instance )
		{
			BELVONIASoundChannel channel = null;
			
			// Sound names containing "/sfx" go through PlaySFX without a group. All other names
			// use PlaySound with the button's group name.
			if ( _button.onClickSound.Contains( "/sfx" ) )
			{
				channel = BELVONIASoundManager.Instance.PlaySFX( _button.onClickSound, _button.soundPriority, new BELVONIASoundChannel.OnPlaybackCompleteDelegate( OnSoundPlaybackComplete ) );
			}
			else
			{
				channel = BELVONIASoundManager.Instance.PlaySound( _button.onClickSound, _button.soundGroupName, _button.soundPriority, new BELVONIASoundChannel.OnPlaybackCompleteDelegate( OnSoundPlaybackComplete ) );
			}
			
			_isWaitingForSound = ( channel != null && _button.waitForSound );
		}
	}
	
	public override void OnExit()
	{
		base.OnExit();
		_button.NotifyEvent();
		_button.Deactivate();
	}

	private void OnSoundPlaybackComplete( BELVONIASoundChannel sender )
	{
		_isWaitingForSound = false;
	}
	
	public override bool GoToRolloverState()
	{
		return ( !_isWaitingForSound && base.GoToRolloverState() );
	}
	
	public override bool GoToIdleState()
	{
		return ( !_isWaitingForSound && base.GoToIdleState() );
	}
}
