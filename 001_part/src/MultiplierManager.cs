/*
 * Serves multiplier settings from two inspector arrays. The arcade array is used when MenuManager
 * reports arcade mode, and the regular array otherwise.
 */
using UnityEngine;

public class MultiplierManager : MonoBehaviour {
	public Multiplier[] ArcadeGameMultipliers;
	public Multiplier[] RegularGameMultipliers;
	
	private static MultiplierManager _multiplierManager;
	
	public static MultiplierManager Singleton {
		get {
			if(_multiplierManager == null) {
				// Looked up by GameObject name on first access and then cached. Find returns null
				// if no object has that name.
				_multiplierManager = GameObject.Find("pb_multiplier_manager_pf").GetComponent<MultiplierManager>();
			}
			return _multiplierManager;
		}
	}
	
	public Multiplier GetMultiplierByIndex(int index) {
		Multiplier[] multipliers = RegularGameMultipliers;
		if(MenuManager.currentIngame == MenuManager.Ingames.ARCADE) {
			multipliers = ArcadeGameMultipliers;
		}
		// GetAmountOfMultipliers picks its array the same way, so indexes below its result are in
		// range.
		if(index >= multipliers.Length) {
			Debug.LogError("Received out of bounds index parameter in GetMultiplierByIndex in MultiplierManager");
		}
		return multipliers[index];
	}
	
	public int GetAmountOfMultipliers() {
		int result = RegularGameMultipliers.Length;
		if(MenuManager.currentIngame == MenuManager.Ingames.ARCADE) {
			result = ArcadeGameMultipliers.Length;
		}
		return result;
	}
}
