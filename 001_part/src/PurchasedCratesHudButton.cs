/*
 * HUD button that reflects the purchased-crate count: it listens to the inventory's change event
 * from Start until OnDestroy and refreshes its sprite and count label on each change or
 * reactivation.
 */
using UnityEngine;
using System.Collections;

public class PurchasedCratesHudButton : FPLUIButton
{
    private const string NO_CRATES_LABEL = "purchase";
    private const string HAS_CRATES_LABEL = "available";

    public BELVONIAText amountText;
    public BELVONIAAnimatedSprite animatedSprite;
    public GameObject boostAmountGameObject;

    protected override void Start()
    {
        base.Start();
        CrateInventoryManager.Instance.OnCrateAmountChange += OnCrateAmountChange;
        UpdateCrateAmount();
    }

    protected override void OnDestroy()
    {
        CrateInventoryManager.Instance.OnCrateAmountChange -= OnCrateAmountChange;
        base.OnDestroy();
    }

    public void Activate(bool pActivate)
    {
        if (pActivate)
        {
            // Refreshes only when newly shown; activation comes first because Unity cannot start a
            // coroutine on an inactive object.
            if (!gameObject.active)
            {
                gameObject.SetActiveRecursively(true);
                UpdateCrateAmount();
            }
        }
        else
        {
            gameObject.SetActiveRecursively(false);
        }
    }

    private void OnCrateAmountChange(CrateInventoryManager pSender)
    {
        UpdateCrateAmount();
    }

    private void UpdateCrateAmount()
    {
        StartCoroutine(UpdateCrateNumber());
    }

    private IEnumerator UpdateCrateNumber()
    {
        int crates = CrateInventoryManager.Instance.AmountOfPurchasedCrates();

        if (crates > 0)
        {
            animatedSprite.GotoAndPlay(HAS_CRATES_LABEL);
        }
        else
        {
            animatedSprite.GotoAndPlay(NO_CRATES_LABEL);
        }
        // The sprite updates at once and the text one frame later, rereading the count in case it
        // changed in between.
        yield return null;
        if (gameObject != null)
        {
            crates = CrateInventoryManager.Instance.AmountOfPurchasedCrates();
            // A negative count shows an empty label; zero shows 0.
            amountText.Text = crates < 0 ? string.Empty : crates.ToString();
        }
    }
}
