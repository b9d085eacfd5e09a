/*
 * Builds the game modifier message subclass that matches a message name.
 */
using UnityEngine;
using System.Collections;

public class PBGameModifierMessageFactory
{	
	private const string SHOW_ADS_BEFORE_FRAMES_MESSAGE = "ad-config";
	private const string CRATE_EXPECTED_MESSAGE = "expected-crates";
			
	public static PBGameModifierMessage PBGameModifierMessageWithData(  string name,
				   														PBMessageEnvelope envelope,
				   														Hashtable payloadData )
	{	
		PBGameModifierMessage message = null;
		
		// Names must match exactly: "ad-config" or "expected-crates". Any other name is logged as
		// an error and gives null, so callers must handle a null result.
		if( name == SHOW_ADS_BEFORE_FRAMES_MESSAGE )
		{
			message = new ShowAdsBeforeFramesGameModifierMessage();
			message.SetMessageData( name, envelope, payloadData );
		}
		else if ( name == CRATE_EXPECTED_MESSAGE )
		{
			message = new ExpectedCratesPerRoundGameModifierMessage();	
			message.SetMessageData( name, envelope, payloadData );
		}
		else
		{
			Debug.LogError("Couldn't find any GameModifierMessage key in JSON data received. Returning null " + name + SHOW_ADS_BEFORE_FRAMES_MESSAGE + (name == SHOW_ADS_BEFORE_FRAMES_MESSAGE));
		}		
		
		return message;
	}
}
