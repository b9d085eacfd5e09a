/*
 * Holds a batch of local notifications parsed from a message payload and schedules them when the
 * message system asks it to load its data. The message itself is never shown. Both constructors
 * end in ConstructWithData, which fills the notification list. LoadMessageData later walks that
 * list, calling Schedule on each entry before handing the callback to the base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PBNotificationsMessage : PBMessage {
	private const string NOTIFICATION_ANIMATION_PREFAB = "prefabs/message_system/pb_local_notification";
	
	private string _messageId;
	private List<GameLocalNotification> _localNotifications = new List<GameLocalNotification>();
	
	/// <summary>
	/// Builds from raw text in the layout the factory stores: a name, an envelope table and a
	/// payload that is itself a JSON string. The name and envelope fields are assigned directly
	/// because this path does not pass them to the base constructor.
	/// </summary>
	public PBNotificationsMessage(string json) {
		Hashtable hashtable = BELVONIAMiniJsonExtensions.hashtableFromJson(json);
		string messageName = hashtable["name"] as string;
        PBMessageEnvelope messageEnvelope = PBMessageEnvelope.CreateFromHashTable(hashtable["envelope"] as Hashtable);
		string payloadString = hashtable["payload"] as string;
        Hashtable messagePayLoad = BELVONIAMiniJsonExtensions.hashtableFromJson(payloadString);
		_name = messageName;
		_envelope = messageEnvelope;
        ConstructWithData(messageName, messageEnvelope, messagePayLoad);
	}
	
	public PBNotificationsMessage(string name, PBMessageEnvelope envelope, Hashtable payloadData) 
			: base(name, envelope) {
		ConstructWithData(name, envelope, payloadData);
    }
	
	public string MessageId {
        get { return _messageId; }
        set { _messageId = value; }
    }
	
	private void ConstructWithData(string name, PBMessageEnvelope envelope, Hashtable payloadData) {
		_shouldBeStoredLocally = true;

        try {
            // A missing or non-list entry gives null here, and the foreach then throws. The catch
            // logs it, and the message keeps whatever notifications were added before the failure,
            // possibly none.
            ArrayList notificationList = payloadData["local_notifications"] as ArrayList;

            foreach (object notificationObject in notificationList) {
                Hashtable notification = notificationObject as Hashtable;

                // An element that is not a table reaches the factory call as null. Entries that
                // come back null are skipped with a warning rather than stored.
                GameLocalNotification localNotification = AndroidSingleLocalNotification.CreateFromHashTable(notification);
                if (localNotification != null) {
                    _localNotifications.Add(localNotification);
                }
                else {
                    Debug.LogWarning("Notification object is null! Notification won't be scheduled");
                }
            }
        }
        catch (Exception e) {
			Debug.LogWarning("Data error in notifications message: " + name + " " + e.ToString());
		}
    }

    /// <summary>
    /// The base check still runs, but the answer is always false, so this message is never
    /// displayed.
    /// </summary>
    public override bool ShouldBeDisplayed(PBMessage.PBMessageEvent currentEvent) {
        base.ShouldBeDisplayed(currentEvent);

        return false;
    }


    public override void LoadMessageData(OnMessageDataLoaded callback) {
		// Notifications are scheduled first, and only then is the callback handed to the base
		// class.
		ScheduleAllNotifications();
        base.LoadMessageData(callback);
    }

    private void ScheduleAllNotifications() {
        foreach (GameLocalNotification notification in _localNotifications) {
            notification.Schedule();
        }
    }

    public override string ToString() {
        return string.Format("[PBNotificationsMessage: MessageId={0}]", MessageId);
    }

}
