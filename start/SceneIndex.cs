// The UI root and its pages: the index, the colouring-page list and the gallery, with their thumbnails.
using UnityEngine;
using UnityEngine.UI;

static partial class Scene
{
    static GameObject galleryButton;

    /// <summary>
    /// Every later Build method hangs its objects under UiRoot or these pages, and coloring must
    /// already exist from BuildCanvas, since it is handed to windowManager here.
    /// </summary>
    static void BuildUi()
    {
        UiRoot = UI("Canvas", null, 0, 0, W, H);
        Navigation = UiRoot.gameObject.AddComponent<Animator>();
        IndexPage = UI("IndexPage", UiRoot, 0, 0, W, H).gameObject;
        SelectPage = UI("SelectPage", UiRoot, 0, 0, W, H).gameObject;
        CanvasGui = UI("ColoringGUICanvas", UiRoot, 0, 0, W, H, false).gameObject;
        // Since C# 5, the foreach variable is a fresh variable in each iteration, so each lambda
        // tests its own page.
        foreach (GameObject page in new[] { IndexPage, SelectPage, CanvasGui })
            Slide(page, () => PageShown(page));
        windowManager.windowNavigation = Navigation;
        Set(windowManager, "ColoringGUICanvas", CanvasGui);
        Set(windowManager, "indexScreen", IndexPage);
        Set(windowManager, "coloringPage", coloring);
        Set(windowManager, "setPerformance", performance);
        Set(saveLoad, "coloringGUICanvas", CanvasGui);
        ads.GUIContainer = (RectTransform)CanvasGui.transform;
    }

    /// <summary>
    /// Needs coloring, initIndex, locale, popupManager and the pages from BuildUi, and builds the
    /// select page at its end.
    /// </summary>
    static void BuildIndex()
    {
        Transform index = IndexPage.transform;
        Image background = Img("IndexBackground", index, 0, 0, W, H, Color.white);
        Set(windowManager, "indexBackgroundImage", background);
        // Width and height both scale with W (0.4 W by 0.1 W), as with the sun, so the images keep
        // their shape on any screen ratio.
        Animator clouds = Img("Clouds", index, W * 0.05f, H * 0.86f, W * 0.4f, W * 0.1f, Color.white).gameObject.AddComponent<Animator>();
        GameObject sunButton = Btn("sun", index, W * 0.8f, H * 0.86f, W * 0.15f, W * 0.15f);
        Animator sunAnimator = sunButton.AddComponent<Animator>();
        sun sunScript = sunButton.AddComponent<sun>();
        sunScript.Clouds = clouds;
        Click(sunButton, sunScript, "turnFast");
        theme.vanes = Img("vanes", index, W * 0.05f, H * 0.7f, W * 0.15f, W * 0.15f, Color.white, false).gameObject;
        theme.boy = Img("boy", index, W * 0.8f, H * 0.7f, W * 0.15f, W * 0.2f, Color.white, false).gameObject;
        // Four animators: sun, clouds, and two added here to the inactive vanes and boy images.
        Set(performance, "indexAnimators", new[] { sunAnimator, clouds, theme.vanes.AddComponent<Animator>(), theme.boy.AddComponent<Animator>() });

        IndexButton("ColoringPagesButton", W * 0.25f, H * 0.55f, W * 0.5f, H * 0.12f, windowManager, "SwitchToPage", "selectcoloringpage");
        // Its clicks are registered as SwitchToPage, the tracking event from IndexButton, then
        // LoadSavedThumbsAfter.
        galleryButton = IndexButton("btn-gallery", W * 0.25f, H * 0.40f, W * 0.5f, H * 0.12f, windowManager, "SwitchToPage", "selectsaveddrawingpage");
        Click(galleryButton, initIndex, "LoadSavedThumbsAfter");
        IndexButton("BlankPageButton", W * 0.05f, H * 0.25f, W * 0.28f, H * 0.1f, coloring, "ShowClearCanvas");
        IndexButton("MysteryButton", W * 0.36f, H * 0.25f, W * 0.28f, H * 0.1f, popupManager, "ShowMysteryPopup", true);
        IndexButton("MandalaCreatorButton", W * 0.67f, H * 0.25f, W * 0.28f, H * 0.1f, coloring, "ShowCreatorCanvas");
        Set(windowManager, "galleryButton", galleryButton);
        Set(locale, "buttons", new[] { galleryButton.GetComponent<Image>() });

        // the promo buttons, of which SetIndexPromoButtons shows some
        float bw = W / 6f, by = Banner + H * 0.02f;
        // Six promo buttons of width W/6 fill slots 0 to 5 at y = Banner + 0.02 H, each 0.08 H
        // high.
        GameObject review = IndexButton("ReviewButton", 0, by, bw, H * 0.08f, popupManager, "DoRate");
        // The rate text is a child of the review button and covers it exactly.
        locale.AskRateTextIndex = Txt("AskRateTextIndex", review.transform, 0, 0, bw, H * 0.08f);
        Set(windowManager, "ReviewButton", review);
        Set(windowManager, "NoAdsButton", IndexButton("NoAdsButton", bw, by, bw, H * 0.08f, popupManager, "ShowIAPPopup", true));
        Set(windowManager, "MoreAppsButton", IndexButton("MoreAppsButton", 2 * bw, by, bw, H * 0.08f, popupManager, "ShowMorePopup", true));
        Set(windowManager, "FacebookShareAppButton", IndexButton("FacebookShareAppButton", 3 * bw, by, bw, H * 0.08f, social, "ShareAppOnFacebook"));
        Set(windowManager, "FacebookOpenPageButton", IndexButton("FacebookOpenPageButton", 4 * bw, by, bw, H * 0.08f, social, "OpenFacebookPage"));
        Set(windowManager, "EbookIndexButton", IndexButton("EbookIndexButton", 5 * bw, by, bw, H * 0.08f, popupManager, "ShowEbookPromoPopup", true));
        locale.UpdateText = Txt("UpdateText", index, 0, H * 0.15f, W, H * 0.05f, false);

        BuildSelectPage();
    }

