/*
 * Exposes the "AdSystem" feature settings for the current platform and build type: an active flag
 * plus the partner, site and game names that AddSystemManager passes to the native ad binding. Any
 * getter triggers a single ReadConfiguration that fills all four static fields, and later calls
 * return the cached values without touching the XML again.
 */
using UnityEngine;

/// <summary>
/// Declare, read and manage AdSystem definitions
/// </summary>
public class AdSystemDefinitions
{
	private const string AD_SYSTEM_ID = "AdSystem";
	
	private const string ACTIVE_KEY = "Active";
	private const string GAME_NAME_KEY = "GameName";
	private const string PARTNER_NAME_KEY = "PartnerName";
	private const string SITE_NAME_KEY = "SiteName";
	
	/// <summary>
	/// Guards the lazy read for every getter and is set last, so a read interrupted by an exception
	/// is retried on the next access.
	/// </summary>
	private static bool _didReadConfiguration = false;
	
	private static bool _active;
	private static string _gameName;
	private static string _siteName;
	private static string _partnerName;
	
	public static bool Active 
	{
		get
		{ 
			if (!_didReadConfiguration) ReadConfiguration();
			return _active;
		}
	}
	
	public static string GameName 
	{
		get
		{
			if (!_didReadConfiguration) ReadConfiguration();
			return _gameName;
		}
	}
	
	public static string SiteName 
	{
		get
		{
			if (!_didReadConfiguration) ReadConfiguration();
			return _siteName;
		}
	}  
	
	public static string PartnerName 
	{
		get
		{
			if (!_didReadConfiguration) ReadConfiguration();
			return _partnerName;
		}
	}
	
	/// <summary>
	/// Read build configuration (active) and ad system parameters
	/// </summary>
	private static void ReadConfiguration()
	{
		// A missing Active entry yields false, which keeps StartAdSystem and CheckForNextAd inert.
		// Missing names come back as null.
		_active = BuildConfigurationReader.Instance.ReadBoolConfiguration(AD_SYSTEM_ID,ACTIVE_KEY);
		_gameName = BuildConfigurationReader.Instance.ReadStringConfiguration(AD_SYSTEM_ID,GAME_NAME_KEY);
		_partnerName = BuildConfigurationReader.Instance.ReadStringConfiguration(AD_SYSTEM_ID,PARTNER_NAME_KEY);
		_siteName = BuildConfigurationReader.Instance.ReadStringConfiguration(AD_SYSTEM_ID,SITE_NAME_KEY);

		_didReadConfiguration = true;
	}
}
