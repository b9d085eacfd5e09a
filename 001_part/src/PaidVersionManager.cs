/*
 * A build counts as paid when built as ProductionPaid or when the stored REMOVE_ADS preference
 * equals "true".
 */
using UnityEngine;

public class PaidVersionManager  {
	
	public static bool IsPaidVersion {
		get {
			return BuildDefinitions.CurrentBuildType == BuildDefinitions.BuildType.ProductionPaid 
				|| PlayerPrefs.GetString(Definitions.REMOVE_ADS, "false") == "true";		
		}	
	}
	
}
