/*
 * Sends app analytics to Google Analytics through one scene component, reached through the lazily
 * resolved instance property. Each log method maps one UI area to a fixed event category and
 * passes the action string as both action and label, with value 0. logScreen sends a screen view
 * instead. Five methods send only when SettingsTheme.DoCollectAnalytics is true, and the rest send
 * unconditionally.
 */
using UnityEngine;

public class Tracking : MonoBehaviour {

	static Tracking _instance;
	public static Tracking instance
	{
		get
		{
			// On first use the scene is searched and the result cached; if no Tracking exists,
			// null is returned and the search repeats on the next access.
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<Tracking>();
			}
			return _instance;
		}
	}

	public GoogleAnalyticsV4 googleAnalytics;
	
	// Use this for initialization
	void Start () {
		
	}

	public void logIndexButtonEvent(string action)
	{
		if(SettingsTheme.DoCollectAnalytics)
		{
        	// Uses the builder form, setting only category and action, whereas the other methods
        	// also pass a label and a value.
        	googleAnalytics.LogEvent(new EventHitBuilder()
                                        .SetEventCategory("IndexButton")
                                        .SetEventAction(action));
		}
	}
	
	public void logCanvasButtonEvent(string action)
	{
		if(SettingsTheme.DoCollectAnalytics)
		{
			googleAnalytics.LogEvent("CanvasButton", action, action, 0);
		}
	}
	
	public void logShareEvent(string action)
	{
            googleAnalytics.LogEvent("Share", action, action, 0);
	}
	
	public void logEbookEvent(string action)
	{
            googleAnalytics.LogEvent("Ebook", action, action, 0);
	}
	
	public void logPromoPopupEvent(string action)
	{
            googleAnalytics.LogEvent("PromoPopup", action, action, 0);
	}

	public void logSelectColoringPageEvent(string action)
	{
		if(SettingsTheme.DoCollectAnalytics)
		{
            googleAnalytics.LogEvent("Coloringpage Selected", action, action, 0);
		}
	}
	
	public void logColoringPageStoreEvent(string action)
	{
            googleAnalytics.LogEvent("ColoringpageStore", action, action, 0);
	}
	
	public void logHandleSavedDrawingEvent(string action)
	{
		if(SettingsTheme.DoCollectAnalytics)
		{
			googleAnalytics.LogEvent("Saved Drawing Gallery", action, action, 0);
		}
	}
	
	public void logAdvertisingevent(string action)
	{
		if(SettingsTheme.DoCollectAnalytics)
		{
			googleAnalytics.LogEvent("Advertising", action, action, 0);
		}
	}

	public void logMandalaCreator(string action)
	{
		googleAnalytics.LogEvent("MandalaCreator", action, action, 0);
	}

	public void logPuzzleShare(string action)
	{
		googleAnalytics.LogEvent("Puzzle", action, action, 0);
	}

	public void logPremiumFunction(string action)
	{
		googleAnalytics.LogEvent("Premium", action, action, 0);
	}

	public void logScreen(string screenName)
	{
		// Screen names get a "New: " prefix, so logScreen("Gallery") reports "New: Gallery".
		googleAnalytics.LogScreen(
		    new AppViewHitBuilder()
		    .SetScreenName("New: " + screenName)
		);
	}

	
}
