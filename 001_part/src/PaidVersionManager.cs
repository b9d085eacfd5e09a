using UnityEngine;

public class PaidVersionManager  {
	
	public static bool IsPaidVersion {
		get {
			return BuildDefinitions.CurrentBuildType == BuildDefinitions.BuildType.PAID 
				|| PlayerPrefs.GetString(Definitions.REMOVE_ADS, "false") == "true";		
		}	
	}
	
}
