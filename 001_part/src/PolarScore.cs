/*
 * Holds four integer bonus tallies (strike, velocity, spare and boost) behind plain get/set
 * properties. It computes nothing itself, so the code that writes them gives them their meaning.
 */
using UnityEngine;

public class PolarScore : MonoBehaviour 
{
	public PolarScore () 
	{
		
	}

	private int strikeBonusPoints;
	private int velocityBonusPoints;
	private int spareBonusPoints;
	private int boostBonusPoints;

	public int StrikeBonusPoints
	{
		get { return strikeBonusPoints; }
		set { strikeBonusPoints = value; }
	}

	public int VelocityBonusPoints
	{
		get { return velocityBonusPoints; }
		set { velocityBonusPoints = value; }
	}

	public int SpareBonusPoints
	{
		get { return spareBonusPoints; }
		set { spareBonusPoints = value; }
	}

	public int BoostBonusPoints
	{
		get { return boostBonusPoints; }
		set { boostBonusPoints = value; }
	}
}
