/*
 * Seeds tuning values (popup choices, ad timings, review thresholds, package names) into
 * PlayerPrefs, loads them into a shared static IniSettings, and fetches an XML replacement from a
 * web service when the stored copy is older than its own refresh interval. Awake writes defaults
 * if needed, copies every key into iniSettings, then decides whether to start the coroutine. The
 * coroutine validates the downloaded XML, overwrites iniSettings and PlayerPrefs, stamps the fetch
 * time, and then tells the popup, window, advertising and sharing code to re-read the values.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class SettingsIni : MonoBehaviour {

	
	/// <summary>
	/// Static so other classes can read current values without a reference to this component. The
	/// coroutine replaces the whole object, so code that kept the old instance does not see the
	/// update.
	/// </summary>
	public static IniSettings iniSettings = new IniSettings();
	public SettingsTheme themeSettings;
	public WindowManager windowManager;
	/// <summary>
	/// Set when defaults were just written, which forces a fetch regardless of the age check.
	/// </summary>
	private bool updateNeeded = false;

	[SerializeField]
	bool testMode = false;

	void Awake() {

		// GetFloat returns 0 for a missing key, so a device with no stored fetch time gets
		// defaults. A missing interval key or testMode also triggers them. The seeded configUpdate
		// of 0 makes the refresh threshold zero.
		if (PlayerPrefs.GetFloat("lastConfigUpdate") == 0 || testMode || !PlayerPrefs.HasKey("seconds_between_interstitials")) {
			PlayerPrefs.SetInt("configUpdate", 0);
			PlayerPrefs.SetInt("start_delay", 3);
			PlayerPrefs.SetInt("start_freq", 2);
            PlayerPrefs.SetString("popup_at_start", "Review");
            PlayerPrefs.SetString("popup_at_back_to_index", "none");
            PlayerPrefs.SetString("popup_at_app_close", "SpecificApp");                 
            PlayerPrefs.SetString("popup_at_interstitial_close", "none");
            PlayerPrefs.SetString("popup_at_back_from_opened_ad", "NoAdsPromo");
            PlayerPrefs.SetInt("min_seconds_before_first_promoscreen", 1);
			PlayerPrefs.SetInt("min_seconds_between_promoscreens", 1);
			PlayerPrefs.SetString("buttons_on_index", "review,iap,facebookappshare");
            PlayerPrefs.SetString("specific_app_packagename", "com.telvafen.mandala");
			PlayerPrefs.SetInt("min_memory_for_review", 900);
			PlayerPrefs.SetInt("min_screenheight_for_review", 700);
			PlayerPrefs.SetInt("use_superawesome_banner", 0);
			PlayerPrefs.SetInt("seconds_before_first_video_ad", 480);
			PlayerPrefs.SetInt("seconds_between_interstitials", 20);
			PlayerPrefs.SetString("languages_limited_experience", "");
			PlayerPrefs.SetString("puzzle_package_name", "com.raldavel.jigsaw");
			updateNeeded = true;
		}

		// Reads back every key, whether just seeded or stored by an earlier fetch, so iniSettings
		// matches PlayerPrefs from here on.
		iniSettings.configUpdate = PlayerPrefs.GetInt("configUpdate");
		iniSettings.start_delay = PlayerPrefs.GetInt("start_delay");
		iniSettings.start_freq = PlayerPrefs.GetInt("start_freq");
		iniSettings.popup_at_start = PlayerPrefs.GetString("popup_at_start");
        iniSettings.popup_at_back_to_index = PlayerPrefs.GetString("popup_at_back_to_index");
        iniSettings.popup_at_app_close = PlayerPrefs.GetString("popup_at_app_close");
        iniSettings.popup_at_interstitial_close = PlayerPrefs.GetString("popup_at_interstitial_close");
        iniSettings.popup_at_back_from_opened_ad = PlayerPrefs.GetString("popup_at_back_from_opened_ad");
        iniSettings.min_seconds_before_first_promoscreen = PlayerPrefs.GetInt("min_seconds_before_first_promoscreen");
		iniSettings.min_seconds_between_promoscreens = PlayerPrefs.GetInt("min_seconds_between_promoscreens");
		iniSettings.buttons_on_index = PlayerPrefs.GetString("buttons_on_index");
        iniSettings.specific_app_packagename = PlayerPrefs.GetString("specific_app_packagename");
        iniSettings.min_memory_for_review = PlayerPrefs.GetInt("min_memory_for_review");
		iniSettings.min_screenheight_for_review = PlayerPrefs.GetInt("min_screenheight_for_review");
		iniSettings.use_superawesome_banner = PlayerPrefs.GetInt("use_superawesome_banner");
		iniSettings.seconds_before_first_video_ad = PlayerPrefs.GetInt("seconds_before_first_video_ad");
		iniSettings.seconds_between_interstitials = PlayerPrefs.GetInt("seconds_between_interstitials");
		iniSettings.languages_limited_experience = PlayerPrefs.GetString("languages_limited_experience");
		iniSettings.puzzle_package_name = PlayerPrefs.GetString("puzzle_package_name");

		// ToOADate counts days while configUpdate counts hours, hence the division by 24f. Using a
		// float keeps 12 hours at 0.5 instead of integer 0. Example: configUpdate 12 and a last
		// fetch 0.6 days ago gives 0.6 > 0.5, so a fetch starts.
		if (updateNeeded || ((float) System.DateTime.Now.ToOADate() - PlayerPrefs.GetFloat("lastConfigUpdate")) > iniSettings.configUpdate/24f) {
			// In test mode, defaults are rewritten on every launch and nothing is fetched.
			if (!testMode)
				StartCoroutine (UpdateSettingsFromWebService ());
		}
	}

	IEnumerator UpdateSettingsFromWebService() {

		bool validXML = true;
		string url = "https://settings.example/appsettings8/?id=" + SettingsTheme.PackageName;

		WWW www = new WWW(url);
		// Waits until the request completes. The text is read before Dispose releases the request.
		yield return www;
		string xml = www.text;
		www.Dispose();
        try
        {
            // Only checks that the response parses. On any exception nothing is stored and
            // lastConfigUpdate keeps its old value, so a later launch tries again.
            IniSettings test = Deserialize<IniSettings>(xml);
        }
        catch (System.Exception e)
        {
            print("Unitytest: malformed XML " + e.Message);
            validXML = false;
        }

        if(validXML) {
		
            // Each field is persisted so the next Awake loads the fetched values even without a
            // connection.
            iniSettings = Deserialize<IniSettings>(xml);
            PlayerPrefs.SetInt("configUpdate", iniSettings.configUpdate);
			PlayerPrefs.SetInt("start_delay", iniSettings.start_delay);
			PlayerPrefs.SetInt("start_freq", iniSettings.start_freq);
			PlayerPrefs.SetString("popup_at_start", iniSettings.popup_at_start);
            PlayerPrefs.SetString("popup_at_back_to_index", iniSettings.popup_at_back_to_index);
            PlayerPrefs.SetString("popup_at_app_close", iniSettings.popup_at_app_close);
            PlayerPrefs.SetString("popup_at_interstitial_close", iniSettings.popup_at_interstitial_close);
            PlayerPrefs.SetString("popup_at_back_from_opened_ad", iniSettings.popup_at_back_from_opened_ad);
            PlayerPrefs.SetInt("min_seconds_before_first_promoscreen", iniSettings.min_seconds_before_first_promoscreen);
			PlayerPrefs.SetInt("min_seconds_between_promoscreens", iniSettings.min_seconds_between_promoscreens);
            PlayerPrefs.SetString("buttons_on_index", iniSettings.buttons_on_index);
            PlayerPrefs.SetString("specific_app_packagename", iniSettings.specific_app_packagename);
            PlayerPrefs.SetInt("min_memory_for_review", iniSettings.min_memory_for_review);
			PlayerPrefs.SetInt("min_screenheight_for_review", iniSettings.min_screenheight_for_review);
			PlayerPrefs.SetInt("use_superawesome_banner", iniSettings.use_superawesome_banner);
			PlayerPrefs.SetInt("seconds_before_first_video_ad", iniSettings.seconds_before_first_video_ad);
			PlayerPrefs.SetInt("seconds_between_interstitials", iniSettings.seconds_between_interstitials);
			PlayerPrefs.SetString("languages_limited_experience", iniSettings.languages_limited_experience);
			PlayerPrefs.SetString("puzzle_package_name", iniSettings.puzzle_package_name);
			
			print("inisettings SettingsIni.iniSettings.seconds_between_interstitials: " + iniSettings.seconds_between_interstitials);
			PlayerPrefs.SetFloat("lastConfigUpdate", (float) System.DateTime.Now.ToOADate());
            // Runs after iniSettings is replaced, so each consumer reads the new values.
            PopupManager.instance.SetSpecificAppPopup();
            WindowManager.instance.SetIndexPromoButtons();
            AdvertisingManager.Instance.initInterstitials();
            Sharing.SetPuzzlePackage();
        }
	}

	/// <summary>
	/// Throws on malformed input instead of returning default(T). The coroutine relies on that
	/// exception to reject bad XML.
	/// </summary>
	public static T Deserialize<T>(string xml) {
		T obj = default(T);
		XmlSerializer ser = new XmlSerializer(typeof(T));
		XmlReaderSettings settings = new XmlReaderSettings();
		// DTDs are refused and no resolver is set, so a document with a DOCTYPE fails to parse and
		// no external entities are loaded.
		settings.DtdProcessing = DtdProcessing.Prohibit;
		settings.XmlResolver = null;
		using (TextReader reader = new StringReader(xml)){
			using (XmlReader xmlReader = XmlReader.Create(reader, settings)) {
				obj = (T)ser.Deserialize(xmlReader);
			}
		}
		return obj;
	}

	
}
