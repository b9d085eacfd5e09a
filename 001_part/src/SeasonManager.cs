/*
 * Picks a seasonal skin prefab from the current local date and instantiates it, replacing any
 * instance it created before. UpdateSkin destroys the old instance and asks
 * DetermineCurrentSkinPrefab for the prefab. That method walks the inspector-set skins in array
 * order, builds a date interval for each from its id and takes the first match, also swapping the
 * aurora material. Ids without a known season never match, and the default prefab is used when
 * nothing matches.
 */
using System;
using UnityEngine;

public class SeasonManager : MonoBehaviour
{

    private const string HALLOWEEN_ID = "HALLOWEEN";
    private const string INDEPENDENCE_DAY_ID = "4TH_JULY";
    private const string ST_PATRICKS_ID = "ST_PATRICKS";
    private const string THANKSGIVING_ID = "THANKSGIVING";
    private const string VALENTINES_ID = "VALENTINES";
    private const string CHRISTMAS_ID = "CHRISTMAS";


    [Serializable]
    public class SeasonSkin
    {
        public string id;
        public GameObject skinPrefab;
        public Material auroraMaterial;

    }

    [SerializeField] private GameObject _auroraPrefab;
    [SerializeField] private GameObject _defaultSkinPrefab;
    [SerializeField] private SeasonSkin[] _skins;

    /// <summary>
    /// The instance created by UpdateSkin, kept so the next call can destroy it.
    /// </summary>
    private GameObject _currentSkin;

    private void Awake()
    {
        UpdateSkin();
    }

    public void UpdateSkin()
    {
        if( _currentSkin != null)
        {
            Destroy(_currentSkin);
        }

        GameObject newSkinPrefab = DetermineCurrentSkinPrefab();

        // This Instantiate overload returns Object, hence the cast.
        _currentSkin = (GameObject)GameObject.Instantiate(newSkinPrefab);
    }

    private GameObject DetermineCurrentSkinPrefab()
    {
        GameObject currentSkin = _defaultSkinPrefab;
        DateTime currentTime = DateTime.Now;

        // The first skin whose interval contains the current time wins, so array order decides
        // between overlapping seasons.
        foreach( SeasonSkin candidateSkin in _skins)
        {
            if( IntervalForSeasonSkin(candidateSkin).IsDateInInterval(currentTime))
            {
                currentSkin = candidateSkin.skinPrefab;
                // The aurora material only changes when a season matches. With no match it keeps
                // whatever material it had.
                _auroraPrefab.renderer.material = candidateSkin.auroraMaterial;
                break;
            }
        }
            

        return currentSkin;
    }

    private DateInterval IntervalForSeasonSkin(SeasonSkin pSkin)
    {
        DateInterval interval = null;
        // Intervals are rebuilt from the current year on every call. Each starts at midnight on
        // its first day and ends at 23:59:59 on its last, so no date range is stored.
        int currentYear = DateTime.Now.Year;

        switch (pSkin.id)
        {
            case HALLOWEEN_ID:
                interval = new DateInterval( 
                                    new DateTime(currentYear, 10, 15, 0, 0, 0), 
                                    new DateTime(currentYear, 11, 1, 23, 59, 59) 
                                );
                break;
            case ST_PATRICKS_ID:
                interval = new DateInterval( 
                                    new DateTime(currentYear, 3, 4, 0, 0, 0), 
                                    new DateTime(currentYear, 3, 18, 23, 59, 59) 
                                );
                break;

            case INDEPENDENCE_DAY_ID:
                interval = new DateInterval(
                                    new DateTime(currentYear, 7, 1, 0, 0, 0), 
                                    new DateTime(currentYear, 7, 5, 23, 59, 59) 
                                );
                break;
            case THANKSGIVING_ID:
                interval = new DateInterval(
                                    new DateTime(currentYear, 11, 15, 0, 0, 0), 
                                    new DateTime(currentYear, 11, 30, 23, 59, 59) 
                                );
                break;
            case VALENTINES_ID:
                interval = new DateInterval(
                                    new DateTime(currentYear, 2, 1, 0, 0, 0), 
                                    new DateTime(currentYear, 2, 15, 23, 59, 59) 
                                );
                break;

            case CHRISTMAS_ID:
                interval = new DateInterval(
                                    new DateTime(currentYear, 12, 14, 0, 0, 0), 
                                    new DateTime(currentYear, 12, 26, 23, 59, 59) 
                                );
                break;

            default:
                // An unknown id gets a one-day interval in the previous year, which lies wholly
                // before the current time.
                interval = new DateInterval(
                                        new DateTime(currentYear-1, 1, 1, 0, 0, 0), 
                                        new DateTime(currentYear-1, 1, 2, 0, 0, 0) 
                                );
                break;
        }

        return interval;
    }


}
