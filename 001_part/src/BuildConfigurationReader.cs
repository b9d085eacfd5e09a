/*
 * Reads typed feature settings from the XML text asset at Resources/Xmls/Build_configuration. A
 * lookup descends BuildConfig, then the TargetPlatform whose id matches the current platform, then
 * the Build whose type matches the current build type, then the BuildFeature with the given id,
 * and finally the BuildFeatureInfo with the given key, whose value attribute is returned. The
 * parsed root is cached in the lazily created singleton, but every Read call walks the tree again.
 * A miss at any level is replaced by an empty placeholder tag, so callers get the default value
 * plus logged warnings instead of an exception.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuildConfigurationReader
{
	/// <summary>
	/// A Resources path with no file extension, as Resources.Load expects.
	/// </summary>
	private const string BUILD_CONFIGURATION_XML_PATH = @"Xmls/Build_configuration";
	
	private const string ROOT_NODE = "BuildConfig";

	private const string TARGET_PLATFORM_NODE = "TargetPlatform";
	private const string TARGET_PLATFORM_ID_ATTRIBUTE = "id";
	
	private const string BUILD_TYPE_NODE = "Build";
	private const string BUILD_TYPE_ID_ATTRIBUTE = "type";
	
	private const string BUILD_FEATURE_NODE = "BuildFeature";
	private const string BUILD_FEATURE_ID_ATTRIBUTE = "id";

	private const string BUILD_FEATURE_CONFIG_NODE = "BuildFeatureInfo";
	private const string BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE = "key";
	private const string BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE = "value";

	/// <summary>
	/// Parsed once, on the first RootTag access, and kept for the life of the instance.
	/// </summary>
	private BELVONIATag _rootTag;

	private static BuildConfigurationReader _instance;
		
	/// <summary>
	/// The constructor is private, so Instance is the only way to get a reader.
	/// </summary>
	private BuildConfigurationReader()
	{}
	
	public static BuildConfigurationReader Instance
	{
		get 
		{
			if (_instance == null)
			{
				_instance = new BuildConfigurationReader();
			}
			return _instance;
		}
	}    

	/// <summary>
	/// Get the root tag from build configuration xml
	/// </summary>
	private BELVONIATag RootTag
	{
		get
		{
			if (_rootTag == null)
			{
				TextAsset xml = Resources.Load(BUILD_CONFIGURATION_XML_PATH) as TextAsset;
				FPLXML xmlToLoad = new FPLXML(xml);
				_rootTag = xmlToLoad.Children[ROOT_NODE];
			}
			
			return _rootTag;
		}
	}

	/// <summary>
	/// Read string configuration
	/// </summary>
	public string ReadStringConfiguration(string pFeatureId, string pConfigKey) 
	{
		BELVONIATag tagForConfiguration = FindTagForConfiguration(pFeatureId, pConfigKey);
		// FindTagForConfiguration matched on this same key, so a mismatch here means the
		// placeholder was returned and the key is missing.
		if(tagForConfiguration.GetStringAttribute(BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, string.Empty) != pConfigKey) 
		{
			Debug.LogError("Couldn't find " + pConfigKey + " configuration for the feature: " + pFeatureId);
		}
		return tagForConfiguration.GetStringAttribute(BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE, null);
	}
	
	/// <summary>
	/// Read int configuration
	/// </summary>
	public int ReadIntConfiguration(string pFeatureId, string pConfigKey) 
	{
		BELVONIATag tagForConfiguration = FindTagForConfiguration(pFeatureId, pConfigKey);
		if(tagForConfiguration.GetStringAttribute(BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, string.Empty) != pConfigKey) 
		{
			Debug.LogError("Couldn't find " + pConfigKey + " configuration for the feature: " + pFeatureId);
		}
		// A missing int entry returns 0 and a missing float entry returns 0f. Either may be
		// indistinguishable from a real zero in the XML.
		return tagForConfiguration.GetIntAttribute(BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE, 0);
	}
	
	/// <summary>
	/// Read float configuration
	/// </summary>
	public float ReadFloatConfiguration(string pFeatureId, string pConfigKey) 
	{
		BELVONIATag tagForConfiguration = FindTagForConfiguration(pFeatureId, pConfigKey);
		if(tagForConfiguration.GetStringAttribute(BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, string.Empty) != pConfigKey) 
		{
			Debug.LogError("Couldn't find " + pConfigKey + " configuration for the feature: " + pFeatureId);
		}
		return tagForConfiguration.GetFloatAttribute(BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE, 0f);
	}
	
	/// <summary>
	/// Read bool configuration
	/// </summary>
	public bool ReadBoolConfiguration(string pFeatureId, string pConfigKey) 
	{
		BELVONIATag tagForConfiguration = FindTagForConfiguration(pFeatureId, pConfigKey);
		if(tagForConfiguration.GetStringAttribute(BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, string.Empty) != pConfigKey) 
		{
			Debug.LogError("Couldn't find " + pConfigKey + " configuration for the feature: " + pFeatureId);
		}
		// Only the exact lowercase string "true" gives true. For example, "True" or "1" read as
		// false, and a missing entry falls back to "false".
		return tagForConfiguration.GetStringAttribute(BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE, "false") == "true";
	}
	
	/// <summary>
	/// Find BELVONIATag for a given configuration
	/// </summary>
	/// <param name="pFeatureId">Feature identifier</param>
	/// <param name="pConfigKey">Configuration key</param>
	/// <returns>BELVONIATag for configuration</returns>
	private BELVONIATag FindTagForConfiguration(string pFeatureId, string pConfigKey) 
	{
		// For example, ReadBoolConfiguration("AdSystem", "Active") looks up TargetPlatform
		// id=current platform, then Build type=current build type, then BuildFeature
		// id="AdSystem", then BuildFeatureInfo key="Active".
		BELVONIATag targetPlatformTag = FindTargetPlatformTag(BuildDefinitions.IdForCurrentTargetPlatform);
		BELVONIATag buildTypeTag = FindBuildTypeTag(targetPlatformTag, BuildDefinitions.IdForCurrentBuildType);
		BELVONIATag buildFeatureTag = FindBuildFeatureTag(buildTypeTag, pFeatureId);
		return FindBuildFeatureConfigTag(buildFeatureTag, pConfigKey);
	}
	
	/// <summary>
	/// Tries to find the target platform tag using a target kind
	/// </summary>
	/// <returns>The target platform tag.</returns>
	/// <param name="pTargetPlatformId">Target platform kind pTargetPlatformId.</param>
	private BELVONIATag FindTargetPlatformTag(string pTargetPlatformId)
	{
		return FindChildWithKeyValuePair(RootTag,TARGET_PLATFORM_NODE,TARGET_PLATFORM_ID_ATTRIBUTE,pTargetPlatformId);
	}
	
	/// <summary>
	/// Tries to find the build type tag using a build type
	/// </summary>
	/// <returns>The build type tag.</returns>
	/// <param name="pParentTag">Parent tag.</param>
	/// <param name="pBuildTypeId">build type id.</param>
	private BELVONIATag FindBuildTypeTag(BELVONIATag pParentTag, string pBuildTypeId) 
	{
		return FindChildWithKeyValuePair(pParentTag,BUILD_TYPE_NODE,BUILD_TYPE_ID_ATTRIBUTE,pBuildTypeId);
	}
	
	/// <summary>
	/// Tries to find the feature tag
	/// </summary>
	/// <returns>The feature tag, null if not found.</returns>
	/// <param name="pParentTag">Parent tag.</param>
	/// <param name="pBuildFeatureId">Build feature id.</param>
	private BELVONIATag FindBuildFeatureTag(BELVONIATag pParentTag, string pBuildFeatureId)
	{
		return FindChildWithKeyValuePair(pParentTag,BUILD_FEATURE_NODE,BUILD_FEATURE_ID_ATTRIBUTE,pBuildFeatureId);
	}
	
	/// <summary>
	/// Tries to find the feature config tag
	/// </summary>
	/// <returns>The feature config tag, null if not found.</returns>
	/// <param name="pParentTag">Parent tag.</param>
	/// <param name="pKey">The key.</param>
	private BELVONIATag FindBuildFeatureConfigTag(BELVONIATag pParentTag, string pKey)
	{ 
		return FindChildWithKeyValuePair(pParentTag,BUILD_FEATURE_CONFIG_NODE,BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE,pKey);
	}
	
	/// <summary>
	/// Tries to find a child tag of a parent tag with the given key-value pair
	/// </summary>
	/// <returns>The child tag with key value pair, null if not found.</returns>
	/// <param name="pParent">Parent tag.</param>
	/// <param name="pChildId">Child identifier.</param>
	/// <param name="pKey">Key for the attribute.</param>
	/// <param name="pValue">Value for the attribute.</param>
	private BELVONIATag FindChildWithKeyValuePair(BELVONIATag pParent, string pChildId, string pKey, string pValue, bool pReturnNullOnMiss = false)
	{
		// ContainsKey guards against child names that are absent, which would otherwise make the
		// indexer throw.
		List<BELVONIATag> tagList = pParent.ChildrenList.ContainsKey(pChildId) ? pParent.ChildrenList[pChildId] : null;
		
		BELVONIATag result = null;
		
		if(tagList != null) 
		{
			// List.Find returns the first match, so if the XML repeats a key, the earlier entry
			// wins.
			result = tagList.Find(x => 
			                      x.GetStringAttribute(pKey, string.Empty) == pValue);
		}
		
		if(result == null) 
		{
			Debug.LogWarning("Couldn't find child tag: " + pChildId + " with pair: ( " + pKey + ", " + pValue + " ) ");
		}
		
		// pReturnNullOnMiss defaults to false, so a miss returns a new placeholder tag. The next
		// level of the walk then searches that placeholder instead of dereferencing null.
		return (result == null && !pReturnNullOnMiss) ? new BELVONIATag() : result;
	}
}
