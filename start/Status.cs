// What a user (and the device around the app) would see: the page, popup, tool, colour, buttons, pages,
// saved drawings, and what went out of the app: URLs, intents, notifications, analytics.
using System;
using System.Collections.Generic;
using System.Linq;
using Area730.Notifications;
using UnityEngine;
using UnityEngine.UI;

static class Status
{
    static void P(string key, object value) { Console.WriteLine(key + ": " + value); }

    /// <summary>
    /// Print writes each piece of state as its own "key: value" console line through P, in a fixed
    /// order. The mandala, colour-bar and stamp parts come from Scene's status methods.
    /// </summary>
    public static void Print()
    {
        WindowManager wm = WindowManager.instance;
        // First throws InvalidOperationException when none of the three pages counts as shown, so
        // one of the index, select or canvas pages must be showing when Print runs.
        string shown = new[] { Scene.IndexPage, Scene.SelectPage, Scene.CanvasGui }.First(Scene.PageShown).name;
        P("page", wm.ActivePage + " (showing " + shown + ")");
        // For a notification, the text is split on spaces, carriage returns and line feeds, empty
        // pieces are dropped, and the rest is joined with single spaces. So "Saved!" followed by
        // two line breaks and "Done" prints as "Saved! Done".
        string note = PopupScreen.CurrentlyOpenPopup == PopupType.Notification ? " \"" + string.Join(" ", PopupManager.instance.NotificationText.text.Split(new[] { '\r', '\n', ' ' }, StringSplitOptions.RemoveEmptyEntries)) + "\"" : "";
        // This is null when no registered screen has the open type, and then neither the
        // inactive-object note nor the popup's contents are printed.
        PopupScreen current = Scene.Popups.FirstOrDefault(p => p.Type == PopupScreen.CurrentlyOpenPopup);
        string unseen = current != null && !current.gameObject.activeInHierarchy ? " (its object inactive: not shown)" : "";
        P("popup", PopupScreen.CurrentlyOpenPopup + note + unseen + (Scene.WaitPanel.activeSelf ? " (wait panel shown)" : ""));
        // The notification is left out here because its text already went into the popup line
        // above.
        PopupScreen open = current != null && current.Type != PopupType.Notification ? current : null;
        // GetComponentsInChildren without includeInactive skips inactive children, so an inactive
        // content container adds nothing. Texts come first, then each image with a sprite, written
        // as "icon" and the sprite's name.
        string shows = open == null ? "" : string.Join(", ", open.GetComponentsInChildren<Text>().Where(t => !string.IsNullOrEmpty(t.text))
            .Select(t => "\"" + t.text.Trim() + "\"").Concat(open.GetComponentsInChildren<Image>().Where(i => i.sprite != null).Select(i => "icon " + i.sprite.name)));
        if (shows != "")   // the open popup's texts and icon, as the user reads them
            P("popup shows", shows);
        DrawerMain dm = DrawerMain.instance;
        string tool = dm.ActiveDrawingMode.ToString();
        // On the mandala creator page, the creator's own tool, when one is set, is reported by its
        // class name instead of the drawing mode.
        if (wm.ActivePage == "mandalacreator" && MandalaCreator.Instance.ActiveCreatorDrawingTool != null)
            tool = MandalaCreator.Instance.ActiveCreatorDrawingTool.GetType().Name;
        P("tool", tool);
        if (wm.ActivePage == "mandalacreator")
            P("mandala", Scene.MandalaStatus());
        Color32 c = dm.CurColor;
        // Each channel is written as two hex digits in RGBA order, so (255, 128, 0, 255) prints as
        // #FF8000FF.
        P("colour", "#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2"));
        P("colour bar", Scene.ColorbarStatus());
        string[] stamps = Scene.StampStatus();
        // StampStatus returns labels and values alternately, so the loop steps by two and relies
        // on an even length.
        for (int i = 0; i < stamps.Length; i += 2)
            P(stamps[i], stamps[i + 1]);
        string[] promo = { "ReviewButton", "NoAdsButton", "MoreAppsButton", "FacebookShareAppButton", "FacebookOpenPageButton", "EbookIndexButton" };
        // Only buttons whose own object is active are listed. A button with a child Text that is
        // not empty gets that text in quotes after its name.
        P("index buttons", string.Join(", ", promo.Where(b => ((GameObject)Scene.Get(wm, b)).activeSelf).Select(b =>
            { Text t = ((GameObject)Scene.Get(wm, b)).GetComponentInChildren<Text>(); return t != null && t.text != "" ? b + " \"" + t.text + "\"" : b; })));
        GameObject gallery = (GameObject)Scene.Get(wm, "galleryButton");
        Sprite gs = gallery.GetComponent<Image>().sprite;
        P("gallery button", (gallery.GetComponent<Button>().enabled ? "active" : "grey") + " (" + (gs == null ? "no sprite" : gs.name) + ")");
        P("store", ColoringPageStore.Instance.ActiveStoreMode + (ColoringPageStore.Instance.IsPremiumBought ? ", premium bought" : ""));
        P("ads", (AdinCube.Banner.Shown ? "banner" : "no banner") + ", canvas from y=" + CanvasBackground.Instance.CanvasMinY +
            (AdvertisingManager.Instance.BusyWithInterstitial ? ", interstitial showing" : ""));
        if (PopupScreen.CurrentlyOpenPopup == PopupType.NoAds || PopupScreen.CurrentlyOpenPopup == PopupType.NoAdsPromo)
            P("price", SettingsLocale.instance.priceText.text);

