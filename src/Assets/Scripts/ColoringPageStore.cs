/*
 * Decides whether a coloring page can be opened, and whether a mandala from the creator can be
 * turned into a coloring page or saved. The decision rests on a store mode and a premium-bought
 * state, both kept in PlayerPrefs. Each Try method either runs the action at once, shows a
 * notification when offline, or opens a popup that offers a rewarded video or a purchase. Before
 * the video or purchase starts, a busy flag records which action is pending, and a refused
 * thumbnail is kept in activeThumb. ShowRewardedVideo's fallback, onRewardedVideoCompleted or
 * setPremiumBought then resumes that action and clears the flags.
 */
using UnityEngine;
using System;
using AdinCube;

public class ColoringPageStore : Singleton<ColoringPageStore>
{
    /// <summary>
    /// AddsOnly skips every gate below, while None and BuyPremium both fall through to the premium
    /// checks when premium is not bought.
    /// </summary>
    public enum StoreMode { None, AddsOnly, BuyPremium }
    private bool isPremiumEnabled = false;
    private bool isPremiumBought = false;
    private StoreMode activeStoreMode;

    /// <summary>
    /// These flags record which action a pending video or purchase should resume; the resume code
    /// checks them in the order opening, create, save.
    /// </summary>
    private bool busyWithOpeningColoringPage = false;
    private bool busyWithCreateColoringPageFromMandala = false;
    private bool busyWithSavingCreatedMandala = false;

    /// <summary>
    /// The locked thumbnail a pending video or purchase should open; setBusyWithNothing leaves it
    /// as is.
    /// </summary>
    private ColoringPageThumbnail activeThumb = null;

    [SerializeField]
    private GameObject popupCreateColoringFromMandalaPremiumContent;
    [SerializeField]
    private GameObject popupCreateColoringFromMandalaFreeContent;
    [SerializeField]
    private GameObject popupSaveColoringFromMandalaPremiumContent;
    [SerializeField]
    private GameObject popupSaveColoringFromMandalaFreeContent;

    #region Properties
    public bool IsPremiumEnabled
    {
        get { return isPremiumEnabled; }
   
    }
        
    public bool IsPremiumBought
    {
        get { return isPremiumBought; }
        // Awake only tests whether the key exists, so true writes it and false deletes it rather
        // than storing 0.
        set
        {
            isPremiumBought = value;
            if(value)
                PlayerPrefs.SetInt("isPremiumBought", 1);
            else
                PlayerPrefs.DeleteKey("isPremiumBought");
        }
    }

    public StoreMode ActiveStoreMode
    {
        get { return activeStoreMode; }
        set { activeStoreMode = value; 
        // Stored as the enum name so Awake can turn it back with Enum.Parse.
        PlayerPrefs.SetString("activeStoreMode", value.ToString());}
    }
    #endregion
  
    /// <summary>
    /// Restores persisted state; with no saved mode, activeStoreMode keeps its default None until
    /// DecideIfPremiumIsEnabled runs.
    /// </summary>
    void Awake()
    {
        if(PlayerPrefs.HasKey("isPremiumBought"))
        {
            isPremiumBought = true;
        }

        if (PlayerPrefs.HasKey("activeStoreMode"))
        {
            // Enum.Parse throws if the stored string is not a StoreMode member name.
            activeStoreMode = (StoreMode)Enum.Parse(typeof(StoreMode), PlayerPrefs.GetString("activeStoreMode"));
        }
    }

    /// <summary>
    /// Picks a mode only when none is stored, so the first choice sticks across launches; for
    /// example FirstAppStartDay 5 with PremiumAfterDay 3 gives BuyPremium, while day 2 gives
    /// AddsOnly.
    /// </summary>
    public void DecideIfPremiumIsEnabled()
    {
        if (!PlayerPrefs.HasKey("activeStoreMode"))
        {
            if (Singleton<DayTool>.Instance.FirstAppStartDay >= SettingsTheme.PremiumAfterDay)
            {
                ActiveStoreMode = StoreMode.BuyPremium;
            }
            else
            {
                ActiveStoreMode = StoreMode.AddsOnly;
            }
        }
        Tracking.instance.logPremiumFunction("Startmode: " + activeStoreMode.ToString());
    }

