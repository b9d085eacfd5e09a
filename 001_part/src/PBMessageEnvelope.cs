/*
 * Carries a message's metadata: envelope and payload versions, payload type, creation and expiry
 * times, and a signature. CreateFromHashTable reads these from a parsed JSON table. The
 * constructor turns the two time values into dates, and PBMessage.HasExpired reads the expiration
 * date.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class PBMessageEnvelope
{
	
	public enum PayloadType
	{
		UNKNOWN 					= 0,
		NEW_APP_VERSION 			= 1,
		LOCAL_NOTIFICATIONS 		= 2,
		SIMPLE_MESSAGE 				= 3, 
		GAME_MODIFIER_MESSAGE		= 4
	}
		
	private string _envelopeVersion;
	private string _payloadVersion;
	
	private PayloadType _payloadType;
	
	private DateTime _createdDate;
	private long _createdDateTicks;
	
	private Nullable<DateTime> _expirationDate;
	private long _expirationDateTicks;
		
	private string _signature;
	
	public PBMessageEnvelope(string envVersion, string payloadVersion, PayloadType pType, long creationTicks, long expirationTicks, string signature)
	{
		_envelopeVersion = envVersion;
		_payloadVersion = payloadVersion;
		_payloadType = pType;
		_createdDateTicks = creationTicks;
		_expirationDateTicks = expirationTicks;
		_signature = signature;
		
		// Both time values are counted as seconds from 1970-01-01, e.g. 86400 becomes 1970-01-02.
		// The dates are built without a UTC kind, but HasExpired compares them with UtcNow.
		DateTime origin = new DateTime(1970,1,1);
		_createdDate = origin.AddSeconds(_createdDateTicks);
		
		// Zero or a negative value means no expiry, and HasExpired then never reports the message
		// as expired.
		if ( expirationTicks > 0 )
		{
			_expirationDate = origin.AddSeconds(_expirationDateTicks);	
		}
		else
		{
			_expirationDate = null;
		}
	}
	
	public Nullable<DateTime> ExpirationDate {
		get { return _expirationDate; }
		set { _expirationDate = value; }
	}
	
	public long ExpirationDateTicks {
		get { return _expirationDateTicks; }
		set { _expirationDateTicks = value; }
	}	
		
	public DateTime CreatedDate {
		get { return _createdDate; }
		set { _createdDate = value; }
	}
	
	public long CreatedDateTicks {
		get { return _createdDateTicks; }
		set { _createdDateTicks = value; }
	}
	
	public string EnvelopeVersion {
		get { return _envelopeVersion; }
		set { _envelopeVersion = value; }
	}
	
	public string PayloadVersion {
		get { return _payloadVersion; }
		set { _payloadVersion = value; }
	}
	
	public PayloadType Type {
		get { return _payloadType; }
	}
	
	public string Signature {
		get { return _signature; }
	}
	
	/// <summary>
	/// Only "expiration" is optional, and it defaults to 0, which means no expiry. A missing
	/// version or created date throws on ToString, and the error is logged and null returned. The
	/// times must parse as whole numbers.
	/// </summary>
	public static PBMessageEnvelope CreateFromHashTable(Hashtable table)
	{
		PBMessageEnvelope envelope = null;
		try
		{
			object envVersion = table["envelopeVersion"];
			object payVersion = table["payloadVersion"];
			object created = table["createdDate"];
			object expiration = table.ContainsKey("expiration") ? table["expiration"] : (object) 0;
			
			string payloadType = table["payloadType"] as string;
			string signature = table["signature"] as string;
			
			long createdDate_ms = long.Parse(created.ToString());
			long expiration_ms = long.Parse(expiration.ToString());
			
			PayloadType pType = GetPayloadTypeFromString(payloadType);

			envelope = new PBMessageEnvelope(envVersion.ToString(), payVersion.ToString(), pType, createdDate_ms, expiration_ms, signature);		
		}
		catch(Exception e)
		{
			Debug.LogError("Unexpected format in hash table: " + e.ToString());
		}
		
		return envelope;
	}
	
	public static PayloadType GetPayloadTypeFromString(string typeString)
	{
		PayloadType returnValue = PayloadType.UNKNOWN;
		
		// A null or unknown string falls to the default branch, logs a warning, and gives UNKNOWN.
		switch(typeString)
		{
			case "appVersion":
				returnValue = PayloadType.NEW_APP_VERSION;
			break;
			
			case "localNotification":
				returnValue = PayloadType.LOCAL_NOTIFICATIONS;
			break;
			
			case "simpleMessage":
				returnValue = PayloadType.SIMPLE_MESSAGE;
			break;
			
			case "secureConfig":
				returnValue = PayloadType.GAME_MODIFIER_MESSAGE;
			break;
			
			default:
				Debug.LogWarning("Payload type not recognized!");
			break;
		}
		
		return returnValue;
	}
	
	public override string ToString ()
	{
		return string.Format ("[PBMessageEnvelope: CreatedDate={0}, EnvelopeVersion={1}, PayloadVersion={2}, Type={3}, Signature={4}]", CreatedDate, EnvelopeVersion, PayloadVersion, Type, Signature);
	}
}
