/// <summary>
/// Keeps a record of scheduled Android notification ids and forwards scheduling and deletion calls
/// to a static Java helper class. SendNotification adds the id to a PlayerPrefs integer list before
/// scheduling it. DeleteNotifications later reads that list back, cancels each id, and clears the
/// list.
/// </summary>
public class AndroidNotificationSender
{
	private static UnityEngine.AndroidJavaClass _classHandler;
	
	private static string CLASS_NAME = "com.wildtanget.wtads.NotificationHelper";
	private static string ANDROID_NOTIFICATIONS_ID_KEY = "androidNotificaionsIdsKey";	
	
	private static string SET_UP_NOTIFICATION = "setUpNotification";
	private static string DELETE_NOTIFICATION = "deleteAlarm";
	
	private static UnityEngine.AndroidJavaClass ClassHandler
	{
		get 
		{ 
			if( _classHandler == null )
			{
				_classHandler = new UnityEngine.AndroidJavaClass(CLASS_NAME);	
			}
			
			return _classHandler; 
		}
		
	}
	
	public static void SendNotification(int pId, string pTitle, string pMessage, long pFirstWaitTime, long pOtherWaitTime)
	{
		IntegerArraySaver.AddIntToPlayerPrefsKey(ANDROID_NOTIFICATIONS_ID_KEY, pId);
		ClassHandler.CallStatic(SET_UP_NOTIFICATION, pId, pTitle, pMessage, pFirstWaitTime, pOtherWaitTime);
	}
	
	public static void DeleteNotifications()
	{
		int[] notificationIds = IntegerArraySaver.RetrieveArrayFromPlayerPrefsKey(ANDROID_NOTIFICATIONS_ID_KEY);
		if( notificationIds != null && notificationIds.Length > 0 )
		{
			foreach(int id in notificationIds)
			{
				ClassHandler.CallStatic(DELETE_NOTIFICATION, id);		
			}					
		}
		// The key is removed even when no ids were stored, so the next SendNotification starts a
		// new list.
		UnityEngine.PlayerPrefs.DeleteKey(ANDROID_NOTIFICATIONS_ID_KEY);
	}	
}
