/*
 * Drives the app's ads. On Start it sets up the interstitial SDK, fetches a rewarded video and
 * shows a bottom banner; the banner and interstitials are held back once the premium key is in
 * PlayerPrefs. ShowInterstitial either shows a preloaded interstitial and sets
 * busyWithInterstitial, or goes straight on to the index. OnAppLovinInterstitialClosed, also
 * reached through HandleBackButton, clears that flag, preloads the next interstitial and then goes
 * on to the index. A completed rewarded video fetches the next one and tells the coloring page
 * store.
 */
using UnityEngine;
using AdinCube;

public class AdvertisingManager : Singleton<AdvertisingManager>
{
    // banner of about 50dp, in thousandths of the screen height
    private const int bannerHeight = 80;

    public RectTransform GUIContainer;

    private bool busyWithInterstitial = false;
    private float secondsBetweenInterstitials;
    private float secondsBeforeFirstInterstitial;
    /// <summary>
    /// -1 means no interstitial has been shown yet, so only the delay before the first one applies.
    /// </summary>
    private float lastInterstitialTime = -1;

    #region Properties
    public bool ShowAds
    {
        // Only the presence of the key counts; its stored value is never read.
        get { return !PlayerPrefs.HasKey("isPremiumBought"); }
    }

    public bool BusyWithInterstitial
    {
        get { return busyWithInterstitial; }
    }
    #endregion

    void Start()
    {
        AppLovin.SetUnityAdListener(FindObjectOfType<appLovinEventHandler>().gameObject.name);
        AppLovin.InitializeSdk();
        initInterstitials();

        Rewarded.SetEventListener(new RewardedListener());
        Rewarded.Fetch();
        showBanner(true);
    }

    #region Banner
    public int GetBannerHeight()
    {
        return ShowAds ? bannerHeight : 0;
    }

    public void setGUIContainerForBannerHeight()
    {
        if (GUIContainer != null)
            GUIContainer.anchorMin = new Vector2(GUIContainer.anchorMin.x, GetBannerHeight() / 1000f);
    }

    public void showBanner(bool show)
    {
        if (show && ShowAds)
            Banner.Show(Banner.Position.Bottom);
        else
            Banner.Hide();
    }
    #endregion

    #region Interstitials
    public void initInterstitials()
    {
        secondsBetweenInterstitials = SettingsIni.iniSettings.seconds_between_interstitials;
        secondsBeforeFirstInterstitial = SettingsIni.iniSettings.seconds_before_first_video_ad;
        AppLovin.PreloadInterstitial();
    }

    // Going back to the index: an interstitial when allowed, the way on when it closes (or at once without one)
    public void ShowInterstitial()
    {
        // Example: with 60 s before the first and 120 s between, a call at 50 s is refused and one
        // at 70 s is allowed. After a show at 70 s, the next is allowed from 190 s. Time.time is
        // game time since start.
        bool allowed = Time.time >= secondsBeforeFirstInterstitial &&
            (lastInterstitialTime < 0 || Time.time - lastInterstitialTime >= secondsBetweenInterstitials);

        if (ShowAds && allowed && AppLovin.HasPreloadedInterstitial())
        {
            // Set before the show so the close callback knows the close belongs to this call;
            // without it OnAppLovinInterstitialClosed returns early and the step to the index
            // never runs.
            busyWithInterstitial = true;
            lastInterstitialTime = Time.time;
            Tracking.instance.logAdvertisingevent("Show interstitial");
            AppLovin.ShowInterstitial();
        }
        else
        {
            WindowManager.instance.CanvasToIndexPhase2();
        }
    }

    public void OnAppLovinInterstitialClosed()
    {
        // Stops a second close, such as the back button after the SDK's own close event, from
        // running the index step twice.
        if (!busyWithInterstitial)
            return;

        busyWithInterstitial = false;
        AppLovin.PreloadInterstitial();
        WindowManager.instance.CanvasToIndexPhase2();
        PopupManager.instance.handlePromoPopupMoment(PromoMoment.InterstitialClose);
    }

    public void HandleBackButton()
    {
        OnAppLovinInterstitialClosed();
    }
    #endregion

    #region Video_Ads
    public void ShowRewardedVideo()
    {
        Rewarded.Show();
    }

    private class RewardedListener : AdinCubeRewardedEventListener
    {
        public override void OnAdCompleted()
        {
            Rewarded.Fetch();
            ColoringPageStore.Instance.onRewardedVideoCompleted();
        }
    }
    #endregion
}
