/*
 * Keeps the e-book purchase state in PlayerPrefs and asks a web service to mail the book to the
 * stored address. CurrentStatus moves one step forward on each successful call. A busy flag makes
 * a second coroutine end at once while a request is in flight.
 */
using UnityEngine;
using System.Collections;

public class Ebook : Singleton<Ebook>
{
    private bool busySendingEmail = false;

    #region Properties
    public EbookPurchaseStatus CurrentStatus
    {
        // A missing key reads as 0, the enum's default, which is the state where
        // EbookAvailableForPurchase can be true.
        get { return (EbookPurchaseStatus)PlayerPrefs.GetInt("ebookStatus"); }
        set { PlayerPrefs.SetInt("ebookStatus", (int)value); }
    }

    public bool EbookAvailableForPurchase
    {
        get { return SettingsTheme.IsEbookAvailable && CurrentStatus == default(EbookPurchaseStatus); }
    }

    // the address collected for the mail
    private string EmailAddress
    {
        get { return PlayerPrefs.GetString("ebookEmail"); }
    }
    #endregion

    // asks the company server to mail the e-book to the collected address
    public IEnumerator CallWebserviceSendEmail()
    {
        if (busySendingEmail)
            yield break;
        // Set before the first yield, so a second start during the request ends at once.
        busySendingEmail = true;

        string url = "https://settings.example/ebooksendmail/?id=" + SettingsTheme.PackageName +
            "&ebook=" + SettingsTheme.EbookID + "&email=" + System.Uri.EscapeDataString(EmailAddress);
        WWW www = new WWW(url);
        yield return www;
        busySendingEmail = false;

        // Only a body that is exactly OK after trimming counts as sent; any other reply, or an
        // error, shows the failure notice.
        if (string.IsNullOrEmpty(www.error) && www.text != null && www.text.Trim() == "OK")
        {
            // MailAdresCollected goes to EmailSent and EmailSent to BookDownloaded; other states
            // stay as they are.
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
