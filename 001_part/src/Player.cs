/// <summary>
/// Holds one player's Game and a boost inventory that counts copies per type in a MultiSet. Boosts
/// is created on first read, so the property never returns null even after null is assigned to it.
/// UseBoost removes one copy only if the player has one, and otherwise warns. ResetPlayer swaps in
/// a fresh Game, builds its rounds and crate schedule, clears the finished flag and empties the
/// inventory, but leaves CollectedCrate as it was.
/// </summary>
public class Player
{
	public Player ()
	{
		playerGame = new Game ();
	}

	Game playerGame;

	MultiSet<Boost.POWER_TYPE> _boosts;
	bool isPlayerGameFinished;
	bool _collectedCrate;

	public MultiSet<Boost.POWER_TYPE> Boosts  
	{
		get
		{
			if(_boosts == null)
			{
				_boosts = new MultiSet<Boost.POWER_TYPE>();
			}
			return _boosts;
		}
		set{_boosts = value;}
	}

	public bool IsPlayerGameFinished
	{
		get {return isPlayerGameFinished;}
		set {isPlayerGameFinished = value;}
	}

	public Game PlayerGame
	{
		get 
		{
			return playerGame;
		}
		set {
			playerGame = value;
		}
	}

	public bool CollectedCrate
	{
		get { return _collectedCrate; }
		set { _collectedCrate = value; }
	}

	public void AddBoost(Boost.POWER_TYPE pBoost)
	{
		Boosts.Insert(pBoost);
	}

	public void UseBoost(Boost.POWER_TYPE pBoost)
	{
		if (Boosts.Exists (pBoost))
		{
			Boosts.RemoveOneOf(pBoost);
		} else {
			PolarBowlerUtils.PrintWarning("Player tried to use boost: " + pBoost + " but he doesn't have it !");
		}
	}

	public bool HasEmptyBoostInventory()
	{
		return Boosts.Empty ();
	}

	public bool HasBoost(Boost.POWER_TYPE pBoost)
	{
		return Boosts.Exists (pBoost);
	}

	public int GetAmountOfBoost(Boost.POWER_TYPE pBoost)
	{
		return Boosts.GetAmountOf (pBoost);
	}

	/// <summary>
	/// Sums five listed types; a type missing from this list is not counted.
	/// </summary>
	public int GetTotalAmountOfBoost ()
	{
		int total = 0;
		total += GetAmountOfBoost (Boost.POWER_TYPE.BALLON_POP_TYPE);
		total += GetAmountOfBoost (Boost.POWER_TYPE.INFLATE_TYPE);
		total += GetAmountOfBoost (Boost.POWER_TYPE.JET_PACK_TYPE);
		total += GetAmountOfBoost (Boost.POWER_TYPE.SNOW_BALL_THROW_TYPE);
		total += GetAmountOfBoost (Boost.POWER_TYPE.SNOW_GUN_TYPE);
		return total;
	}

	public void ResetPlayer()
	{
		PlayerGame = new Game ();
		PlayerGame.CreateAllRounds ();
		IsPlayerGameFinished = false;
		Boosts.RemoveAllEntries ();
	}
}
