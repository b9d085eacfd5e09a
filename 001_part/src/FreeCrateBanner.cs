/*
 * Shows a free-crate banner while a brand boost campaign is available. Tapping it opens the boost,
 * and closing it removes the banner for the session. Without an internet connection, a tap shows a
 * popup instead. Until that popup is hidden, further taps and the close check are blocked and
 * BrandBoostManager.StopDrag stays set. FixedUpdate re-checks the campaign every physics step and
 * deactivates the banner once none is available.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FreeCrateBanner : MonoBehaviour
{
    private const float MINIMUM_WAIT_FOR_CLOSE_BUTTON_TIME = 3F;//seconds

    public FPLUIButton bannerButton;
    public FPLUIButton closeBannerButton;

    private PBPopup _popup;
    private bool _startFinished = false;
    private float _startTime;
    private bool _popupIsBeingShown;

    void Start()
    {
        bannerButton.OnClick += LoadBrandBoost;
        closeBannerButton.OnClick += CloseBanner;

        StartCoroutine(UnsubscribeButtons());

        _startFinished = true;
        _startTime = Time.time;
    }

    /// <summary>
    /// Waits one frame before removing both buttons from the selection navigator.
    /// </summary>
    private System.Collections.IEnumerator UnsubscribeButtons()
    {
        yield return null;
        SelectableComponentNavigatorManager.Instance.Unsubscribe(this.bannerButton);
        SelectableComponentNavigatorManager.Instance.Unsubscribe(this.closeBannerButton);
    }

    void Update()
    {
        // After the 3 second minimum, and while no popup is up, the banner closes whenever the
        // close sprite hit-tests true at the current mouse position; no press is checked here.
        if (_startFinished && _startTime + MINIMUM_WAIT_FOR_CLOSE_BUTTON_TIME < Time.time && _popupIsBeingShown == false)
        {
            if (closeBannerButton.Sprite.HitTest(Input.mousePosition))
            {
                CloseBanner(closeBannerButton);
                return;
            }
        }
    }

    void FixedUpdate()
    {
        BrandBoostManager.Singleton.CheckForCampaign();
        if (!BrandBoostManager.campaignAvailable)
        {
            gameObject.SetActiveRecursively(false);
        }
    }

    private void LoadBrandBoost(FPLUIButton sender)
    {
        if (_popupIsBeingShown == false)
        {
            if (PolarBowlerUtils.InternetConnectionAvailable())
            {
                BrandBoostManager.Singleton.IsLoadedFromHud = true;
                BrandBoostManager.Singleton.ShowBrandBoost();
            }
            else
            {
                // StopDrag stays set until OnPopupClose clears it when the popup is hidden.
                BrandBoostManager.Singleton.StopDrag = true;
                _popupIsBeingShown = true;
                _popup = new PBPopup("No Internet Connection", "Please try again later");
                _popup.PlayCloseAnimation = false;
                _popup.OnPopupHidden += OnPopupClose;
                _popup.Show();
            }
        }
    }

    private void CloseBanner(FPLUIButton sender)
    {
        BrandBoostManager.Singleton.HideBannerThisSession = true;

        Destroy(this.gameObject);
    }

    private void OnPopupClose(PBPopup pSender)
    {
        Debug.Log("Popup closeeeee");
        _popupIsBeingShown = false;
        BrandBoostManager.Singleton.StopDrag = false;
    }

}
