/*
 * Sells one premium product through BillingStore and restores it. PurchaseNoAds and
 * RestorePurchases show a wait state and call the store; their callbacks hide the wait state again
 * before acting on the result. A paid purchase, or a restore listing the product, leads to
 * premiumBought. That marks premium in the store, hides the banner and updates the index buttons.
 */
using UnityEngine;
using Billing;

public class IapStore : Singleton<IapStore>
{
    // the one product: premium, which also removes the ads
    private const string premiumProductId = "premium";

    void Start()
    {
        // The store's price is handed to SettingsLocale once, at start.
        SettingsLocale.instance.setLocalizedPrice(BillingStore.GetPrice(premiumProductId));
    }

    public void PurchaseNoAds()
    {
        Tracking.instance.logPremiumFunction("Start purchase premium");
        PopupManager.instance.WaitForIAP(true);
        BillingStore.Purchase(premiumProductId, onPurchaseDone);
    }

    private void onPurchaseDone(bool paid)
    {
        // Hidden before the result is checked, so the wait state also ends on failure.
        PopupManager.instance.WaitForIAP(false);

        if (paid)
        {
            Tracking.instance.logPremiumFunction("Purchase premium succeeded");
            premiumBought();
        }
        else
        {
            Tracking.instance.logPremiumFunction("Purchase premium failed");
            PopupManager.instance.ShowNotification("The purchase did not succeed. Please try again later.");
        }
    }

    // restore button of the no-ads popup
    public void RestorePurchases()
    {
        PopupManager.instance.WaitForIAPRestore(true);
        BillingStore.RestorePurchases(onRestoreDone);
    }

    private void onRestoreDone(string[] ownedProducts)
    {
        PopupManager.instance.WaitForIAPRestore(false);

        // The product id must match exactly; an owned list without it counts as a failed restore.
        if (System.Array.IndexOf(ownedProducts, premiumProductId) >= 0)
        {
            premiumBought();
            PopupManager.instance.ShowNotification(SettingsLocale.restorePopupTitle + ": " + SettingsLocale.restorePopupSucces);
        }
        else
        {
            PopupManager.instance.ShowNotification(SettingsLocale.restorePopupTitle + ": " + SettingsLocale.restoreFailed);
        }
    }

    private void premiumBought()
    {
        // The store state is set first, then the banner and index buttons are updated.
        ColoringPageStore.Instance.setPremiumBought(true);
        AdvertisingManager.Instance.showBanner(false);
        WindowManager.instance.SetIndexPromoButtons();
    }
}
