using System;

// The settings the server sends as XML (root element IniSettings); read by SettingsIni.
[Serializable]
public class IniSettings
{
	/// <summary>
	/// Fields the server leaves out keep their defaults: 0 for the int settings and null for the
	/// string settings.
	/// </summary>
	public int configUpdate;
	public int start_delay;
	public int start_freq;
	public int min_seconds_before_first_promoscreen;
	public int min_seconds_between_promoscreens;
	public int min_memory_for_review;
	public int min_screenheight_for_review;
	public int use_superawesome_banner;
	public int seconds_before_first_video_ad;
	public int seconds_between_interstitials;
	public string popup_at_start;
	public string popup_at_back_to_index;
	public string popup_at_app_close;
	public string popup_at_interstitial_close;
	public string popup_at_back_from_opened_ad;
	public string buttons_on_index;
	public string specific_app_packagename;
	public string languages_limited_experience;
	public string puzzle_package_name;
}
