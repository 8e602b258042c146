/*
 * Drives navigation between the app's screens (index, coloring-page selection, saved-drawings
 * gallery, coloring canvas and mandala creator) by firing Animator triggers, showing or hiding GUI
 * objects, and recording the current screen in activePage. Back-key presses arrive through Update
 * and go to handleBackButton, which closes the innermost thing first: an interstitial, then an
 * open popup, then the extend bar, then the screen itself. Leaving the canvas takes two steps.
 * CanvasToIndex may save in a coroutine and then shows a promo popup or an interstitial.
 * CanvasToIndexPhase2 runs from PopupManager's afterClosePopup event, which Start subscribes to,
 * and finishes the switch only while busyWithBackToIndex is set. The class also picks the index
 * promo buttons, applies line textures and sizes, tints button backgrounds, and dims or enables
 * the gallery button for each theme.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WindowManager : MonoBehaviour
{

    /// <summary>
    /// Filled lazily by the getter with the first WindowManager found in the scene; if none exists
    /// the getter returns null and searches again on every access.
    /// </summary>
    private static WindowManager _instance;
	public static WindowManager instance{
		get{
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<WindowManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Values used by the code are "index", "selectcoloringpage", "selectsaveddrawingpage",
	/// "canvas" and "mandalacreator"; SwitchToPage stores any other string but matches no case for
	/// it.
	/// </summary>
	public string activePage = "index"; // huidige scherm index/selectcoloringpages/canvas
	/// <summary>
	/// Receives the trgShowIndex, trgShowColoringpages and trgShowCanvas triggers from
	/// SwitchToPage.
	/// </summary>
	public Animator windowNavigation; // anamor van navigatie

    public string ActivePage
    {
        get
        {
            return activePage;
        }
    }

	// hide and show share button
	[SerializeField] private GameObject shareButton;

    // hide and show index screen
    [SerializeField] private GameObject indexScreen;

    // hide and show gallery button
    [SerializeField] private GameObject galleryButton;

    // Aangepaste gallerybutton voor kleurplaten
    [SerializeField] private GameObject galleryButtonSelected;

    // Gui button activatie via script
    [SerializeField]
    private GameObject ColoringGUICanvas;

    // Panels voor Clean mandalas naast Gallery op select page.
    [SerializeField]
    private GameObject panelClearColoringPages;

    [SerializeField]
    private GameObject panelSavedDrawings;

    // Sliders voor Clean mandalas on select page.
    [SerializeField]
    private GameObject sliderClearColoringpages;

    [SerializeField]
    private GameObject sliderSavedDrawings;

    [SerializeField]
    Coloring coloringPage;
    /// <summary>
    /// Set by CanvasToIndex and cleared by CanvasToIndexPhase2, so only a popup closed during the
    /// back-to-index flow causes a switch to the index.
    /// </summary>
    private bool busyWithBackToIndex = false;
    /// <summary>
    /// Set once a back press on the index opened a promo popup; the next back press on the index
    /// then quits the app.
    /// </summary>
    private bool CloseByBackButtonTried = false;

    [SerializeField]
    private GameObject LineButton;
    [SerializeField]
    private GameObject FillButton;
    [SerializeField]
    private GameObject StampButton;
    [SerializeField]
    private GameObject EraserButton;

    [SerializeField]
    private GameObject FunctionBarCreatorTools;
    [SerializeField]
    private GameObject FunctionBarColoringTools;
    [SerializeField]
    private GameObject SelectBarCreatorTools;
    [SerializeField]
    private GameObject SelectBarColoringTools;

    // Mandala hulplijnen
    [SerializeField]
    private GameObject MandalaCreationHelperLines;

    [SerializeField]
    private ShowExtendBar showExtendBar;

    [SerializeField]
    private ScrollRect StampScrollRect;
    /// <summary>
    /// Reset on every entry to the canvas, so ShowStampScrollExample plays its scroll at most once
    /// per visit.
    /// </summary>
    private bool StampScrollShown = false;

    [SerializeField]
    private LineDrawer lineDrawer;

    public float verspringingScrollrectBijVerwijderingRainbow;

    // ------------ //
    // PROMO STUFFS //
    // ------------ //

    [SerializeField]
    private GameObject MoreAppsButton;
    [SerializeField]
    private GameObject ReviewButton;
    [SerializeField]
    private GameObject FacebookShareAppButton;
    [SerializeField]
    private GameObject NoAdsButton;
    [SerializeField]
    private GameObject FacebookOpenPageButton;
    [SerializeField]
    private GameObject EbookIndexButton;
    [SerializeField]
    private SetPerformance setPerformance;
    [SerializeField]
    private GameObject popupReview;
    [SerializeField]
    private GameObject popupRevieClean;
    [SerializeField]
    private GameObject popupSpecificApp;
    [SerializeField]
    private GameObject popupOtherApps;
    [SerializeField]
    private Image indexBackgroundImage;

    [SerializeField]
    private Toggle homeButtonToggle;
    [SerializeField]
    private Toggle galleryButtonToggle;
    /// <summary>
    /// Mirrors the last state MakeGalleryButtonActive applied; it starts true, so an early call
    /// with true does nothing.
    /// </summary>
    private bool isGalleryButtonActive = true;

    void Start()
    {
        // Reachability is checked only once at start; the share button is not shown again if the
        // connection returns later.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            shareButton.SetActive(false);
        }

        // SetIndexPromoButtons runs next and sets MoreAppsButton's state again from the ini order
        // and reachability.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player)
        {
            MoreAppsButton.SetActive(false);
        }

        // kijk welke promo knoppen gezond moeten worden
        SetIndexPromoButtons();

        if (!SettingsTheme.IsSimpleTheme)
        {
            setIndexBackgroundImage();
        }

        // Without this subscription the canvas-to-index flow would never reach
        // SwitchToPage("index").
        PopupManager.instance.afterClosePopup += CanvasToIndexPhase2;
    }

    void Update()
    {
        // On Android the hardware back key arrives as KeyCode.Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        { // Bij het ingedrukken van de back button (op android toestel)
            handleBackButton();
        }

    }

	public void SwitchToPage(string page)
	{ 
        // Clears all three triggers first so a trigger left over from an earlier switch cannot
        // fire after the new one.
        windowNavigation.ResetTrigger("trgShowCanvas");
        windowNavigation.ResetTrigger("trgShowColoringpages");
        windowNavigation.ResetTrigger("trgShowIndex");

        CanvasBackground.Instance.checkChangedScreenHieght();
        // Keeps the old page so the index case can detect a return from the mandala creator.
        string prevActivePage = activePage;
        activePage = page;
        switch (page)
		{
		case "index":
			// Drawing is switched off so touches on the index do not paint on the hidden canvas.
			DrawerMain.instance.DrawingEnabled = false;
			windowNavigation.SetTrigger ("trgShowIndex");
			Tracking.instance.logScreen ("Index");

            // In the simple theme, after a return from the mandala creator, the home toggle is
            // restored one frame later by the coroutine below.
            setPerformance.setAnimations(page);

            // when going back from creator, set home button toggle to true again
            if (SettingsTheme.IsSimpleTheme && prevActivePage == "mandalacreator")
                StartCoroutine(ActivateColorinpageHomeScreenForSimpleThemeAfterFrame());
                
            

            break;
		case "selectcoloringpage":
                // Both select pages play the same trgShowColoringpages animation and differ only
                // in which panel, and in the simple theme which slider, is active.
                panelClearColoringPages.SetActive(true);
                panelSavedDrawings.SetActive(false);

                if (SettingsTheme.IsSimpleTheme)
                {
                    sliderClearColoringpages.SetActive(true);
                    sliderSavedDrawings.SetActive(false);
                }

                windowNavigation.SetTrigger("trgShowColoringpages");
			    Tracking.instance.logScreen ("selectPage");

                setPerformance.setAnimations(page);

            break;
		case "selectsaveddrawingpage":

                panelClearColoringPages.SetActive(false);
                panelSavedDrawings.SetActive(true);

                if (SettingsTheme.IsSimpleTheme)
                {
                    sliderClearColoringpages.SetActive(false);
                    // The saved-drawings slider is turned on only once InitColoringpageIndex
                    // reports the saved drawings as loaded.
                    if (InitColoringpageIndex.instance.SavedDrawingsLoaded)
                        sliderSavedDrawings.SetActive(true);
                }

			windowNavigation.SetTrigger ("trgShowColoringpages");
			Tracking.instance.logScreen ("gallery");

            setPerformance.setAnimations(page);

            break;
		case "canvas":
                // Shows the coloring tool bars, not the creator bars, and resets StampScrollShown
                // so the stamp scroll example can play again.
                SetGuiForMandalaCreation(false);
                StampScrollShown = false;
                ColoringGUICanvas.SetActive(true);
                windowNavigation.SetTrigger ("trgShowCanvas");
                setPerformance.doPerformanceTest(page, true, 5f);
                setPerformance.setAnimations(page);
                break;

            case "mandalacreator":
                SetGuiForMandalaCreation(true);
                ColoringGUICanvas.SetActive(true);
                windowNavigation.SetTrigger("trgShowCanvas");
                Tracking.instance.logScreen("Mandala Creator");
                setPerformance.doPerformanceTest(page, true, 5f);
                setPerformance.setAnimations(page);
                // The creator shares the canvas animation with coloring; it differs through the
                // creator GUI and this drawing mode.
                DrawerMain.instance.ChangeDrawingModeToMandalaCreator(true);
                break;
        }

    }

    /// <summary>
    /// The creator and coloring bars are always opposite to each other; the helper lines show only
    /// while creating.
    /// </summary>
    public void SetGuiForMandalaCreation(bool MandalaCreationEnabled)
    {
        FunctionBarCreatorTools.SetActive(MandalaCreationEnabled);
        SelectBarCreatorTools.SetActive(MandalaCreationEnabled);
        FunctionBarColoringTools.SetActive(!MandalaCreationEnabled);
        SelectBarColoringTools.SetActive(!MandalaCreationEnabled);
        MandalaCreationHelperLines.SetActive(MandalaCreationEnabled);
    }

    /// <summary>
    /// Must be started with StartCoroutine. It sets the stamp list to 0.13 of its horizontal range,
    /// waits 0.4 s, then sets a velocity of 8000 so the ScrollRect's inertia moves the list on its
    /// own.
    /// </summary>
    public IEnumerator ShowStampScrollExample()
    {
        if (!StampScrollShown)
        {
            StampScrollRect.normalizedPosition = new Vector2(0.13f, 0f);
            yield return new WaitForSeconds(0.4f);
            StampScrollRect.velocity = new Vector2(8000f, 0f);
            StampScrollShown = true;
        }
    }

    public IEnumerator ActivateColorinpageHomeScreenForSimpleThemeAfterFrame()
    {
        // Yielding a plain value waits one frame, so the toggles change only after the index
        // switch has been processed.
        yield return 2;
        galleryButtonToggle.isOn = false;
        homeButtonToggle.isOn = true;
    }


    /// <summary>
    /// Clears all four tool toggles, then turns on the one named by ActiveTool; an unknown name
    /// leaves all of them off. Each isOn change fires that toggle's onValueChanged listeners. The
    /// extend bar is then set through ShowExtendBar.Instance.
    /// </summary>
    public void ActivateDrawingToolButton(string ActiveTool, bool boolShowExtendBar)
    {
        if (LineButton.GetComponent<Toggle>().isOn)
            LineButton.GetComponent<Toggle>().isOn = false;

        if (StampButton.GetComponent<Toggle>().isOn)
            StampButton.GetComponent<Toggle>().isOn = false;

        if (FillButton.GetComponent<Toggle>().isOn)
            FillButton.GetComponent<Toggle>().isOn = false;

        if (EraserButton.GetComponent<Toggle>().isOn)
            EraserButton.GetComponent<Toggle>().isOn = false;




        switch (ActiveTool)
        {
            case "Line":
                LineButton.GetComponent<Toggle>().isOn = true;
                break;
            case "Stamp":
                StampButton.GetComponent<Toggle>().isOn = true;
                break;
            case "Fill":
                FillButton.GetComponent<Toggle>().isOn = true;
                break;
            case "Eraser":
                EraserButton.GetComponent<Toggle>().isOn = true;
                break;
            default:
                break;
        }

        ShowExtendBar.Instance.SetShown(boolShowExtendBar);
    }

    /// <summary>
    /// The branches are tried in priority order and only one runs per press.
    /// </summary>
    public void handleBackButton()
    {
        if (AdvertisingManager.Instance.BusyWithInterstitial)
        {
            AdvertisingManager.Instance.HandleBackButton();
        }
        else if (PopupScreen.CurrentlyOpenPopup != PopupType.none)
        {
            // A popup is open on the index after an earlier back press, so this press quits rather
            // than only closing it.
            if (activePage == "index" && CloseByBackButtonTried)
                Application.Quit();

            PopupManager.instance.CloseAllPopups();
        }
        else if (activePage == "canvas" && ShowExtendBar.Instance.IsShown)
        {
            ShowExtendBar.Instance.SetShown(false);
        }
        else if (activePage == "canvas")
        {
            // CanvasToIndex only starts leaving the canvas. activePage is set at once so further
            // back presses during the save or ad take the index branch.
            CanvasToIndex();
            activePage = "index";
        }
        else if (activePage == "selectsaveddrawingpage" || activePage == "selectcoloringpage")
        {
            SwitchToPage("index");
            activePage = "index";
        }
        else if (activePage == "mandalacreator")
        {
            // Leaving the mandala creator is left to MandalaCreator's own home-button handling.
            Singleton<MandalaCreator>.Instance.handleHomeButtonWhenCreating();
        }
        else if (activePage == "index")
        {
            if (CloseByBackButtonTried)
                Application.Quit();

            // If no promo popup opened, the app quits now; if one did, the flag makes the next
            // back press quit.
            PopupManager.instance.handlePromoPopupMoment(PromoMoment.AppClose);
            if (PopupScreen.CurrentlyOpenPopup == PopupType.none)
            {
                Application.Quit();
            }
            else
            {
                CloseByBackButtonTried = true;
            }
        }
    }

    /// <summary>
    /// Disables drawing and sets busyWithBackToIndex. Neither reachable branch switches the page
    /// itself; CanvasToIndexPhase2 does that when afterClosePopup fires.
    /// </summary>
    public void CanvasToIndex()
    {
        DrawerMain.instance.DrawingEnabled = false;

        busyWithBackToIndex = true;
        // A clean created mandala is always saved, even when BoolSaveNecessary is false.
        if (DrawerMain.instance.BoolSaveNecessary || Coloring.Instance.CurrentType == ColoringPageTypes.CleanCreatedMandala)
        {
            StartCoroutine(BackAndSave());
        }
        else if (!DrawerMain.instance.BoolSaveNecessary)
        {
            PopupManager.instance.handlePromoPopupMoment(PromoMoment.BackToCanvas);
            if (PopupScreen.CurrentlyOpenPopup == PopupType.none)
            {
                AdvertisingManager.Instance.ShowInterstitial();
            }
        }
        else
        {
            SwitchToPage("index");
            PopupManager.instance.ShowWait(false);
            busyWithBackToIndex = false;
        }
    }

    /// <summary>
    /// Shows the wait overlay and yields one frame so it can render before the save blocks. It
    /// checks the save condition again after that frame, yields once more, then offers a promo
    /// popup or, if none opened, an interstitial.
    /// </summary>
    private IEnumerator BackAndSave()
    {
        PopupManager.instance.ShowWait(true);
        yield return 1;
        if (DrawerMain.instance.BoolSaveNecessary || Coloring.Instance.CurrentType == ColoringPageTypes.CleanCreatedMandala)
        {
            SaveLoad.Instance.SaveTotalDrawing(); // savecaller toegevoegd apart door het berichtensysteem
        }

        yield return 1;        

        PopupManager.instance.handlePromoPopupMoment(PromoMoment.BackToCanvas);
        if (PopupScreen.CurrentlyOpenPopup == PopupType.none)
        {
            AdvertisingManager.Instance.ShowInterstitial();
        }
        else
        {
            // A promo popup opened, so the wait overlay is hidden to leave the popup usable.
            PopupManager.instance.ShowWait(false);
        }
    }

    /// <summary>
    /// Handler for PopupManager.afterClosePopup. It switches to the index only during the
    /// back-to-index flow and clears the flag in every case, so later popup closes leave the screen
    /// alone.
    /// </summary>
    public void CanvasToIndexPhase2()
    {
        if (busyWithBackToIndex)
        {
            SwitchToPage("index");
            PopupManager.instance.ShowWait(false);
            busyWithBackToIndex = false;
        }
        busyWithBackToIndex = false;
    }

    /// <summary>
    /// Must be started as a coroutine; the canvas is cleared one frame after the call.
    /// </summary>
    public IEnumerator ClearCanvasOnNextFrame()
    {
        yield return 1; 
        DrawerMain.instance.ClearCanvas();
    }

    /// <summary>
    /// Picks the small or large background by comparing Screen.height with
    /// SettingsTheme.smallScreenHeight; Resources.Load with "as Sprite" gives null when the asset
    /// is missing.
    /// </summary>
    private void setIndexBackgroundImage()
    {
        // kijk naar afmetingen en zet het plaatje groot of klein
        if (Screen.height < SettingsTheme.smallScreenHeight)
        {
            //klein
            indexBackgroundImage.sprite = Resources.Load("IndexImage/background-wide-clean-small", typeof(Sprite)) as Sprite;
        }
        else
        {
            //groot
            indexBackgroundImage.sprite = Resources.Load("IndexImage/background-wide-clean-large", typeof(Sprite)) as Sprite;
        }
    }


    /// <summary>
    /// Hides every promo button and works out which are eligible. It then walks the comma list
    /// buttons_on_index from the ini file in order and shows each listed, eligible button. Finally
    /// it adds fallbacks in a fixed order (review, IAP, Facebook share, more apps, Facebook page)
    /// while fewer than three are active. Example: with the list "facebookpage,moreapps" and a
    /// connection, two are active, so review is added as the third if the device is not too small.
    /// </summary>
    public void SetIndexPromoButtons()
    {
        int buttonsActive = 0;

        bool tooSmall = false;
        bool adsUnAvailable = false;
        bool fbUnAvailable = false;

        NoAdsButton.SetActive(false);
        ReviewButton.SetActive(false);
        MoreAppsButton.SetActive(false);
        FacebookShareAppButton.SetActive(false);
        FacebookOpenPageButton.SetActive(false);

        // In the simple theme the ebook button's state is left untouched.
        if (!SettingsTheme.IsSimpleTheme)
            EbookIndexButton.SetActive(false);

        // adsUnAvailable governs only the IAP (no-ads) button.
        if (!AdvertisingManager.Instance.ShowAds || Application.platform == RuntimePlatform.WP8Player)
            adsUnAvailable = true;

        // tooSmall can only become true on Android; on other platforms the review button is always
        // eligible.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (SystemInfo.systemMemorySize < SettingsIni.iniSettings.min_memory_for_review || Screen.height < SettingsIni.iniSettings.min_screenheight_for_review)
                tooSmall = true;
        }

        // Facebook share needs the app installed, at least the review memory minimum, and
        // PopupManager reporting the promo as available.
        if (!SocialManager.instance.FacebookInstalled || SystemInfo.systemMemorySize < SettingsIni.iniSettings.min_memory_for_review || !PopupManager.instance.IsPromoAvailable(PopupType.FacebookShareApp))
            fbUnAvailable = true;

        // Each entry is lower-cased and trimmed before comparing, so " Review" matches "review".
        string[] buttonsOrder = SettingsIni.iniSettings.buttons_on_index.Split(new char[] { ',' });
        foreach (string buttonstring in buttonsOrder)
        {
            if (buttonstring.ToLower().Trim() == "ebook" && Ebook.Instance.EbookAvailableForPurchase && !SettingsTheme.IsSimpleTheme)
            {
                EbookIndexButton.SetActive(true);
                Tracking.instance.logPromoPopupEvent("Show Index Button: Ebook Share App");
                buttonsActive++;
            }

            if (buttonstring.ToLower().Trim() == "facebookappshare" && !fbUnAvailable)
            {
                FacebookShareAppButton.SetActive(true);
                Tracking.instance.logPromoPopupEvent("Show Index Button: Facebook Share App");
                buttonsActive++;
            }
            // The Facebook page button has no eligibility check when listed.
            if (buttonstring.ToLower().Trim() == "facebookpage")
            {
                FacebookOpenPageButton.SetActive(true);
                Tracking.instance.logPromoPopupEvent("Show Index Button: Facebook Like");
                buttonsActive++;
            }
            if (buttonstring.ToLower().Trim() == "review" && !tooSmall)
            {
                ReviewButton.SetActive(true);
                Tracking.instance.logPromoPopupEvent("Show Index Button: Review");
                buttonsActive++;
            }
            if (buttonstring.ToLower().Trim() == "iap" && !adsUnAvailable)
            {
                NoAdsButton.SetActive(true);
                Tracking.instance.logPromoPopupEvent("Show Index Button: IAP");
                buttonsActive++;
            }
            if (buttonstring.ToLower().Trim() == "moreapps" && Application.internetReachability != NetworkReachability.NotReachable)
            {
                MoreAppsButton.SetActive(true);
                Tracking.instance.logPromoPopupEvent("Show Index Button: More Apps");
                buttonsActive++;
            }
        }

        // The three-button target applies only to these fallbacks; the ini list alone may show
        // more than three.
        if (buttonsActive < 3 && !tooSmall && !ReviewButton.activeSelf)
        {
            ReviewButton.SetActive(true);
            Tracking.instance.logPromoPopupEvent("Show Index Button: Review");
            buttonsActive++;
        }

        if (buttonsActive < 3 && !adsUnAvailable)
        {
            NoAdsButton.SetActive(true);
            Tracking.instance.logPromoPopupEvent("Show Index Button: IAP");
            buttonsActive++;
        }

        // Only one of the two Facebook buttons is added as a fallback.
        if (buttonsActive < 3 && !fbUnAvailable && !FacebookShareAppButton.activeSelf && !FacebookOpenPageButton.activeSelf)
        {
            FacebookShareAppButton.SetActive(true);
            Tracking.instance.logPromoPopupEvent("Show Index Button: Facebook Share App");
            buttonsActive++;
        }

        if (buttonsActive < 3 && !MoreAppsButton.activeSelf && Application.internetReachability != NetworkReachability.NotReachable)
        {
            MoreAppsButton.SetActive(true);
            Tracking.instance.logPromoPopupEvent("Show Index Button: More Apps");
            buttonsActive++;
        }
        // This last fallback has no connection or eligibility check, so it can fill the third slot
        // even offline.
        if (buttonsActive < 3 && !FacebookShareAppButton.activeSelf && !FacebookOpenPageButton.activeSelf)
        {
            FacebookOpenPageButton.SetActive(true);
            Tracking.instance.logPromoPopupEvent("Show Index Button: Facebook Like");
            buttonsActive++;
        }
    }


    /// <summary>
    /// Five slots; empty entries are skipped by both setters below.
    /// </summary>
    [SerializeField]
    private Image[] GuiLineTextures = new Image[5];
    public void SetLineTextures(Sprite tex)
    {
        foreach (Image lineImage in GuiLineTextures)
        {
            if (lineImage != null)
                lineImage.sprite = tex;
        }
    }

    /// <summary>
    /// The percentage becomes a uniform x/y scale (100 gives 1, 50 gives 0.5) on every line
    /// preview, and is passed unchanged to the LineDrawer.
    /// </summary>
    public void SetLineSizePercentage(int percentage)
    {
        foreach (Image lineImage in GuiLineTextures)
        {
            if (lineImage != null)
                lineImage.gameObject.transform.localScale = new Vector3(percentage / 100f, percentage / 100f, 1);
        }
        lineDrawer.LineThicknessRelativePercentage = percentage;
    }


    /// <summary>
    /// Twelve slots; empty entries are skipped.
    /// </summary>
    [SerializeField]
    private Image[] BackgroundsWhiteColorOverride = new Image[12];
    public void SetButtonbackgroundsOnWhiteColor(bool boolWhiteselected)
    {
        // When white is the selected color these backgrounds turn grey (0.7, 0.7, 0.7); otherwise
        // they return to white.
        Color ColorGroupWhiteButtonBg = new Color(0.7f, 0.7f, 0.7f);

        foreach (Image background in BackgroundsWhiteColorOverride)
        {
            if (background != null)
            {
                if (boolWhiteselected)
                    background.color = ColorGroupWhiteButtonBg;
                else
                    background.color = Color.white;

            }
        }
    }

    // gets a url to open, closes the popup and sets all review etc popups unactive
    public void OpenUrl(string URL)
    {
        // Besides CloseAllPopups, the four review and app popups are deactivated directly.
        Application.OpenURL(URL);
        PopupManager.instance.CloseAllPopups();
        popupReview.SetActive(false);
        popupRevieClean.SetActive(false);
        popupSpecificApp.SetActive(false);
        popupOtherApps.SetActive(false);
    }

    public void OpenAppStore(string packageName)
    {
        // Builds an Android store link from the target package name, with a referrer tag that
        // names this app's package.
        Application.OpenURL("market://details?id=" + packageName + "&referrer=utm_source%3DMoreAppsPopup_" + SettingsTheme.PackageName);
        PopupManager.instance.CloseAllPopups();
        popupReview.SetActive(false);
        popupRevieClean.SetActive(false);
        popupSpecificApp.SetActive(false);
        popupOtherApps.SetActive(false);
    }

    /// <summary>
    /// Returns early when the requested state is already applied. Outside the simple theme it swaps
    /// in the localized active or grey sprite and enables the Button. In the simple theme it fades
    /// the image to alpha 0.3 when inactive, forces the home toggle on, and shows the selected
    /// overlay only while active.
    /// </summary>
    public void MakeGalleryButtonActive(bool isActive)
    {
        if (isActive == isGalleryButtonActive)
            return;

        if(!SettingsTheme.IsSimpleTheme)
        { 
            foreach (object localizedObject in SettingsLocale.instance.LocalizedSprites)
            {
                if (localizedObject.GetType() == typeof(Sprite))
                {
                    Sprite localizedSprite = localizedObject as Sprite;
                    // && binds tighter than ||, so this picks "btn-gallery" when activating and
                    // "btn-gallery-grey" when deactivating; if several match, the last one wins.
                    if (isActive && localizedSprite.name == "btn-gallery" || !isActive && localizedSprite.name == "btn-gallery-grey")
                        galleryButton.GetComponent<Image>().sprite = localizedSprite;
                }
            }

            galleryButton.GetComponent<Button>().enabled = isActive;
        }
        else
        {
            if (!isActive)
            {
                galleryButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
                homeButtonToggle.isOn = true;
            }
            else
            {
                galleryButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }

            if (galleryButton.GetComponent<Toggle>().enabled != isActive)
                galleryButton.GetComponent<Toggle>().enabled = isActive;

            galleryButtonSelected.SetActive(isActive);
        }
        isGalleryButtonActive = isActive;
    }
}
