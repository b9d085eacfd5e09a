/*
 * Stores grouped settings as an XML tree of F2UTag nodes, laid out as Settings, then group, then
 * setting, with each value held in a "value" attribute. The constructor loads the tree, either
 * from a PlayerPrefs string or from a file under the persistent data path, and falls back to a
 * TextAsset in Resources when no saved copy exists. The typed getters find the setting tag and
 * return the caller's default when it is absent. Each typed setter updates or creates the tag and
 * saves the whole tree, so every write serializes everything; nothing is saved unless a storage
 * key was given.
 */
using System;
using System.IO;
using UnityEngine;

public class F2UXMLSettings
{
	public const string DEFAULT_SETTINGS_GROUP = "General";
	
	private const string MAIN_XML_TAG = "Settings";
	private const string VALUE_TAG_ATTRIBUTE = "value";
	
	private string					_settingsFilePath;
	private F2UTag 					_settingTag = null;
	private string 					_storageKey;
	private bool 					_saveToPlayerPrefs;
	
	/// <summary>
	/// Protected, so only subclasses can build one. storageKey is either the PlayerPrefs key or the
	/// file name stem, depending on saveToPlayerPrefs.
	/// </summary>
	protected F2UXMLSettings(string settingsFilePath, string storageKey = null, bool saveToPlayerPrefs = true)
	{
		_settingsFilePath = settingsFilePath;
		_storageKey = storageKey;
		_saveToPlayerPrefs = saveToPlayerPrefs;
		
		LoadXML();
	}
	
	/// <summary>
	/// Null in PlayerPrefs mode. For example, the key "options" gives
	/// persistentDataPath/options.xml.
	/// </summary>
	public string FilePath
	{
		get
		{
			if (_saveToPlayerPrefs)
				return null;
				
			return Path.Combine(Application.persistentDataPath, _storageKey + ".xml");
		}
	}
	
	public F2UTag SettingTag
	{
		get
		{
			return _settingTag;
		}
	}
	
	/// <summary>
	/// Looks for a saved copy in the chosen storage mode first and uses the Resources asset only
	/// when there is none. Clearing the tag first means a failed load leaves it null, so HasSetting
	/// returns false and every getter returns its default.
	/// </summary>
	private void LoadXML()
	{
		_settingTag = null;
		
		// Load the XML from the file and use it as settings in memory
		F2UXML settingXml = null;
		
		// Check PlayerPrefs first key exists
		if (_saveToPlayerPrefs && PlayerPrefs.HasKey(_storageKey))
		{
			settingXml = new F2UXML(PlayerPrefs.GetString(_storageKey));
				
			F2ULogManager.F2ULog("Setting file loaded PlayerPrefs key = " + _storageKey, F2ULogManager.Type.Notice);
		}
		else if (!_saveToPlayerPrefs && File.Exists(FilePath))
		{
			settingXml = new F2UXML();
			settingXml.LoadFromFile(FilePath);
			
			F2ULogManager.F2ULog("Setting file loaded = " + FilePath, F2ULogManager.Type.Notice);
		}
		else
		{
			// Load the XML from the Resources Directory.  First time load.
            TextAsset resourcesFile = (TextAsset) Resources.Load(_settingsFilePath, typeof(TextAsset));
            if (resourcesFile)
            {
                settingXml = new F2UXML(resourcesFile);
            }
            else
            {
                F2ULogManager.F2ULog("Unable to load setting xml = " + _settingsFilePath, F2ULogManager.Type.Notice);
            }

		}
		
		// Store the tag loaded from the setting.
		if (settingXml != null)
		{
			// Only the Settings child is kept; any other top-level tags in the document are
			// dropped.
			_settingTag = settingXml.Children[MAIN_XML_TAG];
		}
	}
	
	/// <summary>
	/// The null check lets lookups run safely before anything has been loaded or set.
	/// </summary>
	private bool HasSettingGroup(string settingGroup)
	{
		return _settingTag != null && _settingTag.Children.ContainsKey(settingGroup);
	}
	
	public bool HasSetting(string settingGroup, string settingName)
	{
		return HasSettingGroup(settingGroup) && _settingTag.Children[settingGroup].Children.ContainsKey(settingName);
	}
	
	/// <summary>
	/// Does no checks of its own, so callers must confirm HasSettingGroup first.
	/// </summary>
	private F2UTag GetSettingGroup(string settingGroup)
	{
		return _settingTag.Children[settingGroup];
	}
	
