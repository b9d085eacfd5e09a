using UnityEngine;

/// <summary>
/// This is the base class that represents a multiplier to be spawned by a crate.
/// </summary>
public class Multiplier : MonoBehaviour, CratePrize
{
    private const string X2_BOOST_TXT = "X2BoostCompleteText";
    private const string X3_BOOST_TXT = "X3BoostCompleteText";
    private const string X4_BOOST_TXT = "X4BoostCompleteText";

    #region ZENGIN:CDATA
    public float _probabilityOfAppearance;
    public float ProbabilityOfAppearance
    {
        get
        {
            return _probabilityOfAppearance;
        }
        set
        {
            if (value <= 0f || value > 1)
                Debug.LogWarning("Invalid ProbabilityOfAppearance assigned to multiplier: x" + MultiplierValue);

            _probabilityOfAppearance = value;
        }
    }
    #endregion

    #region ZENGIN:SCENE
    public Texture prizeTexture;
    #endregion

    #region ZENGIN:CODE
    public int _multiplierValue;
    public int MultiplierValue
    {
        get
        {
            return _multiplierValue;
        }
        set
        {
            if (value <= 0)
                Debug.LogWarning("Non positive value being assigned to multiplier! " + value);

            _multiplierValue = value;
        }
    }
    #endregion
    
    /// <summary>
    /// Adds the multiplier score to the player inventory.
    /// </summary>
    /// <param name='pPlayer'>
    /// P player.
    /// </param>
    public void AddToPlayerInventory(Player pPlayer)
    {
        pPlayer.PlayerGame.CurrentMultiplier = MultiplierValue;
    }
    
    /// <summary>
    /// Sets the prize texture.
    /// </summary>
    /// <param name='pRend'>
    /// P rend.
    /// </param>
    public void SetPrizeTexture(Renderer pRend)
    {
        if(prizeTexture)
        {
            pRend.material.mainTexture = prizeTexture;
        }
    }

    /// <summary>
    /// Gets a short message telling you what the prize object is. Short enough to fit above a crate's destroy animation.
    /// Use this method when a crate is destroyed to give a readout to the player about what the crate prize is.
    /// </summary>
    /// <returns>
    /// The prize message.
    /// </returns>
    public string CratePrizeMessage()
    {
        string message = string.Empty;
        switch (MultiplierValue)
        {
            case 2:
                message = BELVONIALocalizer.LocalizeText(X2_BOOST_TXT);
                break;
            case 3:
                message = BELVONIALocalizer.LocalizeText(X3_BOOST_TXT);
                break;
            case 4:
                message = BELVONIALocalizer.LocalizeText(X4_BOOST_TXT);
                break;
        }
        return message;
    }
    
}
