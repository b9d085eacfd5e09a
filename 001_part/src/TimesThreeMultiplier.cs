using UnityEngine;

/// <summary>
/// This class represents the Multiply the points of a roll times 3
/// It generates the texture representing the multiplier and add the score to a player when the object
/// is collected.
/// </summary>
public class TimesThreeMultiplier : Multiplier {

	//==========================================================================
	// METHODS
	//==========================================================================
	
	//==========================================================================
	// Use this for initialization
	void Start () 
	{
		_multiplierValue = 3;
		_probabilityOfAppearance = 0.4f;
	}	
}