	public F2UTag GetSetting(string settingGroup, string settingName)
	{
		if (HasSetting(settingGroup, settingName))
		{
			F2UTag groupSettingTag = GetSettingGroup(settingGroup);
			return groupSettingTag.Children[settingName];
		}
		
		return null;
	}
	
	/// <summary>
	/// Creates the Settings root on the first write when nothing was loaded. The value is added
	/// under the existing group, or a new group is made for it, and the tree is saved straight
	/// away.
	/// </summary>
	public void SetSetting(string settingGroup, F2UTag value)
	{
		if (_settingTag == null)
			_settingTag = new F2UTag(MAIN_XML_TAG);

		
		if (HasSettingGroup(settingGroup))
		{
			F2UTag groupSettingTag = GetSettingGroup(settingGroup);
			groupSettingTag.AddChild(value);
		}
		else
		{
			F2UTag groupSettingTag = new F2UTag(settingGroup);
			groupSettingTag.AddChild(value);
			_settingTag.AddChild(groupSettingTag);
		}

		Save();
	}
	
	/// <summary>
	/// Wraps the tree in a new document on each save and creates the target directory if it is
	/// missing.
	/// </summary>
	private void Save()
	{
		if (_storageKey == null)
		{
			F2ULogManager.F2ULog("Unable to save settings. Storage Key has not been specified.", F2ULogManager.Type.Error);
			return;
		}
		
		F2UXML settingXml = new F2UXML();
		settingXml.AddChild(_settingTag);
		if (_saveToPlayerPrefs)
		{
			settingXml.SaveToPlayerPrefs(_storageKey);
		}
		else
		{
			// Save the file to disk
	        FileInfo fileInfo = new FileInfo(FilePath);
			
	        DirectoryInfo directoryInfo = new DirectoryInfo(fileInfo.DirectoryName);
	        if (!directoryInfo.Exists)
	        {
	            directoryInfo.Create();
	        }

	        F2ULogManager.F2ULog("Saving settings file = " + fileInfo.FullName, F2ULogManager.Type.Notice);
			
			settingXml.SaveToFile(fileInfo.FullName);
		}

	}
	
	/// <summary>
	/// Deletes the saved copy and then reloads. Because no saved copy is left, LoadXML falls
	/// through to the Resources default, and any changes held in memory are discarded.
	/// </summary>
	virtual public void ResetDefaults()
	{
		if (_storageKey == null)
		{
			F2ULogManager.F2ULog("Unable to reset defaults. Storage Key has not been specified.", F2ULogManager.Type.Error);
			return;
		}
		
		if (_saveToPlayerPrefs)
		{
			F2ULogManager.F2ULog("Deleting setting Player Prefs Key = " + _storageKey, F2ULogManager.Type.Notice);
			PlayerPrefs.DeleteKey(_storageKey);  			// Remove existing user settings
			PlayerPrefs.Save();	
		}
		else
		{
			FileInfo fileInfo = new FileInfo(FilePath);
			if (fileInfo.Exists)
			{
				fileInfo.Delete();
			}			
		}
		
		LoadXML();										// Reload from XML in Asset Path
	}
	
	//
	// Commonly used functions
	//
	public string GetStringSetting(string settingGroup, string settingName, string defaultValue = null)
	{
		// The default covers two cases: it is returned when the tag is missing, and it is passed
		// to the tag's reader for use when the value attribute is absent. The other typed getters
		// below follow the same pattern.
		F2UTag settingTag = GetSetting(settingGroup, settingName);
		return (settingTag != null) ?  settingTag.GetStringAttribute(VALUE_TAG_ATTRIBUTE, defaultValue) : defaultValue;
	}
	
	public int GetIntSetting(string settingGroup, string settingName, int defaultValue = 0)
	{
		F2UTag settingTag = GetSetting(settingGroup, settingName);
		return (settingTag != null) ? settingTag.GetIntAttribute(VALUE_TAG_ATTRIBUTE, defaultValue) : defaultValue;
	}
	
	public bool GetBoolSetting(string settingGroup, string settingName, bool defaultValue = false)
	{
		F2UTag settingTag = GetSetting(settingGroup, settingName);
		return (settingTag != null) ? settingTag.GetBoolAttribute(VALUE_TAG_ATTRIBUTE, defaultValue) : defaultValue;
	}
	
