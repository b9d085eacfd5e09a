/*
 * Exposes the MobileAppTracker feature settings for the current platform and build type: an active
 * flag, a package name, a conversion key and an advertiser id. The first getter called triggers
 * ReadConfiguration, which fills all four static fields at once. After that every getter returns
 * the cached field, so the bundled XML is read for this feature only once per session.
 */
using UnityEngine;

/// <summary>
/// Declare, read and manage mobile app tracker constants
/// </summary>
public class MobileAppTrackerDefinitions
{
	private const string MOBILE_APP_TRACKER_ID = "MobileAppTracker";

	private const string ACTIVE_KEY = "Active";
	private const string PACKAGE_NAME_KEY = "PackageName";
	private const string CONVERSION_KEY_KEY = "ConversionKey";
	private const string ADVERTISER_ID_KEY = "AdvertiserId";
	
	/// <summary>
	/// Shared by all four getters and set only after the four reads complete, so if a read throws,
	/// the flag stays false and the next getter retries the whole read.
	/// </summary>
	private static bool _didReadConfiguration = false;
	
	private static bool _active;
	private static string _packageName;
	private static string _conversionKey;
	private static string _advertiserId;

	public static bool Active 
	{
		get
		{ 
			if (!_didReadConfiguration) ReadConfiguration();
			return _active;
		}
	}
	
	public static string PackageName 
	{
		get
		{
			if (!_didReadConfiguration) ReadConfiguration();
			return _packageName;
		}
	}
	
	public static string ConversionKey 
	{
		get
		{
			if (!_didReadConfiguration) ReadConfiguration();
			return _conversionKey;
		}
	}  
	
	public static string AdvertiserId 
	{
		get
		{
			if (!_didReadConfiguration) ReadConfiguration();
			return _advertiserId;
		}
	}
	
	/// <summary>
	/// Read build configuration (active, package name, conversion key, advertiser id)
	/// </summary>
	private static void ReadConfiguration()
	{
		// A key missing from the XML makes Active false and the string fields null, because those
		// are the defaults the reader falls back to on a miss.
		_active = BuildConfigurationReader.Instance.ReadBoolConfiguration(MOBILE_APP_TRACKER_ID,ACTIVE_KEY);
		_packageName = BuildConfigurationReader.Instance.ReadStringConfiguration(MOBILE_APP_TRACKER_ID,PACKAGE_NAME_KEY);
		_conversionKey = BuildConfigurationReader.Instance.ReadStringConfiguration(MOBILE_APP_TRACKER_ID,CONVERSION_KEY_KEY);
		_advertiserId = BuildConfigurationReader.Instance.ReadStringConfiguration(MOBILE_APP_TRACKER_ID,ADVERTISER_ID_KEY);

		Debug.Log("MAT active = " + _active + " Package name = " + _packageName + " Advertiser id = " + _advertiserId);
		_didReadConfiguration = true;
	}
}
