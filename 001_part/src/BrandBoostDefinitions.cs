/*
 * Exposes the "BrandBoost" feature settings for the current platform and build type: an active
 * flag and the partner, site and game names that BrandBoostManager passes to the native binding.
 * The first getter call reads all four entries through BuildConfigurationReader and caches them in
 * static fields. Later calls never reread the XML, so values stay fixed for the session.
 */
using UnityEngine;

/// <summary>
/// Declare, read and manage brandboost definitions
/// </summary>
public class BrandBoostDefinitions
{
	private const string BRANDBOOST_ID = "BrandBoost";
	
	private const string ACTIVE_KEY = "Active";
	private const string GAME_NAME_KEY = "GameName";
	private const string PARTNER_NAME_KEY = "PartnerName";
	private const string SITE_NAME_KEY = "SiteName";
	
	/// <summary>
	/// Set only once all four reads succeed, so an exception during the read leaves the cache empty
	/// and the next getter tries again.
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
	/// Read build configuration (active, id) and brandboost (id)
	/// </summary>
	private static void ReadConfiguration()
	{
		// A missing Active entry reads as false and disables every BrandBoostManager action.
		// Missing names come back as null.
		_active = BuildConfigurationReader.Instance.ReadBoolConfiguration(BRANDBOOST_ID,ACTIVE_KEY);
		_gameName = BuildConfigurationReader.Instance.ReadStringConfiguration(BRANDBOOST_ID,GAME_NAME_KEY);
		_partnerName = BuildConfigurationReader.Instance.ReadStringConfiguration(BRANDBOOST_ID,PARTNER_NAME_KEY);
		_siteName = BuildConfigurationReader.Instance.ReadStringConfiguration(BRANDBOOST_ID,SITE_NAME_KEY);

		_didReadConfiguration = true;
	}
}
