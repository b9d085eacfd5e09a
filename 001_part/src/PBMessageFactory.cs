/*
 * Turns one decoded message table into a typed message object. It re-encodes the whole table as
 * text, reads the name and envelope, and parses the payload, which arrives as a JSON string nested
 * inside the table, into its own table. It then picks the message class from the envelope's
 * payload type. Every object it builds carries the re-encoded text as OriginalJSONMessage.
 */
using System.Collections;
using UnityEngine;

public class PBMessageFactory {

	public PBMessageFactory() {
	}
	
	/// <description>
	/// This is the main factory entry point. It takes a hash table with the converted
	/// Polar Bowler JSON message. It then creates specialized messages according to the
	/// envelope payload type.
	/// </description>
    public static PBMessage CreateMessageWithHashtable(Hashtable table) {
        // Encoded before any branching, so the stored text is the full table with the payload
        // still as a string. That is the same name, envelope and payload layout the string
        // constructors of the message classes parse.
        string messageString = BELVONIAMiniJSON.jsonEncode(table);
		string messageName = table["name"] as string;
        PBMessageEnvelope messageEnvelope = PBMessageEnvelope.CreateFromHashTable(table["envelope"] as Hashtable);
		string payloadString = table["payload"] as string;
        Hashtable messagePayLoad = BELVONIAMiniJsonExtensions.hashtableFromJson(payloadString);

        PBMessage returnMessage = null;
		// Without an envelope there is no type to switch on, so null is returned. Callers must
		// also expect null for an unknown type, the excluded platform and an unrecognized game
		// modifier.
		if (messageEnvelope == null) {
			return returnMessage;
		}
		switch (messageEnvelope.Type) {
			case PBMessageEnvelope.PayloadType.NEW_APP_VERSION:
                returnMessage = new PBApplicationVersionMessage(messageName, messageEnvelope, messagePayLoad);
				returnMessage.OriginalJSONMessage = messageString;
				break;
			case PBMessageEnvelope.PayloadType.LOCAL_NOTIFICATIONS:
                returnMessage = new PBNotificationsMessage(messageName, messageEnvelope, messagePayLoad);
				returnMessage.OriginalJSONMessage = messageString;
				break;
			case PBMessageEnvelope.PayloadType.SIMPLE_MESSAGE:
				// Simple messages are built as PBUIMessage, not PBSimpleMessage. On the excluded
				// target platform nothing is built and null is returned.
				if (BuildDefinitions.CurrentTargetPlatform != BuildDefinitions.TargetPlatform.AmazonTV) {
	                    returnMessage = new PBUIMessage(messageName, messageEnvelope, messagePayLoad);
						returnMessage.OriginalJSONMessage = messageString;
					} else {
						Debug.LogWarning("Warning: Currently ignoring Simple Messages for Amazon TV builds");	
					}
				break;
			case PBMessageEnvelope.PayloadType.GAME_MODIFIER_MESSAGE:
                returnMessage = PBGameModifierMessageFactory.PBGameModifierMessageWithData(messageName, messageEnvelope, messagePayLoad);

                if (returnMessage == null) {
					Debug.LogError("PBGameModifierMessageFactory didn't recognize Game Modifier Message: " + messageName);
				} else {
					returnMessage.OriginalJSONMessage = messageString;
				}
				break;
			default:
                Debug.LogWarning("Message payload type not recognized!");
				break;
			}
		return returnMessage;
    }
}
