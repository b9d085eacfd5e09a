/*
 * Holds two inspector-assigned boost arrays, arcade and regular, and answers each lookup from the
 * one matching MenuManager.currentIngame, so results change with the current mode. It also stores
 * which boost is selected. Singleton finds the component by tag on first access and caches it.
 */
using UnityEngine;

public class BoostManager: MonoBehaviour {
	private static BoostManager _boostManager = null;
	/// <summary>
	/// Requires a GameObject carrying BOOST_MANAGER_TAG with this component when first read.
	/// </summary>
	public static BoostManager Singleton
	{
		get{
			if(_boostManager == null) 
				_boostManager = GameObject.FindGameObjectWithTag(Definitions.BOOST_MANAGER_TAG).GetComponent<BoostManager>();
			return _boostManager;
		}
	}
	
	/// <summary>
	/// Starts true even though SelectedBoost starts null.
	/// </summary>
	private bool _isBoostSelected = true;
	public Boost[] ArcadeGameBoosts;
	public Boost[] RegularGameBoosts;
	
	// The current boost.
	private Boost _selectedBoost = null;
	
	// Gets or sets whether a boost is selected
	public bool IsBoostSelected
	{	
		get { return _isBoostSelected; }
		set { _isBoostSelected = value; }
	}
	
	// Gets the current selected boost	
	public Boost SelectedBoost
	{	
		get { return _selectedBoost; }
		set { _selectedBoost = value; }
	}
	
	/// Returns a boost by its unique ID
	public Boost GetBoost(Boost.POWER_TYPE pBoostType)
	{
		Boost selectedBoost = null;
		
		if(pBoostType != Boost.POWER_TYPE.NONE)
		{
			Boost[] typeBoosts = RegularGameBoosts;
			if(MenuManager.currentIngame == MenuManager.Ingames.ARCADE) 
				typeBoosts = ArcadeGameBoosts;
			int boostsLength = typeBoosts.Length;
			for (int i = 0; i < boostsLength; i++) {
				if (typeBoosts[i].boostID == pBoostType) {
					selectedBoost = typeBoosts[i];
					break;
				}
			}
		
			if(selectedBoost == null) {
				Debug.LogError("Get Boost in Boost Manager received invalid boost id: " + pBoostType + " for game type: " + MenuManager.currentIngame);
			}
		}
		
		return selectedBoost;
	}
	
	public Boost GetBoostByIndex(int pIndex)
	{
		Boost[] typeBoosts = RegularGameBoosts;
		if(MenuManager.currentIngame == MenuManager.Ingames.ARCADE) 
			typeBoosts = ArcadeGameBoosts;
		// Logs an error for an index at or past the end, then indexes the array regardless.
		if(pIndex >= typeBoosts.Length)
			Debug.LogError("Received out of bounds index parameter in GetBoostByIndex in BoostManager");
		
		return typeBoosts[pIndex];
	}
	
	
	/// <summary>
	/// CratePrizeManager sizes its prize array from this count.
	/// </summary>
	public int GetAmountOfBoosts()
	{
		int size = RegularGameBoosts.Length;
		if(MenuManager.currentIngame == MenuManager.Ingames.ARCADE) 
			size = ArcadeGameBoosts.Length;
	
		return size;
	}
}
