/*
 * Maps the build's target platform and build type between string ids and enums, and lazily reads
 * the current values from the build settings instance. The first read of AppVersion,
 * CurrentTargetPlatform or CurrentBuildType runs Initialize; after that the cached statics are
 * returned. The platform-family helpers and id properties all go through those getters. Unknown
 * strings or enum values throw ArgumentException in both directions.
 */
using System;

public class BuildDefinitions
{
	public const string IOS_TARGET_PLATFORM_ID = "iOS";
	public const string AMAZON_TARGET_PLATFORM_ID = "Amazon";
	public const string GOOGLE_PLAY_TARGET_PLATFORM_ID = "GooglePlay";
	public const string VALDEFEN_TARGET_PLATFORM_ID = "ValdeFen";
	public const string STANDALONE_PC_PLATFORM_ID = "Standalone-PC";
	public const string STANDALONE_MAC_PLATFORM_ID = "Standalone-Mac";
	public const string AMAZON_TV_PLATFORM_ID = "AmazonTV";
	
	public enum TargetPlatform
	{
		/// <summary>
		/// Numbering starts at 1, so the default value 0 is not a named platform and
		/// IdForTargetPlatform throws for it.
		/// </summary>
		iOS = 1,
		Amazon = 2,
		GooglePlay = 3,
		ValdeFen = 4,
		StandalonePC = 5,
		StandaloneMac = 6,
        AmazonTV = 7
	};
	
	public const string PRODUCTION_PAID_BUILD_TYPE_ID = "Production-Paid";
	public const string PRODUCTION_FREE_BUILD_TYPE_ID = "Production-Free";
	public const string DEVELOPMENT_BUILD_TYPE_ID = "Development";
	
	public enum BuildType 
	{
		ProductionPaid,
		ProductionFree,
		Development
	};
	
	private static string _appVersion;
	
	private static TargetPlatform _currentTargetPlatform;
	
	private static BuildType _currentBuildType;
	
	private static bool _initialized = false;
	
	/// <summary>
	/// Each getter checks the flag itself, so whichever property is read first performs the
	/// one-time load.
	/// </summary>
	public static string AppVersion { get { if (!_initialized) { Initialize(); } return _appVersion ; } }
	public static TargetPlatform CurrentTargetPlatform { 
		get { 
			if (!_initialized) { 
				Initialize(); 
			} 
			return _currentTargetPlatform ; } 
	}
	
	public static BuildType CurrentBuildType { 
		get { 
			if (!_initialized) { 
				Initialize(); 
			} 
			return _currentBuildType; 
		}
	}

    /// <summary>
    /// Both production variants count as production; only Development returns false.
    /// </summary>
    public static bool IsProductionBuild() { return (CurrentBuildType != BuildType.Development); }
    
    public static string IdForCurrentTargetPlatform { get { return IdForTargetPlatform(CurrentTargetPlatform); } }
	/// <summary>
	/// Inverse of TargetPlatformForString; an integer cast outside 1 to 7 reaches the default case
	/// and throws.
	/// </summary>
	public static string IdForTargetPlatform(TargetPlatform pTarget) {
		switch (pTarget) {
		case TargetPlatform.iOS:
			return IOS_TARGET_PLATFORM_ID;
		case TargetPlatform.Amazon:
			return AMAZON_TARGET_PLATFORM_ID;
		case TargetPlatform.GooglePlay:
			return GOOGLE_PLAY_TARGET_PLATFORM_ID;
		case TargetPlatform.ValdeFen:
			return VALDEFEN_TARGET_PLATFORM_ID;
		case TargetPlatform.StandalonePC:
			return STANDALONE_PC_PLATFORM_ID;
		case TargetPlatform.StandaloneMac:
			return STANDALONE_MAC_PLATFORM_ID;
         case TargetPlatform.AmazonTV:
            return AMAZON_TV_PLATFORM_ID;
		default:
			throw new ArgumentException("Unrecognized target platform: " + pTarget);
		}
	}
	
