/*
 * Loads server and locally stored messages, keeps the loaded ones active, and displays them when
 * game events fire. The component lives on a tagged scene object, and the static methods look it
 * up by tag on every call. LoadAllMessages starts one web request. Its handler merges stored and
 * server messages and asks each to load its data, and OnMessageDataLoaded counts completions, then
 * marks the listener ready and runs the caller's callback. Events fired before readiness wait in a
 * static queue that Update drains later, and non-immediate messages are shown one at a time
 * through the display queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Message images are loaded from the server, this manager does it. It knows if the message instance has all the data it needs, or it needs some assets loaded
/// </summary>
public class MessageListener : MonoBehaviour
{
	public delegate void OnMessagesLoaded (MessageListener listener);
	
	/// <summary>
	/// False from the start of a request, or from DeleteAllMessages, until every message has loaded
	/// or the request ends with nothing to load. While it is false, FireEvent queues events instead
	/// of displaying them.
	/// </summary>
	private bool _messagesReady = false;	
	public bool Initialized {get{return _messagesReady;}}
	
	private List<PBMessage> _activeMessages = new List<PBMessage>();
	
	private string _requestStatus = "Idle";	
	public string RequestStatus {get{return _requestStatus;}}
	
	/// <summary>
	/// Completion counter compared against _totalMessages; both are reset when a request starts.
	/// </summary>
	private int _loadedMessages = 0;
	private int _totalMessages = 0;
	private OnMessagesLoaded _onMessagesLoaded;
	
	private Queue<PBMessage> _messagesToDisplay = new Queue<PBMessage>();
	/// <summary>
	/// Shared gate for the display queue. This class only sets it to true, so the next queued
	/// message waits until something clears it.
	/// </summary>
	public static bool DisplayingMessage = false;
	/// <summary>
	/// Static, so events fired before the listener object exists, or while it is loading, are kept
	/// until Update can replay them.
	/// </summary>
	private static Queue<PBMessage.PBMessageEvent> _eventQueue = new Queue<PBMessage.PBMessageEvent>();
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!DisplayingMessage && _messagesToDisplay.Count > 0)
		{
			PBMessage message = _messagesToDisplay.Dequeue();
			message.Display ();
			DisplayingMessage = true;
		}
		
		// Delete expired message - we don't want to do this if there's a message on the screen
		if (!DisplayingMessage)
		{
			// Skipped while a message is up, so a message on screen is not cleaned up under it.
			DeleteExpiredMessages ();			
		}
		
		// Check for mouse up!
		if (Input.GetMouseButtonUp(0))
		{
			// Every active UI message is hit-tested, not only the one on screen. Each active area
			// containing the release point fires, so overlapping areas all act.
			foreach (PBMessage message in _activeMessages)
			{
				PBUIMessage uiMessage = message as PBUIMessage;
				
				if (uiMessage != null)
				{
					PBClickTargetArea[] clickAreas = uiMessage.SelectedImage.areas;
					
					if (clickAreas != null)
					{			
						foreach (PBClickTargetArea clickArea in clickAreas)
						{
							if (clickArea.ClickAreaBounds.Contains(Input.mousePosition) == true && clickArea.IsActive == true)
							{
								uiMessage.HandleAction (clickArea);
							}
						}
					}
				}
			}
		}
		
		if (_messagesReady && _eventQueue.Count > 0)
		{
			// Replayed events are displayed directly, not through FireEvent, so a replayed game
			// start does not clear the events queued after it.
			while(_eventQueue.Count > 0)
			{
				PBMessage.PBMessageEvent eventTrigger = _eventQueue.Dequeue();
				DisplayPendingMessagesForEvent(eventTrigger);
			}
		}
		
	}
	
	#region Public Static Interface
	
	private static MessageListener GetInstanceFromScene ()
	{
		// Returns null when no tagged object exists. Every static method then does nothing, except
		// FireEvent, which queues the event.
		GameObject listenerObject = GameObject.FindGameObjectWithTag(Definitions.MESSAGE_LISTENER_TAG);
		
		MessageListener listener = null;
				
		if (listenerObject)
			listener = listenerObject.GetComponent<MessageListener>();
		else if(Debug.isDebugBuild)
			Debug.Log("MessageListener game object not found on the scene. No object was found with the tag " + Definitions.MESSAGE_LISTENER_TAG);
		
		return listener;
	}
	
	/// <summary>
	/// Cancels the call back.
	/// </summary>
	public static void CancelCallBack ()
	{
		MessageListener listener = GetInstanceFromScene();
		if (listener != null) 
		{
			listener._onMessagesLoaded = null;
		}
	}
	
	
	/// <summary>
	/// Hide all messages on the scene
	/// </summary>
	public static void HideMessages ()
	{
		MessageListener listener = GetInstanceFromScene();
		if (listener != null) 
		{
			listener.HideActiveMessages ();
		}
	}
	
	/// <summary>
	/// Load all messages.
	/// </summary>
	/// <param name='callback'>
	/// Callback.
	/// </param>
	public static void LoadAllMessages (OnMessagesLoaded callback)
	{
		MessageListener listener = GetInstanceFromScene();
		if (listener != null) 
		{
			listener.RetrieveMessages ();
			listener._onMessagesLoaded = callback;
		}
	}
	
	/// <summary>
	/// Returns the time interval between last time, and the server can be checked again for interstitials
	/// </summary> 
	/// <returns>
	/// True is the timeinterval is bigger than 1 day
	/// </returns>
	public static bool TimeIntervalForCheckingServerForMessagesExpired()
	{	
		bool expired = false;
		// A missing or unparseable timestamp counts as expired, so the server is checked.
		// Otherwise the elapsed seconds are compared with one day: a fetch 23 hours ago gives
		// 82800, which is below 86400 and so not expired.
		if(!PlayerPrefs.HasKey("LastTimeMessagesWereRetrievedFromServer"))
		{
			expired = true;
		}
		else
		{
			string lastRetrieveStr = PlayerPrefs.GetString("LastTimeMessagesWereRetrievedFromServer");
			
			DateTime  lastRetrieveDateTime;
			bool correctFormat = DateTime.TryParse(lastRetrieveStr, out lastRetrieveDateTime);
			if(correctFormat)
			{
				DateTime now = DateTime.Now;
		
				TimeSpan ts = now.Subtract(lastRetrieveDateTime);
			
				float timeInterval = (float)ts.TotalSeconds;
			
				if(timeInterval >= Definitions.TIME_INTERVAL_FOR_CHECKING_MESSAGES)
				{
					expired = true;	
				}
				else
				{
					expired = false;
				}
			}
			else
			{
				expired = true;
			}
			
		}
		
		return expired;
	}

	/// <summary>
	///  Fires the event
	/// </summary>
	/// <param name='trigger'>
	/// Previously defined event
	/// </param>
	public static void FireEvent (PBMessage.PBMessageEvent trigger)
	{
		if (trigger == PBMessage.PBMessageEvent.GAME_START)
		{
			// A new game drops events still waiting from before it. GAME_START itself is then
			// handled or queued like any other event.
			_eventQueue.Clear();
		}
		
		MessageListener listener = GetInstanceFromScene();
		if (listener != null && listener.Initialized)
		{
			listener.DisplayPendingMessagesForEvent(trigger);
		}
		else
		{
			if (Debug.isDebugBuild)
				Debug.Log("Message Listener not initialized yet, adding to event queue");
			
			_eventQueue.Enqueue(trigger);
		}
	}
	
	public static void DeleteAllMessages ()
	{		
		if(Debug.isDebugBuild)
			Debug.Log("Deleting previous messages");
		
		MessageListener listener = GetInstanceFromScene();
		if (listener != null)
		{
			foreach (PBMessage message in listener._activeMessages)
			{
				message.Cleanup ();
			}
			
			listener._activeMessages.Clear ();
			listener._messagesToDisplay.Clear ();
			
			// Runs after the list is cleared, so textures held only by the cleaned-up messages can
			// be released.
			Resources.UnloadUnusedAssets();
			
			// Marks the listener not ready, so later events queue until the next load completes.
			listener._messagesReady = false;
		}
	}
	
	#endregion
	
	#region Private Methods
	
	private void RetrieveMessages()
	{
		_loadedMessages = 0;
		_totalMessages = 0;
	
		_messagesReady = false;
		_requestStatus = "InProgress";
		BELVONIAWebRequestManager.Instance.StartWebRequest(DeviceSpecificURL(),OnMessageRequestComplete);
	}
	
	private string DeviceSpecificURL()
	{		
		string deviceSpecificSuffix = "?" + Definitions.MESSAGE_SYSTEM_LANGUAGE_PARAMETER+"=";
		deviceSpecificSuffix+= GetISOEquivalentOfCurrentLanguage();
		// The query is built in a fixed order: language, platform, distributor, escaped OS name,
		// then screen height and width only when both are positive.
		deviceSpecificSuffix+="&" + Definitions.MESSAGE_SYSTEM_PLATFORM_PARAMETER + "=android";
		
		deviceSpecificSuffix = deviceSpecificSuffix + "&" + Definitions.MESSAGE_SYSTEM_DISTRIBUTOR_PARAMETER + "=" + MessageSystemURLHelperDefinitions.Distributor;
		deviceSpecificSuffix = deviceSpecificSuffix + "&" + Definitions.MESSAGE_SYSTEM_OS_PARAMETER + "=" + WWW.EscapeURL(SystemInfo.operatingSystem);
		if(Screen.height > 0 && Screen.width > 0)
		{
			deviceSpecificSuffix = deviceSpecificSuffix + "&" + Definitions.MESSAGE_SYSTEM_SCREEN_HEIGHT_PARAMETER + "=" + Screen.height + "&" +
															Definitions.MESSAGE_SYSTEM_SCREEN_WIDTH_PARAMETER + "=" + Screen.width;
		}
		return MessageSystemURLHelperDefinitions.BaseURL + deviceSpecificSuffix; 
	}
	
	/// <summary>
	/// Gets the saved newest created date.
	/// </summary>
	/// <returns>
	/// The saved newest created date.
	/// </returns>
	private long GetNewestCreatedDate ()
	{
		// Returns -1 when nothing is saved. If the saved string fails to parse, TryParse leaves
		// tempTicks at 0, so the result is 0.
		long tempTicks = -1;
		if(PlayerPrefs.HasKey("NewestCreatedDate"))
		{
			string timeStr = PlayerPrefs.GetString("NewestCreatedDate");
			bool formatBool = long.TryParse(timeStr, out tempTicks);
			if(!formatBool)
			{
				PolarBowlerUtils.PrintWarning("Could not parse " + timeStr + " as a long value");
			}
		}
		return tempTicks;
	}
	
	private string GetISOEquivalentOfCurrentLanguage()
	{
		// Matches the enum's name as a string. Any language not listed, such as Portuguese, falls
		// back to EN.
		string isoLanguage = "EN";
		
		if (Application.systemLanguage.ToString() == "Spanish") 
		{				
			isoLanguage = "ES";
		} 
		else if (Application.systemLanguage.ToString() == "French") 
		{
			isoLanguage = "FR";
		}
		else if (Application.systemLanguage.ToString() == "German") 
		{
			isoLanguage = "DE";
		}
		else if (Application.systemLanguage.ToString() == "Italian") 
		{
			isoLanguage = "IT";
		}
		else if (Application.systemLanguage.ToString() == "Russian") 
		{
			isoLanguage = "RU";
		}
		else if (Application.systemLanguage.ToString() == "Korean") 
		{
			isoLanguage = "KO";
		}
		else if (Application.systemLanguage.ToString() == "Japanese") 
		{
			isoLanguage = "JA";
		}
		else if (Application.systemLanguage.ToString() == "Chinese") 
		{
			isoLanguage = "ZH";
		}
		
		return isoLanguage;
	}
	
	/// <summary>
	/// Hides all active messages.
	/// </summary>
	private void HideActiveMessages ()
	{
		foreach (PBMessage message in _activeMessages)
		{
			message.Hide ();
		}
	}
	
	/// <summary>
	/// The received message info is assigned to the existing message if it is active
	/// If it is not active, then it is added as a new active message after loading the 
	/// remote assets it uses.
	/// </summary>
	private void OnMessageRequestComplete(BELVONIAWebRequest sender)
	{
		// Locally stored messages are parsed on every outcome, so they can be reloaded when the
		// server is unreachable or returns nothing new.
		List<string> storedMessages = MessageStorage.LoadStoredMessagesInJSONFormat();
		
		List<PBMessage> storedPBMessages = new List<PBMessage> ();
		
		foreach (string json in storedMessages)
		{
			Hashtable hashtable = BELVONIAMiniJSON.jsonDecode(json) as Hashtable;
			PBMessage parsedMessage = PBMessageFactory.CreateMessageWithHashtable (hashtable);
			if (parsedMessage != null)
			{
				storedPBMessages.Add (parsedMessage);
			}
		}

		if(sender.IsSuccessful)
		{
			RemoveScheduledNotifications();
		
			_requestStatus = "Success";
			
			WWW www = sender.WWWRequest;
				
			string messagesJson = www.text;
			
			// Compared as an exact string, so an empty array containing whitespace goes through
			// the JSON branch instead.
			if(messagesJson == "[]")
			{	
				Debug.LogWarning("Received empty json response");
				if (storedPBMessages.Count > 0)
				{
					_totalMessages = storedPBMessages.Count;
					for (int ctr = 0; ctr < storedPBMessages.Count; ctr++)
					{
						storedPBMessages[ctr].LoadMessageData (OnMessageDataLoaded);
					}
				}
				else
				{
					_messagesReady = true;
					if (_onMessagesLoaded != null)
						_onMessagesLoaded(this);
				}
			}
			else
			{
				try 
				{
					ArrayList arrayList = BELVONIAMiniJSON.jsonDecode(messagesJson) as ArrayList;
					
					List<PBMessage> retrievedMessages = new List<PBMessage>();
					for(int i = 0; i < arrayList.Count; ++i)
					{
						Hashtable hashtable = arrayList[i] as Hashtable;
						
						PBMessage newMessage = PBMessageFactory.CreateMessageWithHashtable (hashtable);
						if (newMessage != null)
						{
							retrievedMessages.Add (newMessage);
						}
					}
		
					// Remove repeated ones that are active
		
					RemoveRepeatedMessages (storedPBMessages, retrievedMessages);
					// Stored messages are appended after the server ones, once
					// RemoveRepeatedMessages has dropped stored ones that share a Name. For
					// example, stored A,B and retrieved B,C give B,C,A and a total of 3.
					retrievedMessages.AddRange (storedPBMessages);
					
					// The total is set before any LoadMessageData call, so the completion count
					// has a target even if a message reports back at once.
					_totalMessages = retrievedMessages.Count;
					
					if (_totalMessages > 0)
					{					
						foreach (PBMessage message in retrievedMessages)
						{
							if (message != null)
							{
								message.LoadMessageData(OnMessageDataLoaded);
							}
						}
					}
					else
					{					
						_messagesReady = true;
						
						if (_onMessagesLoaded != null)
						{
							_onMessagesLoaded(this);
							_onMessagesLoaded = null;
						}
					}
				} 
				catch (Exception exception)
				{
					// Any failure, including a non-array response that leaves arrayList null,
					// marks the listener ready without loading the stored messages.
					Debug.LogError("Invalid JSON received from server. Details: " + exception.Message);
					_requestStatus = "Fail";
					
					_messagesReady = true;
					if (_onMessagesLoaded != null)
					{
						_onMessagesLoaded(this);
						_onMessagesLoaded = null;
					}
				}
			}
			
			// Stamped only after a successful request. Failures keep the previous time, so a
			// failed attempt does not postpone the next one-day check.
			PlayerPrefs.SetString("LastTimeMessagesWereRetrievedFromServer", DateTime.Now.ToString());
		}
		else //Failure case!
		{
			if (storedPBMessages.Count > 0)
			{
				// Notifications are cleared whenever a set of messages is about to be reloaded,
				// here from storage alone.
				RemoveScheduledNotifications();
				
				_totalMessages = storedPBMessages.Count;
				_requestStatus = "Fail";
				
				for (int ctr = 0; ctr < storedPBMessages.Count; ctr++)
				{						
					storedPBMessages[ctr].LoadMessageData (OnMessageDataLoaded);
				}
			}
			else
			{
				_messagesReady = true;
				
				Debug.LogWarning("Message System time out! Couldn't connect to server.");
				_requestStatus = "Fail";			
				
				if (_onMessagesLoaded != null)
					_onMessagesLoaded(this);
			}
		}
	}
	
	private void RemoveScheduledNotifications ()
	{
		AndroidNotificationSender.DeleteNotifications();
	}
	
	/// <summary>
	/// Removes from storedMessages, in place, each stored message whose Name equals a retrieved
	/// one. Matches are collected first because removing inside the foreach would invalidate the
	/// enumerator.
	/// </summary>
	private void RemoveRepeatedMessages (List<PBMessage> storedMessages, List<PBMessage> retrievedMessages)
	{
		List<PBMessage> repeatedMessages = new List<PBMessage>();
		
		foreach (PBMessage storedMessage in storedMessages)
		{
			string storedID = storedMessage.Name;
			
			foreach (PBMessage retrievedMessage in retrievedMessages)
			{
				string retrievedID = retrievedMessage.Name;
				
				// Message has been already loaded and is active, we don't need to add it twice.
  				// We remove it from stored messages
				if (storedID.Equals(retrievedID))
				{
					repeatedMessages.Add(storedMessage);
					PolarBowlerUtils.PrintMessage("Removed repeated message with id: " + storedID);
				}
			}
		}
		
 		foreach (PBMessage message in repeatedMessages)
		{
			storedMessages.Remove(message);
		}
	}
			
	/// <summary>
	/// Called once for each message that finished loading. Every message given LoadMessageData must
	/// report back, because the listener becomes ready only when the count equals the total.
	/// </summary>
	private void OnMessageDataLoaded (PBMessage message)
	{			
		_loadedMessages++;
		
		_activeMessages.Add (message);
		
		if (message.ShouldBeStoredLocally)
		{
			MessageStorage.StoreMessage (message, message.Name + ".mdt");
		}
		
		if (_loadedMessages == _totalMessages)
		{			
			SetNewestCreatedDate ();
			
			_messagesReady = true;
			
			if (_onMessagesLoaded != null)
			{
				_onMessagesLoaded(this);
				_onMessagesLoaded = null;	
			}
		}
	}
	
	/// <summary>
	/// Keeps the largest creation tick count seen. For example, a saved 100 with envelopes of 90
	/// and 150 stores 150, and the value never goes down. Messages without an envelope are ignored.
	/// </summary>
	private void SetNewestCreatedDate ()
	{
		long tempTicks = GetNewestCreatedDate();
		
		foreach (PBMessage message in _activeMessages)
		{
			if (message.Envelope != null && message.Envelope.CreatedDateTicks > tempTicks)
			{
				tempTicks = message.Envelope.CreatedDateTicks;
			}
		}
		
		PlayerPrefs.SetString("NewestCreatedDate", tempTicks.ToString());
	}
	
	/// <summary>
	/// Uses two passes because removing inside the foreach would break the enumeration. Storage and
	/// resources are released first, then RemoveAll drops the same messages.
	/// </summary>
	private void DeleteExpiredMessages ()
	{		
		foreach (PBMessage message in _activeMessages)
		{
			if (message.ShouldBeDeleted)
			{
				MessageStorage.DeleteMessage (message);	
				message.Cleanup ();
			}
		}
		
		_activeMessages.RemoveAll (delegate(PBMessage message) {
			return message.ShouldBeDeleted == true;
		});	
	}
	
	private void DisplayPendingMessagesForEvent (PBMessage.PBMessageEvent triggerEvent)
	{
		foreach (PBMessage message in _activeMessages)
		{
			if (message.ShouldBeDisplayed(triggerEvent))
			{				
				// Immediate messages bypass the queue and the DisplayingMessage gate. The rest
				// wait in list order and are shown one per free frame in Update.
				if (message.DisplayImmediately)
					message.Display();
				else 
					_messagesToDisplay.Enqueue(message);
			}
		}
	}
	#endregion
}