    // An index button; its click also goes to the analytics as an index button event.
    static GameObject IndexButton(string name, float x, float y, float w, float h, Object target, string method, params object[] arg)
    {
        // Always a child of IndexPage; the tracking click follows the target's, with the button
        // name as its argument.
        GameObject g = Btn(name, IndexPage.transform, x, y, w, h, target, method, arg);
        Click(g, tracking, "logIndexButtonEvent", name);
        return g;
    }

    static void BuildSelectPage()
    {
        Transform select = SelectPage.transform;
        Img("SelectBackground", select, 0, 0, W, H, Color.white);
        Btn("HomeButton", select, W * 0.02f, H * 0.9f, W * 0.15f, H * 0.08f, windowManager, "SwitchToPage", "index");
        float y = H * 0.2f, h = H * 0.6f;

        // Both panels take the same rectangle, from 0.2 H to 0.8 H; the gallery panel starts
        // hidden.
        GameObject clearPanel = UI("ColoringPagesPanel", select, 0, y, W, h).gameObject;
        RectTransform clearGroup = ScrollRow("ColoringPagesScroll", clearPanel.transform, h, out ScrollRect clearScroll);
        Set(windowManager, "panelClearColoringPages", clearPanel);

        GameObject savedPanel = UI("GalleryPanel", select, 0, y, W, h, false).gameObject;
        // The indicator sits halfway up the gallery panel, 60 high; with the gallery scroll view
        // hidden, it is the only thing visible in that panel.
        GameObject loading = UI("LoadingIndicator", savedPanel.transform, 0, h / 2, W, 60).gameObject;
        locale.LoadingText = Txt("LoadingText", loading.transform, 0, 0, W, 60);
        RectTransform savedGroup = ScrollRow("GalleryScroll", savedPanel.transform, h, out ScrollRect savedScroll);
        savedScroll.gameObject.SetActive(false);
        Set(windowManager, "panelSavedDrawings", savedPanel);

        Set(initIndex, "ClearColoringpageLayoutGroup", clearGroup.gameObject);
        Set(initIndex, "SavedDrawingsLayoutGroup", savedGroup.gameObject);
        Set(initIndex, "SavedDrawingsScrollBox", savedScroll.gameObject);
        Set(initIndex, "LoadingIndicator", loading);
        Set(initIndex, "SavedDraweingsScrollRect", savedScroll);
        Set(initIndex, "CleanColoringPagesScrollRect", clearScroll);

        // the thumbnail prefabs: InitColoringpageIndex instantiates them into the rows
        GameObject pageThumb = Thumb("ColoringPageThumb", h);
        // Added after Thumb's two children, the lock becomes child 2 and leaves the image and the
        // new mark at 0 and 1.
        GameObject lockImage = Img("Lock", pageThumb.transform, 0, 0, h / 4, h / 4, Color.gray, false).gameObject;
        Set(pageThumb.GetComponent<ColoringPageThumbnail>(), "lockImage", lockImage);
        Set(initIndex, "ClearColoringpagePrefab", pageThumb);

        // Saved thumbnails are 0.85 h square, with the share row above them from 0.85 h to 0.95 h
        // and the delete and puzzle buttons below from -0.1 h.
        GameObject savedThumb = Thumb("SavedDrawingThumb", h * 0.85f);
        ColoringPageThumbnail thumbnail = savedThumb.GetComponent<ColoringPageThumbnail>();
        Transform share = UI("share", savedThumb.transform, 0, h * 0.85f, h * 0.85f, h * 0.1f).transform;
        string[] modes = { "all", "face", "twit", "whatsapp", "mail" };
        // Five buttons 0.15 h wide at steps of 0.17 h: the last, mail, runs from 0.68 h to 0.83 h,
        // inside the 0.85 h thumbnail; each passes its mode string to OnShareClick.
        for (int i = 0; i < modes.Length; i++)
            Btn(modes[i], share, i * h * 0.17f, 0, h * 0.15f, h * 0.1f, thumbnail, "OnShareClick", modes[i]);
        social.galleryFacebookButton = share.Find("face").gameObject;
        social.galleryTwitterButton = share.Find("twit").gameObject;
        social.galleryWhatsappButton = share.Find("whatsapp").gameObject;
        // The three network buttons start hidden, while all and mail stay visible.
        foreach (GameObject g in new[] { social.galleryFacebookButton, social.galleryTwitterButton, social.galleryWhatsappButton })
            g.SetActive(false);
        Btn("delete", savedThumb.transform, 0, -h * 0.1f, h * 0.4f, h * 0.09f, thumbnail, "OnDeleteClick");
        Btn("puzzle", savedThumb.transform, h * 0.45f, -h * 0.1f, h * 0.4f, h * 0.09f, thumbnail, "OnPuzzleClick");
        Set(initIndex, "SavedDrawingPrefab", savedThumb);
    }

