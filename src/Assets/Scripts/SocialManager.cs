using UnityEngine;

public class SocialManager : MonoBehaviour {

	static SocialManager _instance;
	public static SocialManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<SocialManager>();
			}
			return _instance;
		}
	}

	[SerializeField] private SpriteSwap galleryFacebookButtonSwap;
	[SerializeField] private SpriteSwap galleryTwitterButtonSwap;
	[SerializeField] private SpriteSwap galleryWhatsappButtonSwap;
	[SerializeField] private SpriteSwap galleryEmailButtonSwap;
	[SerializeField] private SpriteSwap galleryOtherButtonSwap;

	[SerializeField] public GameObject facebookButton;
	[SerializeField] public GameObject twitterButton;
	[SerializeField] public GameObject whatsappButton; //used to check app availability
	[SerializeField] public GameObject galleryFacebookButton;
	[SerializeField] public GameObject galleryTwitterButton;
	[SerializeField] public GameObject galleryWhatsappButton; //used to check app availability

	private bool facebookInstalled; //used in the PopupManager and index button to check if the fb promo has to be activated

	public bool FacebookInstalled
	{
		get { return facebookInstalled; }

	}
		

	void Awake()
	{
		if (PlayerPrefs.GetInt("FBInstalled") == 1)
		{
			facebookInstalled = true;
		}
		Sharing.Initialize();
		initSharePopup();
	}

	// Use this for initialization
	void Start () {
	}

	public void ShareAppOnFacebook()
	{
		PopupManager.instance.SetDontAsk(PopupType.FacebookShareApp);
		if (facebookInstalled)
		{
			Sharing.ShareTextOnAndroidWithMethod(SettingsTheme.AppHttpUrl + "&lang=" + SettingsLocale.LanguageCode + "&method=facebook", sharingMethods.Facebook);
			Tracking.instance.logShareEvent("Facebook: app promotion sharing opened");
			WindowManager.instance.SetIndexPromoButtons();
		}
		else
		{
			OpenFacebookPage();
			Tracking.instance.logShareEvent("Facebook: directed to Facebook page");
		}
		PopupManager.instance.ClosePopup(PopupType.FacebookShareApp);
	}

	private void initSharePopup()
	{
#if UNITY_ANDROID
		if (Sharing.IsPackageInstalledOnAndroid(sharingMethods.Facebook))
		{
			facebookButton.SetActive(true);
			galleryFacebookButton.SetActive(true);
			facebookInstalled = true;
			WindowManager.instance.SetIndexPromoButtons();
			PlayerPrefs.SetInt("FBInstalled", 1);
		}
		else
		{
			PopupManager.instance.RemovePromoFromAvailableList(PopupType.FacebookShareApp);
		}
		if (Sharing.IsPackageInstalledOnAndroid(sharingMethods.Twitter))
		{
			twitterButton.SetActive(true);
			galleryTwitterButton.SetActive(true);
		}
		if (Sharing.IsPackageInstalledOnAndroid(sharingMethods.Whatsapp))
		{
			whatsappButton.SetActive(true);
			galleryWhatsappButton.SetActive(true);
		}
#endif
	}

	public void OpenFacebookPage()
	{
		if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
		{
			UnityEngine.Application.OpenURL("http://facebook.com/examplebrandpage");
		}
		else
		{
			UnityEngine.Application.OpenURL("http://www.facebook.com/examplebrandpage");
		}
	}

#if UNITY_ANDROID
	public void ShareImageFromGallery(string mode)
	{
		if(mode == "all")
		{
			if(SettingsTheme.IsSimpleTheme)
			{
				galleryOtherButtonSwap.SetActive(true);
			}
			Sharing.ShareImageFileOnAndroidWithMethod(SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, ColoringPageThumbnail.activeThumbnail.ColoringPageName + "_share.png", sharingMethods.General);
		}
		else if(mode == "face")
		{
			if(SettingsTheme.IsSimpleTheme)
			{
				galleryFacebookButtonSwap.SetActive(true);
			}
			Sharing.ShareImageFileOnAndroidWithMethod(SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, ColoringPageThumbnail.activeThumbnail.ColoringPageName + "_share.png", sharingMethods.Facebook);
		}
		else if(mode == "mail")
		{
			if(SettingsTheme.IsSimpleTheme)
			{
				galleryEmailButtonSwap.SetActive(true);
			}
			Sharing.ShareImageFileOnAndroidWithMethod(SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, ColoringPageThumbnail.activeThumbnail.ColoringPageName + "_share.png", sharingMethods.Email);
		}
		else if(mode == "twit")
		{
			if(SettingsTheme.IsSimpleTheme)
			{
				galleryTwitterButtonSwap.SetActive(true);
			}
			Sharing.ShareImageFileOnAndroidWithMethod(SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, ColoringPageThumbnail.activeThumbnail.ColoringPageName + "_share.png", sharingMethods.Twitter);
		}
		else if(mode == "whatsapp")
		{
			if(SettingsTheme.IsSimpleTheme)
			{
				galleryWhatsappButtonSwap.SetActive(true);
			}
			Sharing.ShareImageFileOnAndroidWithMethod(SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, ColoringPageThumbnail.activeThumbnail.ColoringPageName + "_share.png", sharingMethods.Whatsapp);
		}
	}
#endif
}
