// Stand-in for the Java local-notification class the game's notification sender calls
// (setUpNotification(id, title, message, first wait, repeat wait), deleteAlarm(id)). It keeps what
// is scheduled, one notification per id as alarms are, and every cancelled id, for hosts and tests.
using System.Collections.Generic;
using UnityEngine;

public static class NotificationJava
{
	public const string CLASS_NAME = "com.wildtanget.wtads.NotificationHelper";

	public class Notification
	{
		public int id;
		public string title;
		public string message;
		public long firstWait;
		public long repeatWait;
	}

	private static readonly List<Notification> _scheduled = new List<Notification>();
	private static readonly List<int> _cancelled = new List<int>();

	public static IReadOnlyList<Notification> Scheduled
	{
		get { return _scheduled; }
	}

	public static IReadOnlyList<int> Cancelled
	{
		get { return _cancelled; }
	}

	public static void Register()
	{
		_scheduled.Clear();
		_cancelled.Clear();
		EngineHost.RegisterJavaClass(CLASS_NAME, CallStatic);
	}

	private static object CallStatic(string method, object[] args)
	{
		if (method == "setUpNotification")
		{
			int id = (int)args[0];
			_scheduled.RemoveAll(n => n.id == id);
			_scheduled.Add(new Notification { id = id, title = (string)args[1], message = (string)args[2], firstWait = (long)args[3], repeatWait = (long)args[4] });
		}
		else if (method == "deleteAlarm")
		{
			int id = (int)args[0];
			_scheduled.RemoveAll(n => n.id == id);
			_cancelled.Add(id);
		}
		return null;
	}
}
