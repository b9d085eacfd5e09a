/*
 * Displays one bowling frame's score: per-shot slots, a total slot and a frame-number label, each
 * written and read as strings.
 */
using UnityEngine;

public class FrameScoreManager : MonoBehaviour 
{
    public BELVONIAText frameNumber;
    
    public SingleShotScoreManager[] _shotScoreManager;
    public SingleShotScoreManager[] ShotScoreManager
    {
        // Logs a warning when the array is unassigned but still returns it.
        get
        {
            if (_shotScoreManager == null)
            {
                PolarBowlerUtils.PrintWarning("First Shot Score Manager is null!");
            }
            return _shotScoreManager;
        }
    }

    public SingleShotScoreManager _totalShotScoreManager;
    public SingleShotScoreManager TotalShotScoreManager
    {
        get
        {
            if(_totalShotScoreManager == null)
            {
                PolarBowlerUtils.PrintWarning("Total Shot Score Manager is null!");
            }
            return _totalShotScoreManager;
        }
        set
        {
            _totalShotScoreManager = value;
        }
    }
    private const int _maxPins = 10;
    public void SetScore(int pShotNumber, string pScore)
    {
        // Shot numbers index ShotScoreManager from 0; an index at or past its length is logged as
        // an error before the access.
        if(pShotNumber >= ShotScoreManager.Length)
        {
            PolarBowlerUtils.PrintError("Index out of bounds in Set Score of Frame Score Manager. Max index: " + ShotScoreManager.Length + " Index received: " + pShotNumber);
        }
        ShotScoreManager[pShotNumber].SetScore(pScore);
    }

    public void SetTotalScore(string pScore)
    {
        // Skipped when no total slot is assigned, unlike GetTotalScore, which calls it directly.
        if(TotalShotScoreManager)
        {
            TotalShotScoreManager.SetScore(pScore);
        }
    }
    public void SetFrameNumber(int pNumber)
    {
        // Shows the number as given, with no offset applied.
        frameNumber.Text = pNumber.ToString();
    }
    public string GetScore(int pShotNumber)
    {
        if(pShotNumber >= ShotScoreManager.Length)
        {
            PolarBowlerUtils.PrintError("Index out of bounds in Set Score of Frame Score Manager. Max index: " + ShotScoreManager.Length + " Index received: " + pShotNumber);
        }
         return ShotScoreManager[pShotNumber].GetScore();
    }
    public string GetTotalScore()
    {
        return TotalShotScoreManager.GetScore();
    }
}
