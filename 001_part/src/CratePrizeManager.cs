/*
 * Builds once and caches a prize array made of the current mode's boosts, skipping those of type
 * NONE, followed by every multiplier.
 */
using UnityEngine;

public class CratePrizeManager
{
	private static CratePrize[] _prize;
	public static CratePrize[] AvailablePrizes
	{
		get{
			// Built on first access only, so the prizes reflect the game mode active at that
			// moment.
			if(_prize == null) 
			{
				// Sized for every boost first, then shrunk once NONE entries are skipped: with 5
				// boosts (one NONE) and 3 multipliers, 8 slots become 7, boosts fill 0 to 3 and
				// multipliers 4 to 6.
				_prize = new CratePrize[BoostManager.Singleton.GetAmountOfBoosts() + MultiplierManager.Singleton.GetAmountOfMultipliers()];
				Boost tempBoost = null;
				int amountOfBoosts = 0;
				for(int i = 0;i < BoostManager.Singleton.GetAmountOfBoosts();i++)
				{
					tempBoost = BoostManager.Singleton.GetBoostByIndex(i);
					if(tempBoost.boostID != Boost.POWER_TYPE.NONE)
					{
						_prize[amountOfBoosts++] = BoostManager.Singleton.GetBoostByIndex(i);
					}
				}
				System.Array.Resize(ref _prize, amountOfBoosts + MultiplierManager.Singleton.GetAmountOfMultipliers());
				for(int i = 0;i < MultiplierManager.Singleton.GetAmountOfMultipliers();i++)
				{
					_prize[i + amountOfBoosts] = MultiplierManager.Singleton.GetMultiplierByIndex(i);
				}
			}
			return _prize;
		}
	}
	
	public static int GetAmountOfPrizes()
	{
		return AvailablePrizes.Length;
	}
	
	public static CratePrize GetPrizeByIndex(int pIndex)
	{
		if(pIndex < 0 || pIndex >= AvailablePrizes.Length)
		{
			Debug.LogError("Out of bounds index received at CratePrizeManager " + pIndex);
		}
		return AvailablePrizes[pIndex];
	}
}
