/*
 * A message that tells the player a newer app version exists and lets them open an update link.
 * The version, link and text come from a payload that is itself a JSON string inside the message
 * JSON. It is shown once, at app start, only while the remote version is higher than the build's
 * own version. Display, Hide and Cleanup manage a single prefab instance created on first display.
 */
using UnityEngine;
using System;
using System.Collections;

public class PBApplicationVersionMessage : PBMessage
{
	private const string NEW_VERSION_NOTIFICATION_PREFAB = "prefabs/message_system/pb_update_notification";
	
	private string _latestVersionNumber;
	private string _updateUrl;
	private string _text;
	private GameObject _messageDisplayObject;
	
	/// <summary>
	/// This constructor calls the parameterless base constructor, so the name and envelope are
	/// assigned here directly. The "payload" string is parsed as a second JSON document.
	/// </summary>
	public PBApplicationVersionMessage( string json )
	{																	
		Hashtable jsonObj = json.hashtableFromJson();		
		string name = jsonObj["name"] as string;
		PBMessageEnvelope envelope = PBMessageEnvelope.CreateFromHashTable(jsonObj["envelope"] as Hashtable);
		string payload = jsonObj["payload"] as string;
		Hashtable payloadData = payload.hashtableFromJson();		
		
		_name = name;
		_envelope = envelope;
		
		ConstructWithData(name, envelope, payloadData);	
	}
	
	public PBApplicationVersionMessage( string name,
			   							PBMessageEnvelope envelope,
			   							Hashtable payloadData ):base(name,envelope)
	{				
		ConstructWithData(name, envelope, payloadData);	
	}					   					   	
	
	public string LatestVersionNumber {
		get { return _latestVersionNumber; }
	}
	
	public string Text {
		get { return _text; }
	}
	
	public string UpdateUrl {
		get { return _updateUrl; }
	}	
	
	private void ConstructWithData( string name,
			   						PBMessageEnvelope envelope,
			   						Hashtable payloadData )
	{		
		// These flags apply to both constructors: the message is stored locally, shown once, and
		// shown as soon as it is eligible.
		_shouldBeStoredLocally = true;		
		_messageDisplayFrequency = PBMessage.PBMessageDisplayFrequency.ONCE;
		_displayImmediately = true;
		
		// A missing key only leaves its field null. An exception happens only if payloadData
		// itself is null, and it is logged.
		try
		{
				
			_latestVersionNumber = payloadData["latest_version"] as string;
			_updateUrl = payloadData["update_url"] as string;
			_text = payloadData["message"] as string;			
		}
		catch(Exception e)
		{
			Debug.LogError("Unexepected format in payload for application version message: " + e.ToString());
		}
	}			
	
	public override bool ShouldBeDisplayed (PBMessageEvent currentEvent)
	{
		bool result = false;
		// The base check runs first, so an expired message is flagged for deletion even when the
		// event is not APP_START.
		if( base.ShouldBeDisplayed(currentEvent) && currentEvent == PBMessageEvent.APP_START && _latestVersionNumber != null )
		{
			Version localAppVersion = new Version(BuildDefinitions.AppVersion);
			Version remoteAppVersion = new Version(_latestVersionNumber);
			// System.Version compares each part as a number, e.g. "1.2.10" is greater than
			// "1.2.9". A version string with fewer than two parts makes the Version constructor
			// throw.
			if ( remoteAppVersion > localAppVersion )
			{
				result = true;
			}
			else
			{
				result = false;
			}	
		}
		return result;
	}
	
	public override void Display ()
	{
		// Unity reports a destroyed object as equal to null, so after a click or Cleanup destroys
		// the instance, the next Display creates a new one.
		if( _messageDisplayObject == null )
		{
			GameObject NewVersionNotificationPrefab = Resources.Load(NEW_VERSION_NOTIFICATION_PREFAB) as GameObject;
			_messageDisplayObject = GameObject.Instantiate( NewVersionNotificationPrefab ) as GameObject;
			_messageDisplayObject.name = "message_ " + _name;
			FPLUIButton updateButton = _messageDisplayObject.GetComponentInChildren<FPLUIButton>();
			
			if( updateButton )
			{
				updateButton.OnClick = OnMessageClick;					
			}
			else if( Debug.isDebugBuild )
			{
				Debug.Log("The button could not be found on the \"update availabe\" notification prefab");
			}			
		}
		else
		{
			_messageDisplayObject.SetActiveRecursively(true);
		}
	}
	
	public override void Hide ()
	{
		if ( _messageDisplayObject )
		{
			_messageDisplayObject.SetActiveRecursively(false);			
		}
	}
	
	public override void Cleanup ()
	{
		if ( _messageDisplayObject )
		{
			GameObject.Destroy(_messageDisplayObject);
		}
	}

	void OnMessageClick(FPLUIButton sender) 
	{
		if( _messageDisplayObject )
		{
			try
			{				
				Debug.Log("UPDATE URL IS: " + _updateUrl);				
				// The display object is destroyed only if OpenURL does not throw.
				Application.OpenURL(_updateUrl);
				GameObject.Destroy(_messageDisplayObject);
			}
			catch(Exception e)
			{
				Debug.LogError("Invalid URL for application version message " + _updateUrl + ". Details:" + e.Message );			
			}		
		}
	}
		
	
	public override string ToString ()
	{		
		return string.Format ("[PBApplicationVersionMessage: LatestVersionNumber={0}, Text={1}, UpdateUrl={2}], ", LatestVersionNumber, Text, UpdateUrl) + base.ToString ();
	}
}
