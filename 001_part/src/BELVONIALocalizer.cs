/*
 * Translates text keys, sound paths and texture material names into the current language. The
 * translations come from Resources/Localization/Localization.xml, one element per language
 * holding <Text key="...">, <Sound key="..."> and <Texture key="..."> entries. A name the current
 * language does not hold (or a language the file does not hold) falls back to English, and a name
 * English does not hold either comes back unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public static class BELVONIALocalizer
{
	private const string LOCALIZATION_FILE = "Localization/Localization";
	private const string ROOT_TAG = "Localization";
	private const string DEFAULT_LANGUAGE = "English";
	private const string TEXT_KIND = "Text";
	private const string SOUND_KIND = "Sound";
	private const string TEXTURE_KIND = "Texture";
	private const string KEY_ATTRIBUTE = "key";
	private const char KIND_SEPARATOR = ':';

	private static string _language = DEFAULT_LANGUAGE;

	/// <summary>
	/// Per language, each translation under "kind:key". Loaded on first use, so labels that
	/// wake before InitializeLocalization are translated too (into English).
	/// </summary>
	private static Dictionary<string, Dictionary<string, string>> _languages;

	public static void InitializeLocalization(string pLanguage)
	{
		_language = pLanguage;
	}

	public static string LocalizeText(string pKey)
	{
		return Localize(TEXT_KIND, pKey);
	}

	public static string LocalizeSound(string pPath)
	{
		return Localize(SOUND_KIND, pPath);
	}

	public static string LocalizeTexture(string pMaterialName)
	{
		return Localize(TEXTURE_KIND, pMaterialName);
	}

	/// <summary>
	/// When the label's text is a known key, sets its translation and initializes the label as
	/// BELVONIAText.Init does, keeping every other setting; returns false (label untouched) otherwise.
	/// </summary>
	public static bool LocalizeText(BELVONIAText pText)
	{
		string text = Find(TEXT_KIND, pText.Text);
		if (text == null)
		{
			return false;
		}

		Transform textTransform = pText.transform;
		pText.Init(text, pText.Anchor, pText.Kerning, textTransform.localPosition, textTransform.localScale,
			textTransform.localRotation.eulerAngles, pText.Color, pText.UseBottomColorGradient, pText.BottomColor);
		return true;
	}

	private static string Localize(string pKind, string pName)
	{
		string localized = Find(pKind, pName);
		return localized != null ? localized : pName;
	}

	private static string Find(string pKind, string pName)
	{
		if (_languages == null)
		{
			Load();
		}

		string entry = pKind + KIND_SEPARATOR + pName;
		string localized;
		if (_languages.ContainsKey(_language) && _languages[_language].TryGetValue(entry, out localized))
		{
			return localized;
		}
		if (_languages.ContainsKey(DEFAULT_LANGUAGE) && _languages[DEFAULT_LANGUAGE].TryGetValue(entry, out localized))
		{
			return localized;
		}
		return null;
	}

	private static void Load()
	{
		_languages = new Dictionary<string, Dictionary<string, string>>();

		TextAsset localizationAsset = Resources.Load(LOCALIZATION_FILE) as TextAsset;
		if (!localizationAsset)
		{
			Debug.LogError("Error: localization file = " + LOCALIZATION_FILE + " was not found");
			return;
		}

		FPLXML localizationXML = new FPLXML(localizationAsset);
		foreach (BELVONIATag languageTag in localizationXML.Children[ROOT_TAG].Children.Values)
		{
			Dictionary<string, string> translations = new Dictionary<string, string>();
			foreach (KeyValuePair<string, List<BELVONIATag>> kind in languageTag.ChildrenList)
			{
				foreach (BELVONIATag entryTag in kind.Value)
				{
					translations[kind.Key + KIND_SEPARATOR + entryTag.GetStringAttribute(KEY_ATTRIBUTE)] = entryTag.Text;
				}
			}
			_languages[languageTag.Name] = translations;
		}
	}
}
