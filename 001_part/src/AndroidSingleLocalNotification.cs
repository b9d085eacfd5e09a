/*
 * Turns a notification description held in a hashtable into a repeating Android local
 * notification. The trigger time is moved to its next future occurrence and the seconds from now
 * until then are worked out. Schedule hands this wait and the repeat interval, in seconds, to
 * AndroidNotificationSender.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections;

public class AndroidSingleLocalNotification : GameLocalNotification
{
	/// <summary>
	/// Comes from the hash code of the "id" string in the source table.
	/// </summary>
	private int _notificationId;
	
	private string _title;
	private string _message;
	private DateTime _triggerTime;
	private DateHelper.DateInterval _interval;
	private long _timeInSeconds;
	
	public AndroidSingleLocalNotification(int pId, string pTitle, string pMessage, DateTime pTrigger, DateHelper.DateInterval pInterval, long pSeconds)
	{
		_notificationId = pId;
		Title = pTitle;
		Message = pMessage;
		Interval = pInterval;
		TriggerTime = pTrigger;
		TimeInSeconds = pSeconds;
	}
	
	public int NotificationId {
		get { return _notificationId; }
	}
	
	public string Title {
		get { return _title; }
		set { _title = value; }
	}
	
	private string Message {
		get { return _message; }
		set { _message = value; }
	}
	
	private DateHelper.DateInterval Interval {
		get { return _interval; }
		set { _interval = value; }
	}
	
	public DateTime TriggerTime {
		get { return _triggerTime; }
		set { _triggerTime = value; }
	}
	
	public long TimeInSeconds {
		get { return _timeInSeconds; }
		set { _timeInSeconds = value; }
	}
	
	/// <summary>
	/// Same as CreateNotificationFromHashTable, under a shorter name.
	/// </summary>
	public static AndroidSingleLocalNotification CreateFromHashTable(Hashtable notification)
	{
		return CreateNotificationFromHashTable(notification);	
	}

	/// <summary>
	/// Returns null when the table cannot be read. A missing key, a nested "notification" entry
	/// that is not a table, or a trigger that does not match the format all throw, and the
	/// exception is logged here.
	/// </summary>
	public static AndroidSingleLocalNotification CreateNotificationFromHashTable(Hashtable notification)
	{
		AndroidSingleLocalNotification androidNotification = null;
		try {
			string id = notification["id"] as string;
			string triggerString = notification["trigger"] as string;
			// The parse uses the invariant culture, so the day and month names must be English,
			// e.g. "Mon, 05 Mar 2012 18:30:00".
			string format = "ddd, dd MMM yyyy HH:mm:ss";
			DateTime trigger = DateTime.ParseExact(triggerString, format, CultureInfo.InvariantCulture);
					
			Hashtable alert = notification["notification"] as Hashtable;
			string message = alert["alertBody"] as string;
			
			string freqString = notification["freq"] as string;
			DateHelper.DateInterval interval = DateHelper.GetDateIntervalFromString(freqString);
				
			// A trigger date that has already passed is moved forward by the frequency interval,
			// so the first wait is measured to a future time.
			trigger = DateHelper.GetNearestFutureDate(DateTime.Now, trigger, interval);
			long seconds = DateHelper.GetSecondsBetweenDates(trigger, DateTime.Now);
			
			androidNotification = new AndroidSingleLocalNotification(id.GetHashCode(), "Polar Bowler", message, trigger, interval, seconds);
		}
		catch(Exception e)
		{
			PolarBowlerUtils.PrintError("Unexpected format in hash table: " + e.ToString());
		}
		return androidNotification;
	}
	
	public void Schedule()
	{
		// TimeInSeconds is the delay before the first alert. The second argument is the length of
		// one interval counted from the trigger time, used as the repeat period.
		AndroidNotificationSender.SendNotification(NotificationId, Title, Message, TimeInSeconds, DateHelper.SecondsInInterval(TriggerTime, Interval));
	}
}
