/*
 * Base for messages that change game settings instead of showing UI. Subclasses decide which event
 * activates them, read the payload, and apply it through SendMessageToGame.
 */
using UnityEngine;
using System.Collections;

public abstract class PBGameModifierMessage : PBMessage 
{
	public PBGameModifierMessage()
	{
		_displayImmediately = true;
	}
	
	/// <summary>
	/// Must run after construction, as the factory does, so that InterpretData receives the
	/// payload.
	/// </summary>
	public void SetMessageData( string name,
							    PBMessageEnvelope envelope,
							  	Hashtable data )
	{
		_name = name;
		_envelope = envelope;
		_displayImmediately = true;
		
		InterpretData(data);
		
	}
		
	public abstract bool ShouldActivateMessageAfterEvent(PBMessage.PBMessageEvent currentEvent);
	public abstract void SendMessageToGame();
	public abstract void InterpretData(Hashtable data);
		
	/// <summary>
	/// Replaces the base check completely, so expiry is not tested and ShouldBeDeleted is never set
	/// here.
	/// </summary>
	public override bool ShouldBeDisplayed (PBMessage.PBMessageEvent currentEvent)
	{
		return ShouldActivateMessageAfterEvent(currentEvent);
	}
		
	public override void Display ()
	{
		SendMessageToGame();
	}		
}