    public void TryLoadingColoringPage(ColoringPageThumbnail thumb)
    {
        // Clears flags left by an earlier attempt so a later video or purchase resumes only this
        // request.
        setBusyWithNothing();
        if( activeStoreMode == StoreMode.AddsOnly)
            Tracking.instance.logPremiumFunction("Try Load Coloringpage Storemode = AddsOnly ");

        else if (isPremiumBought == true)
            Tracking.instance.logPremiumFunction("Try Load Coloringpage Premium was bought ");
        else if(thumb.IsLocked == false)
            Tracking.instance.logPremiumFunction("Try Load Coloringpage Unlocked ");

        // The same three conditions as the logging above, so any one of them lets the page load
        // without a popup.
        if (thumb.IsLocked == false || isPremiumBought == true || activeStoreMode == StoreMode.AddsOnly)
        {
             Singleton<Coloring>.Instance.loadKleurplaatFromImage(thumb);
        }
        else
        {
            // Kept so the popup's video or buy path can load this page later.
            activeThumb = thumb;

            // Offline, only a notification is shown and no popup opens, so nothing becomes
            // pending.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                PopupManager.instance.ShowNotification("This is a premium coloring page. Please connect to internet..");
                Tracking.instance.logPremiumFunction("Try Load Coloringpage Locked but internet not available ");
            }
            else
            {
                PopupManager.instance.OpenPopup(PopupType.Premium);
                Tracking.instance.logPremiumFunction("Try Load Coloringpage  Show Premium Popup");
            }
        
        }
          
    }

    /// <summary>
    /// If no ad is ready, it requests one with Fetch and grants the pending action right away
    /// without a video, then clears flags and closes popups as onRewardedVideoCompleted does.
    /// </summary>
    void ShowRewardedVideo()
    {
        if (Rewarded.IsReady())
        {
            Singleton<AdvertisingManager>.Instance.ShowRewardedVideo();
        }
        else
        {
            Rewarded.Fetch();

            if (busyWithOpeningColoringPage)
            {
                Singleton<Coloring>.Instance.loadKleurplaatFromImage(activeThumb);
            }
            else if (busyWithCreateColoringPageFromMandala)
            {
                Singleton<MandalaCreator>.Instance.CreateColoringPage();
            }
            else if (busyWithSavingCreatedMandala)
            {
                Singleton<MandalaCreator>.Instance.handleYesButtonOnSavePopup();
            }
            setBusyWithNothing();
            PopupManager.instance.CloseAllPopups();
        
        }
    
    }

    #region Mandala_Creator
    public void TryCreateColoringPageFromMandala()
    {
        setBusyWithNothing();
       
        // Returns with all flags cleared and no popup when the creator has no mandala to color.
        if (Singleton<MandalaCreator>.Instance.IsMandalaAvailableForColoring == false)
        {
            return;
        }

        if (isPremiumBought == true || activeStoreMode == StoreMode.AddsOnly) 
        {

            if (activeStoreMode == StoreMode.AddsOnly)
                Tracking.instance.logPremiumFunction("Try create Mandala Storemode = AddsOnly ");
            else if (isPremiumBought == true)
                Tracking.instance.logPremiumFunction("Try Create Mandala Premium was bought ");


            // show free Mandala create popup
            popupCreateColoringFromMandalaFreeContent.SetActive(true);
            popupCreateColoringFromMandalaPremiumContent.SetActive(false);
            PopupManager.instance.OpenPopup(PopupType.MakeColoringpageOfMandala);
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupManager.instance.ShowNotification("This is a premium feature. Please connect to internet..");
            Tracking.instance.logPremiumFunction("Try create Mandala but internet not available ");
            return;
        }
        else
        {
            // The same popup type is used in both branches; only which content child is active
            // differs.
            popupCreateColoringFromMandalaFreeContent.SetActive(false);
            popupCreateColoringFromMandalaPremiumContent.SetActive(true);
            PopupManager.instance.OpenPopup(PopupType.MakeColoringpageOfMandala);
            Tracking.instance.logPremiumFunction("Try create Mandala Show Premium Popup");
        }

       
    }

    public void TrySaveCreatedMandala()
    {
        setBusyWithNothing();
        if (isPremiumBought == true || activeStoreMode == StoreMode.AddsOnly)
        {
            // show free Mandala save popup
            popupSaveColoringFromMandalaFreeContent.SetActive(true);
            popupSaveColoringFromMandalaPremiumContent.SetActive(false);
            PopupManager.instance.OpenPopup(PopupType.SaveMandalaGoingHome);   
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
          // Offline saving takes the same path as the popup's No button, with no notification,
          // unlike the create path.
          Singleton<MandalaCreator>.Instance.handleNoButtonOnSavePopup();
        }
        else
        {
            popupSaveColoringFromMandalaFreeContent.SetActive(false);
            popupSaveColoringFromMandalaPremiumContent.SetActive(true);
            PopupManager.instance.OpenPopup(PopupType.SaveMandalaGoingHome);
        }

    }
    #endregion

    #region Video_Ads
    public void ShowRewardeVideoForLoadingColoringpage()
    {
        // Sets a flag without clearing the others, so it relies on the preceding Try call having
        // run setBusyWithNothing.
        busyWithOpeningColoringPage = true;
        Tracking.instance.logPremiumFunction("Show Rewarde Video for loading coloringpage");
        ShowRewardedVideo();
    }

    public void ShowRewardeVideoForCreateColoringFromMandala()
    {
        Tracking.instance.logPremiumFunction("Show Rewarde Video for Creating Coloring Page");
        busyWithCreateColoringPageFromMandala = true;

        ShowRewardedVideo();
    }

    public void ShowRewardeVideoForSaveColoringFromMandala()
    {
        Tracking.instance.logPremiumFunction("Show Rewarded Video for Saving own Mandala");
        busyWithSavingCreatedMandala = true;
        ShowRewardedVideo();
    }
        /// <summary>
        /// Closes popups before resuming so the resumed action starts with no popup open; opening a
        /// page also needs activeThumb to be non-null.
        /// </summary>
        public void onRewardedVideoCompleted()
        {
            Tracking.instance.logPremiumFunction("Rewarded video completed");

        PopupManager.instance.CloseAllPopups();

        if (activeThumb != null  && busyWithOpeningColoringPage)
        {
            Singleton<Coloring>.Instance.loadKleurplaatFromImage(activeThumb);
        }
        else if (busyWithCreateColoringPageFromMandala)
        {
            Singleton<MandalaCreator>.Instance.CreateColoringPage();
        }
        else if (busyWithSavingCreatedMandala)
        {
            Singleton<MandalaCreator>.Instance.handleYesButtonOnSavePopup();
        }

        // Clearing here means a second completion callback for the same video resumes nothing.
        setBusyWithNothing();
        }
    #endregion

    #region Premium_Handle
    /// <summary>
    /// Each buy method clears the flags, sets exactly one, then starts the purchase;
    /// setPremiumBought(true) resumes that action.
    /// </summary>
    public void buyPremiumFromOpenColoringPage()
    {
        Tracking.instance.logPremiumFunction("Pushed buy premium for opening coloring page");
        setBusyWithNothing();
        busyWithOpeningColoringPage = true;
        Singleton<IapStore>.Instance.PurchaseNoAds();
           
     }

    public void buyPremiumFromCreateColoringPageFromCreator()
    {
        Tracking.instance.logPremiumFunction("Pushed buy premium for creating own coloring page");
        setBusyWithNothing();
        busyWithCreateColoringPageFromMandala = true;
       Singleton<IapStore>.Instance.PurchaseNoAds();
    }

    public void buyPremiumFromSaveColoringPageFromCreator()
    {
        Tracking.instance.logPremiumFunction("Pushed buy premium for saving own coloring page");
        setBusyWithNothing();
        busyWithSavingCreatedMandala = true;
        Singleton<IapStore>.Instance.PurchaseNoAds();
    }
    #endregion

    /// <summary>
    /// Resets only the three flags; activeThumb and the premium state stay unchanged.
    /// </summary>
    public void setBusyWithNothing()
    {
        busyWithOpeningColoringPage = false;
        busyWithCreateColoringPageFromMandala = false;
        busyWithSavingCreatedMandala = false;
    }

    public void setPremiumBought(bool bought)
    {
        // Acts only on the change from not bought to bought; a repeated true or any false does
        // nothing here and never resets isPremiumBought.
        if(isPremiumBought == false && bought == true )
        {
            IsPremiumBought = true;
            // Unlocks every page at once, so later TryLoadingColoringPage calls see IsLocked
            // false.
            InitColoringpageIndex.instance.LockAllColoringPages(false);
            PopupManager.instance.CloseAllPopups();
            
                if (busyWithOpeningColoringPage && activeThumb != null )
                {
                    Tracking.instance.logPremiumFunction("Premium bought while Opening Coloring Page");
                    Singleton<Coloring>.Instance.loadKleurplaatFromImage(activeThumb);
                }
                else if (busyWithCreateColoringPageFromMandala )
                {
                    Tracking.instance.logPremiumFunction("Premium bought while Creating coloring page");
                    Singleton<MandalaCreator>.Instance.CreateColoringPage();
                }
                else if (busyWithSavingCreatedMandala)
                {
                    Tracking.instance.logPremiumFunction("Premium bought while Saving own coloring page");
                    Singleton<MandalaCreator>.Instance.handleYesButtonOnSavePopup();

                }
        }
        // Runs on every path, so a false or repeated purchase result drops whatever action was
        // pending.
        setBusyWithNothing();
    }
}
