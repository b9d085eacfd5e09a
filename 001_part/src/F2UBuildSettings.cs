/// <summary>
/// Build settings (version, target platform id, build type id) read from the Resources XML
/// Xmls/F2UBuildSettings, or from F2UBuildSettings.xml under Application.persistentDataPath when
/// that file exists.
/// </summary>
public class F2UBuildSettings : F2UXMLSettings
{
	private const string SETTINGS_FILE_PATH = "Xmls/F2UBuildSettings";
	private const string STORAGE_KEY = "F2UBuildSettings";

	private const string VERSION_SETTING = "Version";
	private const string TARGET_PLATFORM_SETTING = "TargetPlatform";
	private const string BUILD_TYPE_SETTING = "BuildType";

	private static F2UBuildSettings _instance;

	private F2UBuildSettings() : base(SETTINGS_FILE_PATH, STORAGE_KEY, false)
	{
	}

	public static F2UBuildSettings Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new F2UBuildSettings();
			}
			return _instance;
		}
	}

	public string Version
	{
		get { return GetStringSetting(DEFAULT_SETTINGS_GROUP, VERSION_SETTING); }
	}

	public string TargetPlatform
	{
		get { return GetStringSetting(DEFAULT_SETTINGS_GROUP, TARGET_PLATFORM_SETTING); }
	}

	public string BuildType
	{
		get { return GetStringSetting(DEFAULT_SETTINGS_GROUP, BUILD_TYPE_SETTING); }
	}
}
