/*
 * Holds one local notification's fields: id, body text, action label, trigger time, badge number,
 * sound name and extra event info. CreateNotificationFromHashTable reads them from a table with a
 * nested notification object and returns null when any part is malformed.
 */
using System;
using System.Collections;
using System.Globalization;

public class PBSingleLocalNotification : GameLocalNotification {
    private string _notificationId;
    private string _notificationBody;
    private string _notificationAction;
    private DateTime _triggerTime;
    private int _badgeNumber;
    private string _soundName;
    private string _eventInfo;

    public PBSingleLocalNotification(string id, string body, string action, DateTime start, int badgeNum, string sound, string userInfo, string repeatFreq) {
        _notificationId = id;
        _notificationBody = body;
        _notificationAction = action;
        _triggerTime = start;
        _badgeNumber = badgeNum;
        _soundName = sound;
        _eventInfo = userInfo;
    }

    public string NotificationId {
        get { return _notificationId; }
    }

    // Notification message
    public string NotificationBody {
        get { return _notificationBody; }
        set { _notificationBody = value; }
    }

    // Displays alert action button with the given text
    public string NotificationAction {
        get { return _notificationAction; }
        set { _notificationAction = value; }
    }

    // System.DateTime object representing the trigger time of this notification
    public DateTime TriggerTime {
        get { return _triggerTime; }
        set { _triggerTime = value; }
    }

    // Badge number to display when notification is sent
    public int BadgeNumber {
        get { return _badgeNumber; }
        set { _badgeNumber = value; }
    }

    // Sound to play when notification is sent
    public string SoundName {
        get { return _soundName; }
        set { _soundName = value; }
    }

    // Extra info to associate with the notification
    public string EventInfo {
        get { return _eventInfo; }
        set { _eventInfo = value; }
    }

    public static PBSingleLocalNotification CreateFromHashTable (Hashtable notification) {
        return null;
    }

    /// <summary>
    /// Expects top-level id, trigger and freq entries, plus a notification table holding alertBody,
    /// alertAction, badgeNumber and eventInfo. Any exception, from a missing table to a malformed
    /// date or badge, is logged, and the method returns null instead of throwing.
    /// </summary>
    public static PBSingleLocalNotification CreateNotificationFromHashTable (Hashtable notification) {
        PBSingleLocalNotification returnNotification = null;
        
        try {
            string id = notification["id"] as string;
			string triggerString = notification["trigger"] as string;
            // The trigger must match this pattern exactly under the invariant culture. That means
            // abbreviated English weekday, two-digit day, abbreviated English month, four-digit
            // year and 24-hour time, with no time zone in the text.
            string format = "ddd, dd MMM yyyy HH:mm:ss";
            // A null or differently shaped trigger string throws here, so no notification is
            // built.
            var date = DateTime.ParseExact (triggerString, format, CultureInfo.InvariantCulture);

            string repeat = notification["freq"] as string;
            Hashtable notificationObject = notification["notification"] as Hashtable;
            string alertBody = notificationObject["alertBody"] as string;
            string alertAction = notificationObject["alertAction"] as string;
            object badgeNumberObject = notificationObject["badgeNumber"];
            // Parsing the value's text accepts the badge whether it arrived as a number or a
            // string, as long as the text is an integer. A missing badge throws on ToString and
            // lands in the catch.
            int badgeNumber = Int32.Parse(badgeNumberObject.ToString());
            // No sound is read from the table, so every notification gets an empty sound name.
            string soundName = string.Empty;
            
            string eventInfo = notificationObject["eventInfo"] as string;

            returnNotification = new PBSingleLocalNotification (id, alertBody, alertAction, date, badgeNumber,
                soundName, eventInfo, repeat);
        }
        catch (Exception e) {
            PolarBowlerUtils.PrintError("Unexpected format in hash table: " + e.ToString());

        }


        return returnNotification;
    }


    public void Schedule () {
    }


}
