using System;
using Xunit;

public class SettingsTests
{
    const string Document =
        "<?xml version=\"1.0\"?><IniSettings>" +
        "<configUpdate>12</configUpdate><start_delay>4</start_delay><start_freq>3</start_freq>" +
        "<popup_at_start>NoAdsPromo</popup_at_start><popup_at_back_to_index>Review</popup_at_back_to_index>" +
        "<popup_at_app_close>FacebookShareApp</popup_at_app_close><popup_at_interstitial_close>none</popup_at_interstitial_close>" +
        "<popup_at_back_from_opened_ad>SpecificApp</popup_at_back_from_opened_ad>" +
        "<min_seconds_before_first_promoscreen>30</min_seconds_before_first_promoscreen>" +
        "<min_seconds_between_promoscreens>60</min_seconds_between_promoscreens>" +
        "<buttons_on_index>review,facebookpage</buttons_on_index><specific_app_packagename>com.other.app</specific_app_packagename>" +
        "<min_memory_for_review>700</min_memory_for_review><min_screenheight_for_review>600</min_screenheight_for_review>" +
        "<use_superawesome_banner>1</use_superawesome_banner><seconds_before_first_video_ad>90</seconds_before_first_video_ad>" +
        "<seconds_between_interstitials>45</seconds_between_interstitials>" +
        "<languages_limited_experience>Dutch</languages_limited_experience><puzzle_package_name>com.puzzle.app</puzzle_package_name>" +
        "</IniSettings>";

    [Fact]
    public void ServerDocumentFillsEveryField()
    {
        IniSettings s = SettingsIni.Deserialize<IniSettings>(Document);
        Assert.Equal(new object[] { 12, 4, 3, 30, 60, 700, 600, 1, 90, 45 },
            new object[] { s.configUpdate, s.start_delay, s.start_freq, s.min_seconds_before_first_promoscreen,
                s.min_seconds_between_promoscreens, s.min_memory_for_review, s.min_screenheight_for_review,
                s.use_superawesome_banner, s.seconds_before_first_video_ad, s.seconds_between_interstitials });
        Assert.Equal(new[] { "NoAdsPromo", "Review", "FacebookShareApp", "none", "SpecificApp", "review,facebookpage",
                "com.other.app", "Dutch", "com.puzzle.app" },
            new[] { s.popup_at_start, s.popup_at_back_to_index, s.popup_at_app_close, s.popup_at_interstitial_close,
                s.popup_at_back_from_opened_ad, s.buttons_on_index, s.specific_app_packagename,
                s.languages_limited_experience, s.puzzle_package_name });
    }

    [Fact]
    public void MalformedDocumentThrows()
    {
        Assert.ThrowsAny<Exception>(() => SettingsIni.Deserialize<IniSettings>("<IniSettings><start_delay>4</start"));
    }
}