    // ScrollRect > Viewport > content; the content is a horizontal layout group.
    public static RectTransform ScrollRow(string name, Transform panel, float h, out ScrollRect scroll, string contentName = null, float y = 0)
    {
        RectTransform rect = UI(name, panel, 0, y, W, h);
        scroll = rect.gameObject.AddComponent<ScrollRect>();
        // Unless contentName is given, the content's name replaces Scroll with LayoutGroup, so
        // GalleryScroll gives GalleryLayoutGroup; the content is returned, and the ScrollRect
        // comes back through scroll.
        RectTransform content = UI(contentName ?? name.Replace("Scroll", "LayoutGroup"), UI("Viewport", rect, 0, 0, W, h), 0, 0, W, h);
        scroll.content = content;
        Rows.Add(content);
        return content;
    }

    // A thumbnail prefab (inactive): clicking it opens its page; child 0 its image, child 1 the "new" mark.
    static GameObject Thumb(string name, float size)
    {
        // The template is made inactive under UiRoot, so it never shows itself.
        GameObject g = Btn(name, UiRoot, 0, 0, size, size);
        g.SetActive(false);
        ColoringPageThumbnail thumbnail = g.AddComponent<ColoringPageThumbnail>();
        g.AddComponent<LayoutElement>();
        Click(g, thumbnail, "OnClick");
        // The image ignores raycasts, so clicks on it reach the button.
        Img("ClearColoringpageImage", g.transform, 0, 0, size, size, Color.white).raycastTarget = false;
        Img("New", g.transform, size * 0.7f, size * 0.8f, size * 0.3f, size * 0.2f, Color.red, false);
        return g;
    }
}