	public float GetFloatSetting(string settingGroup, string settingName, float defaultValue = 0.0f)
	{
		F2UTag settingTag = GetSetting(settingGroup, settingName);
		return (settingTag != null) ? settingTag.GetFloatAttribute(VALUE_TAG_ATTRIBUTE, defaultValue) : defaultValue;
	}
	
	public Color GetColorSetting(string settingGroup, string settingName, Color defaultValue)
	{
		F2UTag settingTag = GetSetting(settingGroup, settingName);
		return (settingTag != null) ? settingTag.GetColorAttribute(VALUE_TAG_ATTRIBUTE, defaultValue) : defaultValue;
	}
	
	public Vector3 GetVectorSetting(string settingGroup, string settingName, Vector3 defaultValue)
	{
		F2UTag settingTag = GetSetting(settingGroup, settingName);
		return (settingTag != null) ? settingTag.GetVectorAttribute(VALUE_TAG_ATTRIBUTE, defaultValue) : defaultValue;
	}
	
	public System.Object GetEnumSetting(string settingGroup, string settingName, System.Object defaultValue)
	{
		F2UTag settingTag = GetSetting(settingGroup, settingName);
		return (settingTag != null) ? settingTag.GetEnumAttribute(VALUE_TAG_ATTRIBUTE, defaultValue) : defaultValue;
	}
	
	//
	// Common Set Setting functions
	//
	public void SetStringSetting(string settingGroup, string settingName, string value)
	{
		// An existing tag is the same object held in the tree, so setting its attribute changes
		// the tree in place and keeps any other attributes on it. A new tag is created only when
		// the setting does not yet exist.
		F2UTag settingTag = HasSetting(settingGroup, settingName) ? GetSetting(settingGroup, settingName) : new F2UTag(settingName);
		settingTag.SetStringAttribute(VALUE_TAG_ATTRIBUTE, value);
		SetSetting(settingGroup, settingTag);
	}
	
	public void SetIntSetting(string settingGroup, string settingName, int value)
	{
		F2UTag settingTag = HasSetting(settingGroup, settingName) ? GetSetting(settingGroup, settingName) : new F2UTag(settingName);
		settingTag.SetIntAttribute(VALUE_TAG_ATTRIBUTE, value);
		SetSetting(settingGroup, settingTag);
	}
	
	public void SetBoolSetting(string settingGroup, string settingName, bool value)
	{
		F2UTag settingTag = HasSetting(settingGroup, settingName) ? GetSetting(settingGroup, settingName) : new F2UTag(settingName);
		settingTag.SetBoolAttribute(VALUE_TAG_ATTRIBUTE, value);
		SetSetting(settingGroup, settingTag);
	}
	
	public void SetFloatSetting(string settingGroup, string settingName, float value)
	{
		F2UTag settingTag = HasSetting(settingGroup, settingName) ? GetSetting(settingGroup, settingName) : new F2UTag(settingName);
		settingTag.SetFloatAttribute(VALUE_TAG_ATTRIBUTE, value);
		SetSetting(settingGroup, settingTag);
	}
	
	public void SetColorSetting(string settingGroup, string settingName, Color value)
	{
		F2UTag settingTag = HasSetting(settingGroup, settingName) ? GetSetting(settingGroup, settingName) : new F2UTag(settingName);
		settingTag.SetColorAttribute(VALUE_TAG_ATTRIBUTE, value);
		SetSetting(settingGroup, settingTag);
	}
	
	public void SetVectorSetting(string settingGroup, string settingName, Vector3 value)
	{
		F2UTag settingTag = HasSetting(settingGroup, settingName) ? GetSetting(settingGroup, settingName) : new F2UTag(settingName);
		settingTag.SetVectorAttribute(VALUE_TAG_ATTRIBUTE, value);
		SetSetting(settingGroup, settingTag);
	}
	
	/// <summary>
	/// The enum value is passed as a plain object, as in GetEnumSetting, so one method serves every
	/// enum type.
	/// </summary>
	public void SetEnumSetting(string settingGroup, string settingName, System.Object value)
	{
		F2UTag settingTag = HasSetting(settingGroup, settingName) ? GetSetting(settingGroup, settingName) : new F2UTag(settingName);
		settingTag.SetEnumAttribute(VALUE_TAG_ATTRIBUTE, value);
		SetSetting(settingGroup, settingTag);
	}
}