        InitColoringpageIndex index = InitColoringpageIndex.instance;
        // An active child 1 marks a thumbnail as new, so every thumbnail in this row must have at
        // least two children.
        List<string> pages = Thumbs("ClearColoringpageLayoutGroup").Select(t =>
            t.ColoringPageName + (t.IsLocked ? " [locked]" : "") + (t.transform.GetChild(1).gameObject.activeSelf ? " [new]" : "")).ToList();
        P("list (" + pages.Count + ")", string.Join(", ", pages));
        // The gallery row is listed only once saved drawings have been loaded.
        if (index.SavedDrawingsLoaded)
            P("gallery", string.Join(", ", Thumbs("SavedDrawingsLayoutGroup").Select(t => t.ColoringPageName)));
        // Entries are sorted by value, largest first, and each key loses its last ten characters,
        // the length of "_total.png". So "abc_total.png" becomes "abc".
        List<string> saved = SaveLoad.Instance.getSavedDrawingFileNames().OrderByDescending(kv => kv.Value)
            .Select(kv => kv.Key.Substring(0, kv.Key.Length - "_total.png".Length)).ToList();
        P("saved (" + saved.Count + ")", string.Join(", ", saved));
        P("urls opened", string.Join(" | ", EngineHost.OpenedUrls));
        P("intents started", string.Join(" | ", EngineHost.StartedIntents));
        // Notifications with the same title and text share one entry that lists all their delays
        // in hours. Two at 24 and 48 hours give "Title - Text (in 24h, 48h)".
        P("notifications (" + AndroidNotifications.Scheduled.Count + ")", string.Join(" | ", AndroidNotifications.Scheduled.GroupBy(n => n.Title + " - " + n.Text)
            .Select(g => g.Key + " (in " + string.Join(", ", g.Select(n => n.Delay.TotalHours + "h")) + ")")));
        // Hits starting with "event " lose those six characters, and the screen hits on the next
        // line lose the seven characters of "screen ".
        List<string> events = GoogleAnalyticsV4.Hits.Where(h => h.StartsWith("event ")).Select(h => h.Substring(6)).ToList();
        P("analytics screens", string.Join(", ", GoogleAnalyticsV4.Hits.Where(h => h.StartsWith("screen ")).Select(h => h.Substring(7))));
        // Only the last three events print. With five events, Skip(2) leaves events 3 to 5 and "
        // (last 3)" is appended; with three or fewer, Skip(0) keeps them all and nothing is
        // appended.
        P("analytics events (" + events.Count + ")", string.Join(" | ", events.Skip(Math.Max(0, events.Count - 3))) + (events.Count > 3 ? " (last 3)" : ""));
        // Errors are printed only when at least one was recorded, and then only as a count.
        if (EngineHost.Errors.Count > 0)
            P("errors", EngineHost.Errors.Count);
    }

    // The thumbnails of a row in their order on the screen.
    static IEnumerable<ColoringPageThumbnail> Thumbs(string row)
    {
        GameObject group = (GameObject)Scene.Get(InitColoringpageIndex.instance, row);
        // Only active children count, in their transform order. Each child is expected to carry a
        // ColoringPageThumbnail, because GetComponent gives null for a child that lacks one.
        return group.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<ColoringPageThumbnail>());
    }
}