	/// <summary>
	/// Comparison is exact and case-sensitive, so "ios" throws, while each listed id round-trips
	/// with IdForTargetPlatform, e.g. "GooglePlay" gives TargetPlatform.GooglePlay and back.
	/// </summary>
	public static TargetPlatform TargetPlatformForString(string str) {
		if (IOS_TARGET_PLATFORM_ID == str) {
			return TargetPlatform.iOS;
		} else if (AMAZON_TARGET_PLATFORM_ID == str) {
			return TargetPlatform.Amazon;
		} else if (VALDEFEN_TARGET_PLATFORM_ID == str) {
					return TargetPlatform.ValdeFen;
				} else if (GOOGLE_PLAY_TARGET_PLATFORM_ID == str) {
					return TargetPlatform.GooglePlay;
				} else if (STANDALONE_PC_PLATFORM_ID == str) {
					return TargetPlatform.StandalonePC;
				} else if (STANDALONE_MAC_PLATFORM_ID == str) {
					return TargetPlatform.StandaloneMac;
				} else if (AMAZON_TV_PLATFORM_ID == str) {
					return TargetPlatform.AmazonTV;
				} else {
					throw new ArgumentException("Received invalid target platform: " + str);
				}
	}

    /// <summary>
    /// Like TargetPlatformForString, expects one of the three exact build-type ids and throws
    /// otherwise.
    /// </summary>
    public static BuildType BuildTypeForString(string str) {
        if (PRODUCTION_FREE_BUILD_TYPE_ID == str) {
            return BuildType.ProductionFree;
        } else if (PRODUCTION_PAID_BUILD_TYPE_ID == str) {
            return BuildType.ProductionPaid;
        } else if (DEVELOPMENT_BUILD_TYPE_ID == str) {
            return BuildType.Development;
        } else {
            throw new ArgumentException("Received invalid build type: " + str);
        }
    }
	
	public static string IdForBuildType(BuildType pBuildType) {
		switch (pBuildType) {
		case BuildType.Development:
			return DEVELOPMENT_BUILD_TYPE_ID;
		case BuildType.ProductionFree:
			return PRODUCTION_FREE_BUILD_TYPE_ID;
		case BuildType.ProductionPaid:
			return PRODUCTION_PAID_BUILD_TYPE_ID;
		default:
			throw new ArgumentException("Unrecognized build type: " + pBuildType);
		}
	}
	
	public static string IdForCurrentBuildType { get { return IdForBuildType(CurrentBuildType); } }
	
	public static bool IsAnyPCBuild() { return CurrentTargetPlatform == TargetPlatform.StandaloneMac || CurrentTargetPlatform == TargetPlatform.StandalonePC; }
	/// <summary>
	/// Amazon and AmazonTV count as Android through IsAnyAmazonBuild, along with GooglePlay and
	/// ValdeFen.
	/// </summary>
	public static bool IsAnyAndroidBuild() { return CurrentTargetPlatform == TargetPlatform.GooglePlay || CurrentTargetPlatform == TargetPlatform.ValdeFen || IsAnyAmazonBuild(); }
    public static bool IsAnyAmazonBuild() { return CurrentTargetPlatform == TargetPlatform.Amazon || CurrentTargetPlatform == TargetPlatform.AmazonTV; }

    /// <summary>
    /// If either parse throws, _initialized stays false, so the next property read retries the
    /// load; the version is assigned before the parses and may already be set.
    /// </summary>
    private static void Initialize() {
        _appVersion = F2UBuildSettings.Instance.Version;
        
        _currentTargetPlatform = TargetPlatformForString(F2UBuildSettings.Instance.TargetPlatform);
        
        _currentBuildType = BuildTypeForString(F2UBuildSettings.Instance.BuildType);
        
        _initialized = true;
    }
}
