/*
 * Base type for server messages. It holds a name, an envelope with expiry data, display flags, and
 * the original JSON for local storage. Static helpers turn frequency, event and payload strings
 * into enum values. ShouldBeDisplayed checks expiry and flags expired messages for deletion.
 * Display, Hide, Cleanup and Serialize do nothing here and are overridden by subclasses. Two
 * messages are equal when their names are equal.
 */
using UnityEngine;
using System;

public class PBMessage
{	
	public enum PBMessageDisplayFrequency
	{
		UNKNOWN = 		0,
		ONCE = 			1,
		WEEKLY = 		2,
		DAILY = 		3,
		MONTHLY = 		4
	}
	
	public enum PBMessageEvent
	{
		NONE = 			0x00,
		APP_START = 	0x01,
		GAME_START = 	0x02
	}
	
	protected string _name;
	protected PBMessageEnvelope _envelope;
	/// <summary>
	/// Defaults to true. The parameterless constructor leaves it unchanged and subclasses set it
	/// again.
	/// </summary>
	protected bool _displayImmediately = true;
	protected PBMessageDisplayFrequency _messageDisplayFrequency;
	protected bool _shouldBeDeleted;
	protected string _originalJSONMessage;
	protected bool _shouldBeStoredLocally;
	
	public PBMessage()
	{
		_name = null;
		_envelope = null;
		_messageDisplayFrequency = PBMessageDisplayFrequency.UNKNOWN;
	}
	
	public PBMessage( string name,
			   PBMessageEnvelope envelope )
	{
		_name = name;
		_envelope = envelope;
	}
	
	public PBMessageEnvelope Envelope {
		get { return _envelope; }
	}
	
	public string Name {
		get { return _name; }
	}
	
	public bool DisplayImmediately {
		get { return _displayImmediately; }
	}
	
	public PBMessageDisplayFrequency MessageDisplayFrequency {
		get { return _messageDisplayFrequency; }
	}	
	
	public bool ShouldBeDeleted {
		get { return _shouldBeDeleted; }
	}
	
	public string OriginalJSONMessage {
		get { return _originalJSONMessage; }
		set { _originalJSONMessage = value; }
	}
	
	public bool ShouldBeStoredLocally {
		get { return _shouldBeStoredLocally; }
	}

	public delegate void OnMessageDataLoaded(PBMessage sender);
	protected OnMessageDataLoaded _OnDataLoaded;	
		
	/// <summary>
	/// Matching is exact and case-sensitive, e.g. "Daily" gives UNKNOWN.
	/// </summary>
	public static PBMessageDisplayFrequency GetFrequencyFromString(string freqString)
	{
		PBMessageDisplayFrequency frequency = PBMessageDisplayFrequency.UNKNOWN;
		if( !( freqString == null ))
		{
			
			switch( freqString )
			{
				case "daily":
					frequency = PBMessageDisplayFrequency.DAILY;
				break;
				
				case "weekly":
					frequency = PBMessageDisplayFrequency.WEEKLY;
				break;
				
				case "monthly":
					frequency = PBMessageDisplayFrequency.MONTHLY;
				break;
				
				case "once":
					frequency = PBMessageDisplayFrequency.ONCE;
				break;
				
				default:
				break;					
			}
		}
		return frequency;
	}
	
	public static PBMessageEvent GetEventFromString(string eventString)
	{
		PBMessageEvent e = PBMessageEvent.NONE;
		if( !( eventString == null ))
		{
			
			switch( eventString )
			{
				// Both spellings of app start are accepted, but game start only as "game_start".
				case "appStart":
				case "app_start":
					e = PBMessageEvent.APP_START;
				break;
				
				case "game_start":
					e = PBMessageEvent.GAME_START;
				break;
				
				default:
				break;				
			}
		}
		return e;
	}
			
	/// <summary>
	/// Only whole days are counted. Example: a WEEKLY message with a span of 6 days 23 hours has
	/// Days = 6 and is not complete. ONCE and UNKNOWN frequencies always return false.
	/// </summary>
	public bool isTimeSpanCompleted(TimeSpan span)
	{		
		bool result = false;
		int difference = 0;
	
		switch( _messageDisplayFrequency )
		{				
			case PBMessageDisplayFrequency.DAILY:
				difference = span.Days; 					
				if( difference >= 1 )
				{
					result = true;
				}
				else
				{
					// For a DAILY span of 0 days 5 hours, this logs 19 hours left. The minutes are
					// ignored.
					int hoursToComplete = ( 24 - span.Hours );
					Debug.Log("Not completed. Time to complete: " + hoursToComplete + " hours");
				}
				break;
				
			case PBMessageDisplayFrequency.WEEKLY:
				difference = span.Days; 					
				if( difference >= 7 )
				{
					result = true;
				}
				else
				{
					Debug.Log("Not completed. Time difference: " + span);
				}
				break;
				
			case PBMessageDisplayFrequency.MONTHLY:				
				difference = span.Days;
				if( difference >= 30 )
				{
					result = true;
				}
				else
				{
					Debug.Log("Not completed. Time difference: " + span);
				}				
				break;
			
			case PBMessageDisplayFrequency.ONCE:
				break;
			default:
				break;
		}
	
		return result;
	}

	/// <summary>
	/// A message with no envelope or no expiration date never expires.
	/// </summary>
	public virtual bool HasExpired()
	{
		bool result = false;
		
		if( _envelope != null )
		{
			if( _envelope.ExpirationDate != null )
			{
				DateTime now = DateTime.UtcNow;
				int compare = now.CompareTo( _envelope.ExpirationDate );
				if( compare > 0) //positive integer returned indicates the envelope expiration date is before today
				{
					result = true;
				}	
			}
		}	
		return result;
	}
	
	/// <summary>
	/// Has a side effect: an expired message sets ShouldBeDeleted, which the caller can read after
	/// this returns false.
	/// </summary>
	public virtual bool ShouldBeDisplayed( PBMessageEvent currentEvent )
	{
		bool result = false;
		if( HasExpired() )
		{
			_shouldBeDeleted = true;
		}
		else
		{
			result = true;
		}
		return result;
	    
	}
	
	public virtual void Serialize()
	{
		
	}
	
	public virtual void Hide()
	{
		
	}
	
	public virtual void Display()
	{
	}
	
	public virtual void Cleanup()
	{
	}
	
	/// <summary>
	/// By default the callback runs at once on the calling thread. Subclasses that load data later
	/// can override this.
	/// </summary>
	public virtual void LoadMessageData(OnMessageDataLoaded callback)
	{
		if( callback != null )
		{
			callback(this);
		}
	}
	
	
	/// <summary>
	/// Hashes the name only, matching Equals, so messages with the same name share a hash bucket.
	/// </summary>
	public override int GetHashCode ()
	{
		return Name == null ? 0 : Name.GetHashCode ();
	}
	
	
	public override string ToString ()
	{
		return string.Format ("[PBMessage: Envelope={0}, Name={1}, DisplayImmediately={2}, MessageDisplayFrequency={3}]",Envelope.ToString(), Name, DisplayImmediately, MessageDisplayFrequency);
	}	

	public override bool Equals (object message)
	{
		PBMessage msg = message as PBMessage;
		if( msg  != null )
		{
			return Name.Equals(msg.Name);
		}		
		else
		{
			return false;	
		}
	}
}
