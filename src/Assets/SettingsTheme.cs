/*
 * Holds the app's fixed configuration as static values behind getter-only properties, so any code
 * can read them through the class without an instance. It also holds the coloring-page lists and
 * the release-batch tables. The only static that the shown code changes at runtime is appName,
 * which Awake fills from the device language. Awake also copies identity and tracking settings
 * into the serialized analytics component, so that component must be assigned in the scene. Start
 * then optionally shows two scene objects. The statics live on the type, so they keep their values
 * however many SettingsTheme components exist, and the last Awake to run decides appName.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsTheme : MonoBehaviour {
    /// <summary>
    /// Must be linked in the inspector: Awake writes four fields on it and fails with an
    /// unassigned-reference error if it is missing.
    /// </summary>
    [SerializeField]
    private GoogleAnalyticsV4 GoogleAnalytics;
    private string GoogleAnalyticsAndroidKey = "YOUR_GA_ANDROID_TRACKING_ID";
    private string GoogleAnalyticsIosKey = "";

    /// <summary>
    /// Each setting below follows one pattern: a private static field read through a getter-only
    /// static property. Other classes cannot change these values, so a new value means editing the
    /// initializer here.
    /// </summary>
    private static bool isSimpleTheme = false;
    public static bool IsSimpleTheme { get { return isSimpleTheme; } }

    private static string packageName = "com.color.mandala";
    public static string PackageName { get { return packageName; } }

    /// <summary>
    /// Inspector toggle read once in Start; when it is false, the two objects keep whatever active
    /// state the scene gave them.
    /// </summary>
    public bool useVanesBoy = true;
    public GameObject vanes, boy;

    private static bool useComplexColorbar = true;
    public static bool UseComplexColorbar { get { return useComplexColorbar; } }

    private static int ebookID = 1;
    public static int EbookID { get { return ebookID; } }

    private static bool isEbookAvailable = true;
    public static bool IsEbookAvailable { get { return isEbookAvailable; } }

    private static bool offerLimitedExperience = true;
    public static bool OfferLimitedExperience { get { return offerLimitedExperience; } }

    private static float premiumAfterDay = 400000000;
    public static float PremiumAfterDay { get { return premiumAfterDay; } }

    /// <summary>
    /// Static initializers run in textual order, so packageName must stay declared above these two
    /// lines. If it were moved below, it would still be null here, and both URLs would end right
    /// after "id=" or "app=".
    /// </summary>
    private static string appMarketUrl = "market://details?id=" + packageName;
    private static string appHttpUrl = "http://appstore.paintbox.example/?app=" + packageName;
    public static string AppMarketUrl { get { return appMarketUrl; } }
    public static string AppHttpUrl { get { return appHttpUrl; } }

    /// <summary>
    /// Awake rewrites this from the device language, so any read made before a SettingsTheme has
    /// woken gets this initializer value instead of a translated name.
    /// </summary>
    private static string appName = "";
    public static string AppName { get { return appName; } }

    private static bool useAdColony = true;
    public static bool UseAdColony { get { return useAdColony; } }

    private static string adColonyAppID = "YOUR_ADCOLONY_APP_ID";
    private static string adColonyZoneID = "YOUR_ADCOLONY_ZONE_ID";

    /// <summary>
    /// Reading useSuperAwesome here, above its declaration, is fine: the property body runs only
    /// when called, after every static field has been initialized.
    /// </summary>
    public static bool UseSuperAwesome { get { return useSuperAwesome; } }

    private static bool showBanner = true;

    private static bool enforceCoppa = true;

    public static string AdColonyAppID { get { return adColonyAppID; } }

    public static string AdColonyZoneID { get { return adColonyZoneID; } }

    public static bool ShowBanner { get { return showBanner; } }

    public static bool EnforceCoppa { get { return enforceCoppa; } }

    private static string adinCubeID = "YOUR_ADINCUBE_APP_KEY";

    public static string AdinCubeID { get { return adinCubeID; } }

    private static bool useSuperAwesome = true;

    private static int superAwesomeSmallBannerID = 30143;
    private static int superAwesomeLargeBannerID = 30144;
    private static int superAwesomeSmallInterstitialID = 30145;
    private static int superAwesomeLargeInterstitialID = 30146;
    private static int superAwesomeVideoID = 32559;

    public static int SuperAwesomeSmallBannerID { get { return superAwesomeSmallBannerID; } }
    public static int SuperAwesomeLargeBannerID { get { return superAwesomeLargeBannerID; } }
    public static int SuperAwesomeSmallInterstitialID { get { return superAwesomeSmallInterstitialID; } }
    public static int SuperAwesomeLargeInterstitialID { get { return superAwesomeLargeInterstitialID; } }
    public static int SuperAwesomeVideoID { get { return superAwesomeVideoID; } }

    /// <summary>
    /// The ten-slot array only sizes the field on a newly added component; once the scene is saved,
    /// Unity loads the serialized array from the inspector in its place.
    /// </summary>
    public Sprite[] ColoringPageSort = new Sprite[10];

    private static bool doShowZoomExplain = true;
    public static bool DoShowZoomExplain { get { return doShowZoomExplain; } }

    private static bool doCollectAnalytics = true;
    public static bool DoCollectAnalytics { get { return doCollectAnalytics; } }

    /// <summary>
    /// Unlike the settings above, these two values and the page lists below are public,
    /// non-readonly fields, so any class can reassign them at runtime.
    /// </summary>
    public static int smallScreenHeight = 900;
    public static int maxColoringPagesOnSmallScreenHeight = 59;
    /// <summary>
    /// The array opens with every page listed in ColoringPagesInBatch, grouped by batch from 5 down
    /// to 1, before the pages that have no batch. The two collections share these exact strings, so
    /// a page renamed here must also be renamed in that dictionary.
    /// </summary>
    public static string[] sortedColoringPages =
        { "Mira_Flowers_c8_exp-01",
          "Mira_Flowers_c9_exp-01", "Tessa_1_ME4-01",
          "Tessa_1_MM4-01", "Tessa_1_MM14-01", "Tessa_1_MC2-01", "OlgaMarkova_animals_medium1-01",
          "OlgaMarkova_animals_medium6-01", "Tessa_Animals_AM4-01", "Tessa_Animals_AM9-01", "Tessa_Animals_AM12-01",
          "Irina_Kovalenko_3_medium_11-01", "Irina_Kovalenko_3_medium_19-01", "Irina_Kovalenko_3_medium_22-01",
          "Irina_Kovalenko_3_simple_2-01", "Irina_Kovalenko_3_simple_18-01", "Irina_Kovalenko_3_simple_21-01",
          "Tessa_1_MC4-01", "Tessa_1_MC8-01", "Tessa_1_MM17-01", "Tessa_1_ME9-01", "Tessa_1_ME5-01",
          "OlgaMarkova_animals_complex1-01", "OlgaMarkova_animals_complex10-01", "OlgaMarkova_animals_complex16-01",
          "Tessa_Animals_CM3-01", "Tessa_Animals_CM8-01",

          "Olga_Markova_simple1-01", "Olga_Markova_simple2-01",
          "Olga_Markova_medium1-01", "OlgaMarkova_animals_complex8-01",
          "Tessa_Animals_CM5-01", "Tessa_Animals_CM2-01", "Tessa_Animals_CM7-01",
          "Olga_Markova_medium2-01",
          "Olga_Markova_complex2-01", "Olga_Markova_complex1-01",

          "OlgaMarkova_animals_complex5-01", "OlgaMarkova_animals_complex4-01",
          "OlgaMarkova_animals_complex6-01", "OlgaMarkova_animals_complex7-01",
          "Tessa_Animals_CM9-01",

          "Irina_Kovalenko_mandala_simple-01",
          "Irina_Kovalenko_mandala_simple1-01", "Irina_Kovalenko_mandala_medium-01",
          "Irina_Kovalenko_mandala_medium2-01",
          "Tessa_Brandt_MandalaC1-01", "Tessa_Brandt_MandalaC2-01",
          "Tessa_Brandt_MandalaE1-01", "Tessa_Brandt_MandalaE2-01",
          "Tessa_Brandt_MandalaM1-01", "Tessa_Brandt_MandalaM2-01",
          "Tessa_Animals_AM8-01", "Tessa_Animals_CM1-01", "Tessa_Animals_CM6-01",
          "Tessa_Animals_AM14-01", "Tessa_Animals_AM15-01",

          "ravi_mehta_m_1-01", "ravi_mehta_m_6-01", "ravo_mehta_m_2-01",
          "MandalaANDCaricature_Illustration_m1-01", "MandalaANDCaricature_Illustration_m2-01",
          "MandalaANDCaricature_Illustration_s1-01",
          "MandalaANDCaricature_Illustration_s2-01",

          "Irina_Kovalenko_MANDALA_COMPLEX1-01", "Irina_Kovalenko_MANDALA_COMPLEX2-01",
          "MandalaANDCaricature_Illustration_L1-01", "MandalaANDCaricature_Illustration_L2-01"
        };

    /// <summary>
    /// The empty initializer means this array holds no names until some code assigns a new array to
    /// this public field.
    /// </summary>
    public static string[] unlockedColoringPages =
        {
        };

    /// <summary>
    /// Many entries here do not appear in sortedColoringPages, so this list is not a subset of it.
    /// Being a plain array, it accepts repeated names without error at initialization, unlike the
    /// dictionary keys below.
    /// </summary>
    public static string[] notSuitedForSmallScreensColoringPages =
        {
            "Irina_Kovalenko_MANDALA_COMPLEX1-01", "Irina_Kovalenko_MANDALA_COMPLEX2-01", "Olga_Markova_complex2-01", "Olga_Markova_complex1-01",

            "MandalaANDCaricature_Illustration_L1-01", "MandalaANDCaricature_Illustration_L2-01",
            "Tessa_Brandt_MandalaC1-01", "Tessa_Brandt_MandalaC2-01", "Olga_Markova_medium1-01", "Olga_Markova_medium2-01",
            "Irina_Kovalenko_mandala_medium-01", "Irina_Kovalenko_mandala_medium2-01",

            "ravi_mehta_m_6-01",
            "rvai_mehta_m_5-01",

            "ravi_mehta_m_4-01", "MandalaANDCaricature_Illustration_m1-01", "MandalaANDCaricature_Illustration_m2-01",
            "Irina_Kovalenko_mandala_simple-01", "Irina_Kovalenko_simple_2",

            "Irina_Kovalenko_medium_20", "Irina_Kovalenko_medium_19", "Irina_Kovalenko_medium_15", "Irina_Kovalenko_medium_13_adjusted",
            "Irina_Kovalenko_medium_11", "medium12-01-olga", "Irina_Kovalenko_medium_6", "Irina_Kovalenko_medium_4",
            "medium21-01-olga", "medium2-01-olga", "medium1-01-olga","MandalaANDCaricature_Illustration_complex8",
            "MandalaANDCaricature_Illustration_complex7",
            "MandalaANDCaricature_Illustration_complex6",

            "medium7-01-olga", "medium4-01-olga", "ravi_mehta2_m", "ravi_mehta2_n", "ravi_mehta_m_1-01",
            "medium22-01-olga", "MandalaANDCaricature_Illustration_complex1", "complex1-01-olga",
            "Irina_Kovalenko_mandala_simple1-01",

            "MandalaANDCaricature_Illustration_medium1", "medium24-01-olga", "medium25-01-olga",
            "medium26-01-olga", "medium29-01-olga", "medium23-01-olga",

            "OlgaMarkova_animals_complex8-01", "OlgaMarkova_animals_complex9-01", "OlgaMarkova_animals_complex3-01",
            "OlgaMarkova_animals_complex12-01", "OlgaMarkova_animals_complex4-01", "OlgaMarkova_animals_complex13-01",
            "OlgaMarkova_animals_complex19-01", "OlgaMarkova_animals_medium2-01", "OlgaMarkova_animals_medium4-01",
            "OlgaMarkova_animals_medium5-01", "OlgaMarkova_animals_medium9-01", "OlgaMarkova_animals_medium10-01",
            "OlgaMarkova_animals_medium13-01", "OlgaMarkova_animals_medium14-01", "OlgaMarkova_animals_medium17-01",
            "OlgaMarkova_animals_medium20-01", "OlgaMarkova_animals_complex15-01", "OlgaMarkova_animals_medium11",
            "OlgaMarkova_animals_medium12", "OlgaMarkova_animals_medium18", "OlgaMarkova_animals_simple10",
            "OlgaMarkova_animals_simple8", "OlgaMarkova_animals_simple15", "Tessa_Animals_AM1-01",
            "Tessa_Animals_AM2-01", "Tessa_Animals_AM4-copy-01", "Tessa_Animals_AM5-01",
            "Tessa_Animals_AM6-copy-01", "Tessa_Animals_AM7-01", "Tessa_Animals_AM10-01", "Tessa_Animals_AM11-01",
            "Tessa_Animals_AM12-01", "Tessa_Animals_AM13-01", "Tessa_Animals_AM14-01", "Tessa_Animals_AM15-01",
            "Tessa_Animals_AS4-01", "Tessa_Animals_AS11-01", "Tessa_Animals_AS13-01", "Tessa_Animals_AS17-01",
            "Tessa_Animals_AS23-01", "Tessa_Animals_AS29-01", "Tessa_Animals_AS30-01",
            "Tessa_Animals_CM1-01", "Tessa_Animals_CM1-01", "Tessa_Animals_CM2-01",
            "Tessa_Animals_CM3-01", "Tessa_Animals_CM4-01", "Tessa_Animals_CM5-01",
            "Tessa_Animals_CM6-01", "Tessa_Animals_CM7-01", "Tessa_Animals_CM8-01", "Tessa_Animals_CM9-01",
            "Tessa_Animals_CM10-01", "Tessa_Animals_CM11-01", "Tessa_Animals_CM12-01", "Tessa_Animals_CM13-01",
            "Tessa_Animals_CM14-01", "Tessa_Animals_CM15-01", "Tessa_Animals_AS18",

            "OlgaMarkova_animals_complex14", "OlgaMarkova_animals_simple2",

            "OlgaMarkova_animals_simple8", "OlgaMarkova_animals_simple9",
            "Tessa_Animals_AM3", "Tessa_Animals_AM8",
            "Tessa_Animals_AM8-01", "Tessa_Animals_AM9-01",
            "Tessa_Animals_AS27-01", "OlgaMarkova_animals_simple10-01", "Tessa_Animals_AM3-01",

            "Mira_Flowers_c2_exp-01",
            "Mira_Flowers_c4_exp-01",
            "Mira_Flowers_c5_exp-01", "Mira_Flowers_c6_exp-01",
            "Mira_Flowers_c7_exp-01",
            "Mira_Flowers_c8_exp-01", "Mira_Flowers_c9_exp-01",
            "Mira_Flowers_c10_exp-01", "Mira_Flowers_m2_exp-01",
            "Mira_Flowers_m3_exp-01", "Mira_Flowers_m4_exp-01",
            "Mira_Flowers_m5_exp-01", "Mira_Flowers_m7_exp-01",
            "Mira_Flowers_m8_exp-01", "Mira_Flowers_m11_exp-01",
            "Mira_Flowers_m12_exp-01", "Mira_Flowers_m14_exp-01",
            "Mira_Flowers_m17_exp-01", "Mira_Flowers_m18_exp-01",
            "Mira_Flowers_m19_exp-01",

            "medium11-olga-01", "medium19-olga-01",

            "Irina_Kovalenko_MANDALA_COMPLEX1-01", "Irina_Kovalenko_MANDALA_COMPLEX2-01",

            "Irina_Kovalenko_simple_8",
            "Irina_Kovalenko_medium_5-01", "Irina_Kovalenko_medium_8-01", "Irina_Kovalenko_medium_12-01",
            "Irina_Kovalenko_medium_14-01", "Irina_Kovalenko_medium_16-01", "Irina_Kovalenko_medium_18-01",

            "Tessa_1_MC1-01", "Tessa_1_MC3-01", "Tessa_1_MC4-01", "Tessa_1_MC5-01", "Tessa_1_MC7-01",
            "Tessa_1_MC8-01", "Tessa_1_MC9-01", "Tessa_1_MC10-01", "Tessa_1_MM1-01", "Tessa_1_MM2-01", "Tessa_1_MM5-01",
            "Tessa_1_MM6-01", "Tessa_1_MM10-01", "Tessa_1_MM11-01", "Tessa_1_MM12-01", "Tessa_1_MM13-01",
            "Tessa_1_MM15-01", "Tessa_1_MM16-01", "Tessa_1_MM23-01", "Tessa_1_MM26-01", "Tessa_1_MM28-01",
            "Tessa_1_MM29-01", "Tessa_Brandt_MandalaC1-01", "Tessa_Brandt_MandalaC2-01", "Tessa_1_MM20-01", "Tessa_1_MM25-01",
            "Tessa_1_MC6-01", "Tessa_1_MM22-01",
            "Tessa_1_MM24-01", "Tessa_Brandt_MandalaC1-01", "Tessa_Brandt_MandalaC2-01", "Tessa_1_MM19-01",
            "complex8-01", "Mira_Flowers_c6_exp-01", "Mira_Flowers_c7_exp-01", "Mira_Flowers_c8_exp-01", "Mira_Flowers_c9_exp-01",
            "medium27-olga-01", "Irina_Kovalenko_3_medium_20-01", "Irina_Kovalenko_3_medium_25-01", "Irina_Kovalenko_3_medium_26-01",
            "Irina_Kovalenko_3_medium_27-01", "Irina_Kovalenko_3_medium_30-01", "Irina_Kovalenko_medium_4-01", "Tessa_1_MC8-01",
            "Tessa_1_MC9-01", "Tessa_1_MC10-01", "ravi_mehta2_j-01", "ravi_mehta2_L-01", "ravi_mehta2_p-01", "ravi_mehta2_s-01", "ravi_mehta2_t-01",
            "MandalaANDCaricature_Illustration_m1-01", "MandalaANDCaricature_Illustration_medium1-01", "MandalaANDCaricature_Illustration_medium3-01",
            "MandalaANDCaricature_Illustration_medium8-01", "MandalaANDCaricature_Illustration_medium10-01", "MandalaANDCaricature_Illustration_medium29-01", "medium1-01",
            "medium6-01", "medium10-01", "medium13-01", "medium17-01", "medium21-01", "Irina_Kovalenko_medium_2-01", "Irina_Kovalenko_medium_4-01",
            "Irina_Kovalenko_medium_13-01", "Irina_Kovalenko_medium_23-01", "Irina_Kovalenko_medium_27-01", "Irina_Kovalenko_medium_30-01", "Tessa_Brandt_MandalaC1-01", "Tessa_Brandt_MandalaC2-01",
            "Mira_Flowers_m16_exp-01","Mira_Flowers_m20_exp-01","Olga_Markova_complex2-01","Irina_Kovalenko_3_medium_2_-01","Irina_Kovalenko_3_medium_4_-01",
            "Irina_Kovalenko_3_medium_5_-01","Irina_Kovalenko_3_medium_7_-01","Irina_Kovalenko_3_medium_16-01","Irina_Kovalenko_3_medium_18-01",
            "Irina_Kovalenko_3_medium_19-01","Irina_Kovalenko_3_simple_7-01","Irina_Kovalenko_medium_15-01","Tessa_1_MM1-01","ravi_mehta2_h-01"

        };

    /// <summary>
    /// Keys are batch numbers 1 to 5, the same values used in ColoringPagesInBatch, so a page's
    /// batch can index this table directly. For example, a page listed with batch 3 looks up 14.
    /// Values run 2, then 7 doubling to 56. A batch number added to the other table without a key
    /// here would make the indexer throw KeyNotFoundException for that page.
    /// </summary>
    public static Dictionary<int, int> DaysBeforeReleaseBatchOffColoringPages = new Dictionary<int, int>() { { 1, 2 }, { 2, 7 }, { 3, 14 }, { 4, 28 }, { 5, 56 } };

    /// <summary>
    /// Maps a page name to its batch number; every key also appears in sortedColoringPages. The
    /// collection initializer calls Add, so a repeated name throws ArgumentException while the
    /// static fields initialize. That failure makes every access to SettingsTheme throw
    /// TypeInitializationException.
    /// </summary>
    public static Dictionary<string, int> ColoringPagesInBatch = new Dictionary<string, int>() {
        { "OlgaMarkova_animals_complex1-01", 1 }, { "OlgaMarkova_animals_complex10-01", 1 }, { "OlgaMarkova_animals_complex16-01", 1 },
        { "Tessa_Animals_CM3-01", 1 }, { "Tessa_Animals_CM8-01", 1 },

        { "Tessa_1_MC4-01", 2 }, { "Tessa_1_MC8-01", 2 }, { "Tessa_1_MM17-01", 2 }, { "Tessa_1_ME9-01", 2 }, { "Tessa_1_ME5-01", 2 },

        { "Irina_Kovalenko_3_medium_11-01", 3 }, { "Irina_Kovalenko_3_medium_19-01", 3 }, { "Irina_Kovalenko_3_medium_22-01", 3 },
        { "Irina_Kovalenko_3_simple_2-01", 3 }, { "Irina_Kovalenko_3_simple_18-01", 3 }, { "Irina_Kovalenko_3_simple_21-01", 3 },

        { "OlgaMarkova_animals_medium1-01", 4 },{ "OlgaMarkova_animals_medium6-01", 4 }, { "Tessa_Animals_AM4-01", 4 }, { "Tessa_Animals_AM9-01", 4 }, { "Tessa_Animals_AM12-01", 4 },

        { "Mira_Flowers_c8_exp-01", 5 }, { "Mira_Flowers_c9_exp-01", 5 },
        { "Tessa_1_ME4-01", 5 }, { "Tessa_1_MM4-01", 5 }, { "Tessa_1_MM14-01", 5 }, { "Tessa_1_MC2-01", 5 }
    };

    /// <summary>
    /// Public and writable like the screen values above, so other classes can change it at runtime.
    /// </summary>
    public static int DaysNewNotifierVisible = 2;

    /// <summary>
    /// Unity runs Start after the Awake calls of the loaded scene, so appName and the analytics
    /// fields are already set here. Both references must be assigned while useVanesBoy is true, or
    /// SetActive throws.
    /// </summary>
    void Start () {
        if(useVanesBoy) {
            vanes.SetActive(true);
            boy.SetActive(true);
        }
    }
    
    void Awake()
    {
        // Writes identity values from the Unity player settings into the serialized analytics
        // component. Because every Awake in a loaded scene finishes before any Start, code that
        // reads these fields from Start onward sees them.
        GoogleAnalytics.bundleIdentifier = Application.identifier;
        GoogleAnalytics.productName = Application.productName;
        GoogleAnalytics.androidTrackingCode = GoogleAnalyticsAndroidKey;
        GoogleAnalytics.IOSTrackingCode = GoogleAnalyticsIosKey;

        // Only the exact SystemLanguage values listed here get a translated name, and the language
        // is read again on each Awake. For example, a device reporting SystemLanguage.German sets
        // AppName to the German string, while one reporting Japanese falls through to the default.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Dutch:
                appName = "Mandala kleurplaten";
                break;
            case SystemLanguage.German:
                appName = "Mandala Malvorlagen";
                break;
            case SystemLanguage.French:
                appName = "Mandala pages à colorier";
                break;
            case SystemLanguage.Portuguese:
                appName = "Mandala para colorir";
                break;
            case SystemLanguage.Spanish:
                appName = "Mandala: páginas para colorear";
                break;
            case SystemLanguage.Italian:
                appName = "Mandala: Disegni da colorare";
                break;
            case SystemLanguage.Russian:
                appName = "Мандала: Раскраски";
                break;
            case SystemLanguage.Chinese:
                appName = "曼陀羅著色頁";
                break;
            // Every language without its own case, including Unknown, gets the English name, so
            // appName never keeps its initializer value once Awake has run.
            default:
                appName = "Mandala coloring pages";
                break;
        }
    }
	
}
