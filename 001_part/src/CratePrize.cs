using UnityEngine;

/// <summary>
/// A prize a crate can award.
/// </summary>
public interface CratePrize
{
	float ProbabilityOfAppearance { get; }
	void AddToPlayerInventory(Player pPlayer);
	string CratePrizeMessage();
	void SetPrizeTexture(Renderer pRend);
}
