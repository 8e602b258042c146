// The popups: one active PopupScreen per PopupType (PromoPopupScreen for the promos), the first holding
// the animator they share; their texts and buttons wired to the handlers; the wait panel on top.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static partial class Scene
{
    /// <summary>
    /// Popup gives a PromoPopupScreen to each type listed here and a plain PopupScreen to every
    /// other type. The test is Array.IndexOf, which returns -1 for a type that is not in the list.
    /// </summary>
    static readonly PopupType[] promoTypes = { PopupType.Review, PopupType.ReviewClean, PopupType.FacebookShareApp,
        PopupType.EbookPromo, PopupType.SpecificApp, PopupType.NoAdsPromo, PopupType.OtherApps };
    /// <summary>
    /// This counts how many texts and buttons Next has handed out, keyed by popup type and kind.
    /// The count decides where each new element goes, so the order of the PTxt and PBtn calls below
    /// is their layout order.
    /// </summary>
    static readonly Dictionary<string, int> placed = new Dictionary<string, int>();

    static void BuildPopups()
    {
        // Each popup's full-screen object becomes a child of this root, in the order built below.
        // The wait panel is added to UiRoot after this root, so it is a later sibling and is drawn
        // over every popup.
        Transform root = UI("Popups", UiRoot, 0, 0, W, H).transform;
        Transform p;

        // If PopupAnimator is still null at this point, this first popup's object is the one that
        // receives the shared Animator in Popup.
        p = Popup(root, PopupType.PuzzleAskDownload);
        locale.PuzzleTitleText = PTxt(p, "PuzzleTitleText");
        locale.PuzzleQuestionText = PTxt(p, "PuzzleQuestionText");
        // Buttons fill their slots left to right, starting at the panel's bottom. Here Ok takes
        // slot 0, the bottom-left cell, and Close takes slot 1 beside it.
        PBtn(p, "Ok", puzzle, "GoToPuzzleAppDownloadPage");
        PBtn(p, "Close", popupManager, "CloseAllPopups");

        p = Popup(root, PopupType.Premium);
        PBtn(p, "Video", store, "ShowRewardeVideoForLoadingColoringpage");
        PBtn(p, "Buy", store, "buyPremiumFromOpenColoringPage");
        PBtn(p, "Close", popupManager, "CloseAllPopups");

        p = Popup(root, PopupType.MakeColoringpageOfMandala);
        // Both containers are laid over the whole panel, and only the free one starts active. Both
        // objects are also put into the store's fields further down.
        Transform free = Content(p, "FreeContent", true), premium = Content(p, "PremiumContent", false);
        // PBtn returns the button's object, and Click gives that same button a second target, so
        // one press reaches both popupManager and mandalaCreator.
        Click(PBtn(free, "Ok", popupManager, "CloseAllPopups"), mandalaCreator, "CreateColoringPage");
        PBtn(premium, "Video", store, "ShowRewardeVideoForCreateColoringFromMandala");
        PBtn(premium, "Buy", store, "buyPremiumFromCreateColoringPageFromCreator");
        // The trailing false goes through PBtn's params array to Btn, as the argument for
        // ShowMakeColoringPageFromMandala.
        PBtn(p, "Close", popupManager, "ShowMakeColoringPageFromMandala", false);
        Set(store, "popupCreateColoringFromMandalaFreeContent", free.gameObject);
        Set(store, "popupCreateColoringFromMandalaPremiumContent", premium.gameObject);

        p = Popup(root, PopupType.SaveMandalaGoingHome);
        free = Content(p, "FreeContent", true);
        premium = Content(p, "PremiumContent", false);
        PBtn(free, "Yes", mandalaCreator, "handleYesButtonOnSavePopup");
        PBtn(free, "No", mandalaCreator, "handleNoButtonOnSavePopup");
        PBtn(premium, "Video", store, "ShowRewardeVideoForSaveColoringFromMandala");
        PBtn(premium, "Buy", store, "buyPremiumFromSaveColoringPageFromCreator");
        PBtn(premium, "No", mandalaCreator, "handleNoButtonOnSavePopup");
        PBtn(p, "Close", popupManager, "CloseAllPopups");
        Set(store, "popupSaveColoringFromMandalaFreeContent", free.gameObject);
        Set(store, "popupSaveColoringFromMandalaPremiumContent", premium.gameObject);

        p = Popup(root, PopupType.FacebookShareApp);
        locale.AskFacebookText = PTxt(p, "AskFacebookText");
        PBtn(p, "Share", social, "ShareAppOnFacebook");
        PBtn(p, "DontAsk", popupManager, "DontAskFacebook");
        PBtn(p, "Close", popupManager, "ShowFacebookPopup", false);

        p = Popup(root, PopupType.GetEmail);
        PBtn(p, "Close", popupManager, "ShowGetEmailPopup", false);

        p = Popup(root, PopupType.EbookPromo);
        PBtn(p, "Close", popupManager, "ShowEbookPromoPopup", false);

        p = Popup(root, PopupType.Review);
        locale.AskRateText = PTxt(p, "AskRateText");
        PBtn(p, "Rate", popupManager, "DoRate");
        PBtn(p, "DontAsk", popupManager, "DontAskReviewPopup");
        PBtn(p, "Close", popupManager, "ShowReviewPopup", false);
        // p is the Panel that Popup returned, so p.parent is the popup's full-screen object, and
        // that whole object is what the window manager receives.
        Set(windowManager, "popupReview", p.parent.gameObject);

        p = Popup(root, PopupType.ReviewClean);
        PBtn(p, "Rate", popupManager, "DoRate");
        PBtn(p, "Close", popupManager, "CloseAllPopups");
        Set(windowManager, "popupRevieClean", p.parent.gameObject);

        p = Popup(root, PopupType.Notification);
        popupManager.NotificationText = PTxt(p, "NotificationText");
        PBtn(p, "Ok", popupManager, "ShowNotificationPopup", false);

        p = Popup(root, PopupType.EbookSend);
        popupManager.EbookSendText = PTxt(p, "EbookSendText");
        PBtn(p, "Ok", popupManager, "CloseAllPopups");

        p = Popup(root, PopupType.SpecificApp);
        // The icon is placed at fixed coordinates rather than through Next, so it uses no text or
        // button slot. SpecificAppText still gets text slot 0 and Install gets button slot 0.
        popupManager.SpecificAppIcon = Img("SpecificAppIcon", p, W * 0.35f, H * 0.3f, W * 0.1f, W * 0.1f, Color.white);
        popupManager.SpecificAppText = PTxt(p, "SpecificAppText");
        PBtn(p, "Install", popupManager, "OpenSpecificAppUrl");
        PBtn(p, "Close", popupManager, "ShowSpecificAppPopup", false);
        Set(windowManager, "popupSpecificApp", p.parent.gameObject);

        p = Popup(root, PopupType.ShareDrawing);
        social.facebookButton = PBtn(p, "Facebook", saveLoad, "ShareOnNextFrame", "face");
        social.twitterButton = PBtn(p, "Twitter", saveLoad, "ShareOnNextFrame", "twit");
        social.whatsappButton = PBtn(p, "Whatsapp", saveLoad, "ShareOnNextFrame", "whatsapp");
        // These three buttons are hidden right after they are made, but they have already taken
        // button slots 0 to 2. So Mail lands in slot 3 at the end of the first row, All in slot 4
        // at the start of the second row, and Close in slot 5.
        foreach (GameObject g in new[] { social.facebookButton, social.twitterButton, social.whatsappButton })
            g.SetActive(false);
        PBtn(p, "Mail", saveLoad, "ShareOnNextFrame", "mail");
        PBtn(p, "All", saveLoad, "ShareOnNextFrame", "all");
        PBtn(p, "Close", popupManager, "ShowSaveSharePopup", false);

        p = Popup(root, PopupType.ClearDrawing);
        // Through Click, the one Yes button carries both ClearCanvas and ShowClearPopup(false),
        // while No only calls ShowClearPopup(false).
        Click(PBtn(p, "Yes", drawerMain, "ClearCanvas"), popupManager, "ShowClearPopup", false);
        PBtn(p, "No", popupManager, "ShowClearPopup", false);

        p = Popup(root, PopupType.OtherApps);
        PBtn(p, "com.telvafen.mandala", windowManager, "OpenAppStore", "com.telvafen.mandala");
        PBtn(p, "Close", popupManager, "ShowMorePopup", false);
        Set(windowManager, "popupOtherApps", p.parent.gameObject);

        p = Popup(root, PopupType.NoAds);
        locale.noadsText = PTxt(p, "noadsText");
        locale.restoreText = PTxt(p, "restoreText");
        locale.priceText = PTxt(p, "priceText");
        // The Animator is added to the button object that PBtn returns, and the popup manager
        // keeps the ones on both Buy and Restore.
        popupManager.WaitForIAPAnimator = PBtn(p, "Buy", iap, "PurchaseNoAds").AddComponent<Animator>();
        popupManager.WaitForIAPRestoreAnimator = PBtn(p, "Restore", iap, "RestorePurchases").AddComponent<Animator>();
        PBtn(p, "Close", popupManager, "ShowIAPPopup", false);

        p = Popup(root, PopupType.NoAdsPromo);
        locale.noadsPromoText = PTxt(p, "noadsPromoText");
        locale.pricePromoText = PTxt(p, "pricePromoText");
        PBtn(p, "Buy", iap, "PurchaseNoAds");
        PBtn(p, "DontAsk", popupManager, "DontAskNoAdsPromoPopup");
        PBtn(p, "Close", popupManager, "ShowNoAdsPromoPopup", false);

        p = Popup(root, PopupType.MysteryQuestion);
        Click(PBtn(p, "Yes", popupManager, "ShowMysteryPopup", false), coloring, "ShowMysteryCanvas");
        PBtn(p, "No", popupManager, "ShowMysteryPopup", false);

        p = Popup(root, PopupType.ZoomExplain);
        PBtn(p, "Ok", popupManager, "ShowZoomExplain", false);

        // shown while loading and saving; covers everything
        WaitPanel = Img("WaitPanel", UiRoot, 0, 0, W, H, new Color(0, 0, 0, 0.5f), false).gameObject;
        // Each of the two texts is as wide as the screen and 60 units tall, placed at half and at
        // 0.45 of the screen height.
        locale.LoadingTextBackground = Txt("LoadingTextBackground", WaitPanel.transform, 0, H * 0.5f, W, 60);
        locale.SavingText = Txt("SavingText", WaitPanel.transform, 0, H * 0.45f, W, 60);
        popupManager.waitPanel = WaitPanel;
        Set(saveLoad, "waitPanel", WaitPanel);
    }

    // The popup's object: a dimmed screen with a panel; hidden below the screen until its animator shows it.
    static Transform Popup(Transform root, PopupType type)
    {
        // The popup's object is named after its type, for example "Premium", and spans the whole
        // screen in half-transparent black.
        GameObject g = Img(type.ToString(), root, 0, 0, W, H, new Color(0, 0, 0, 0.5f)).gameObject;
        if (PopupAnimator == null)
            PopupAnimator = g.AddComponent<Animator>();
        PopupScreen screen = System.Array.IndexOf(promoTypes, type) >= 0 ? g.AddComponent<PromoPopupScreen>() : g.AddComponent<PopupScreen>();
        screen.Type = type;
        // A popup's animator trigger is "show" followed by the type's name, so PopupType.Premium
        // gets "showPremium".
        screen.TriggerName = "show" + type;
        // Status.Print later finds the open popup by searching this list for the screen whose Type
        // equals PopupScreen.CurrentlyOpenPopup.
        Popups.Add(screen);
        Slide(g, () => PopupShown(screen));
        // The panel is 0.8 of the width and 0.4 of the height, offset by 0.1W and 0.3H, which
        // leaves equal margins on opposite sides. PTxt and PBtn place their elements inside this
        // 0.8W by 0.4H area.
        return Img("Panel", g.transform, W * 0.1f, H * 0.3f, W * 0.8f, H * 0.4f, Color.white).transform;
    }

    static Transform Content(Transform panel, string name, bool active)
    {
        // A content container takes the panel's full size at its origin, so anything placed in it
        // gets the same coordinates it would have on the panel itself.
        return UI(name, panel, 0, 0, W * 0.8f, H * 0.4f, active).transform;
    }

    // Texts from the panel's top down, buttons in rows of four from its bottom up.
    static Text PTxt(Transform panel, string name)
    {
        // Texts count under kind 100 and buttons under kind 0, so the two series never share a
        // counter, and a popup's first text and first button both get 0.
        int n = Next(panel, 100);
        // Text n sits at y = 0.4H − (n+1)·0.05H, so n = 0 gives 0.35H and n = 1 gives 0.30H. Each
        // text is 0.045H tall, which leaves 0.005H between lines.
        return Txt(name, panel, W * 0.02f, H * 0.4f - (n + 1) * H * 0.05f, W * 0.76f, H * 0.045f);
    }

    static GameObject PBtn(Transform panel, string name, Object target, string method, params object[] arg)
    {
        int n = Next(panel, 0);
        // Each of the four columns is a quarter of the panel's 0.8W, which is 0.2W.
        float w = W * 0.8f / 4;
        // The column is n % 4 and the row is n / 4, with rows 0.07H apart starting at 0.01H. The
        // 4-unit offset and the width 8 units short leave a 4-unit gap on each side. For n = 5
        // this gives column 1, row 1, so x = 0.2W + 4 and y = 0.08H.
        return Btn(name, panel, (n % 4) * w + 4, H * 0.01f + (n / 4) * H * 0.07f, w - 8, H * 0.06f, target, method, arg);
    }

    static int Next(Transform panel, int kind)
    {
        // The key joins the Type of the PopupScreen that Up returns for the panel with the kind.
        // For example, "Premium/0" counts that popup's buttons and "Premium/100" counts its texts.
        string key = Up<PopupScreen>(panel).Type + "/" + kind;   // counted per popup
        int n;
        // For a key not yet in the dictionary, TryGetValue leaves n at 0, so the first element of
        // each kind gets slot 0 and the stored count becomes 1.
        placed.TryGetValue(key, out n);
        placed[key] = n + 1;
        return n;
    }
}
