using UnityEngine;

/// <summary>
/// This class represents the Multiply the points of a roll times 4
/// It generates the texture representing the multiplier and add the score to a player when the object
/// is collected.
/// </summary>
public class TimesFourMultiplier : Multiplier {

	//=========================================================================
	// METHODS
	//=========================================================================
	
	//=========================================================================
	void Start ()
	{
		MultiplierValue = 4;
		ProbabilityOfAppearance = 0.2f;
	}
}
