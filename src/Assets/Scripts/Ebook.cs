using UnityEngine;
using System.Collections;
using Billing;

public class Ebook : Singleton<Ebook>
{
    private bool busySendingEmail = false;

    #region Properties
    public EbookPurchaseStatus CurrentStatus
    {
        get { return (EbookPurchaseStatus)PlayerPrefs.GetInt("ebookStatus"); }
        set { PlayerPrefs.SetInt("ebookStatus", (int)value); }
    }

    public bool EbookAvailableForPurchase
    {
        get { return SettingsTheme.IsEbookAvailable && CurrentStatus == default(EbookPurchaseStatus); }
    }

    public string EmailAddress
    {
        get { return PlayerPrefs.GetString("ebookEmail"); }
    }
    #endregion

    // buy button of the e-book promo popup
    public void BuyEbook()
    {
        BillingStore.Purchase("ebook" + SettingsTheme.EbookID, onPurchaseDone);
    }

    private void onPurchaseDone(bool paid)
    {
        if (paid)
        {
            Tracking.instance.logEbookEvent("Ebook bought");
            CurrentStatus = EbookPurchaseStatus.PaymentSucces;
            PopupManager.instance.OpenPopup(PopupType.GetEmail);
        }
        else
        {
            PopupManager.instance.ShowNotification("The purchase did not succeed. Please try again later.");
        }
    }

    // send button of the get-email popup, with the address typed in it
    public void CollectEmailAddress(string address)
    {
        address = address.Trim();
        if (!address.Contains("@") || address.StartsWith("@") || address.EndsWith("@"))
        {
            PopupManager.instance.ShowNotification("Please enter a valid e-mail address.");
            return;
        }

        PlayerPrefs.SetString("ebookEmail", address);
        CurrentStatus = EbookPurchaseStatus.MailAdresCollected;
        PopupManager.instance.CloseAllPopups();
        StartCoroutine(CallWebserviceSendEmail());
    }

    // asks the company server to mail the e-book to the collected address
    public IEnumerator CallWebserviceSendEmail()
    {
        if (busySendingEmail)
            yield break;
        busySendingEmail = true;

        string url = "https://settings.example/ebooksendmail/?id=" + SettingsTheme.PackageName +
            "&ebook=" + SettingsTheme.EbookID + "&email=" + System.Uri.EscapeDataString(EmailAddress);
        WWW www = new WWW(url);
        yield return www;
        busySendingEmail = false;

        if (string.IsNullOrEmpty(www.error) && www.text != null && www.text.Trim() == "OK")
        {
            if (CurrentStatus == EbookPurchaseStatus.MailAdresCollected)
                CurrentStatus = EbookPurchaseStatus.EmailSent;
            else if (CurrentStatus == EbookPurchaseStatus.EmailSent)
                CurrentStatus = EbookPurchaseStatus.BookDownloaded;

            Tracking.instance.logEbookEvent("Ebook mail sent");
            PopupManager.instance.ShowSendMailNotification("The e-book has been sent to " + EmailAddress);
        }
        else
        {
            Tracking.instance.logEbookEvent("Ebook mail failed");
            PopupManager.instance.ShowNotification("The e-book could not be sent. Please check your internet connection.");
        }
    }
}
