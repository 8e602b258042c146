/*
 * Runs the app with the BuyPremium store mode preset in a fresh data folder. Static test switches
 * set whether purchases succeed and whether ads are ready. Status lines show locks, popups, store
 * state and which canvas is shown. The tests check purchases, restores and rewarded videos. They
 * also check when the interstitial shows on the way back to the index.
 */
using System.IO;
using Xunit;

// Locked pages in the BuyPremium store mode, the billing and ad stand-ins (unpaid and
// never ready unless the test's own call says so), the interstitial on the way back to the index.
public class PremiumTests
{
    // A run whose PlayerPrefs hold the BuyPremium store mode, as DecideIfPremiumIsEnabled keeps it.
    static App BuyPremium()
    {
        string data = Directory.CreateTempSubdirectory("mandala-test").FullName;
        // One pref per line as type, key and value, tab-separated; s marks a string.
        File.WriteAllText(Path.Combine(data, "playerprefs.txt"), "s\tactiveStoreMode\tBuyPremium\n");
        return new App(data);
    }

    [Fact]
    public void ALockedPageOpensThePremiumPopupAndARefusedPurchaseOrEmptyRestoreLeavesItLocked()
    {
        using (App app = BuyPremium())
        {
            string s = app.Do("press ColoringPagesButton", "press list/1", "status");
            Assert.Contains("page: selectcoloringpage", s);
            Assert.Contains("popup: Premium", s);
            s = app.Do("press Premium/Buy", "status");
            Assert.Contains("popup: Notification \"The purchase did not succeed", s);
            Assert.Contains("Olga_Markova_simple1-01 [locked]", s);
            s = app.Do("press Notification/Ok", "press HomeButton", "press NoAdsButton", "status");
            Assert.Contains("price: Price: € 2,99", s);
            s = app.Do("press NoAds/Restore", "status");
            Assert.Contains("popup: Notification \"Restore Purchase: Failed\"", s);
            // The newline right after the mode shows that no ", premium bought" follows it, unlike
            // after a paid purchase.
            Assert.Contains("store: BuyPremium\n", s);
        }
    }

    [Fact]
    public void APaidPurchaseOpensThePageUnlocksEveryPageAndStopsTheAds()
    {
        string data;
        using (App app = BuyPremium())
        {
            // Set before the commands, so the Buy press succeeds and an interstitial would be
            // ready.
            Billing.BillingStore.TestMakePurchasesSucceed = true;
            AppLovin.SetInterstitialReadyForTest(true);
            string s = app.Do("press ColoringPagesButton", "press list/2", "press Premium/Buy", "status");
            Assert.Contains("page: canvas", s);
            Assert.Contains("store: BuyPremium, premium bought", s);
            Assert.DoesNotContain("[locked]", s);
            Assert.DoesNotContain("NoAdsButton", s);
            // Even with an interstitial ready and 15000 frames passed, back goes straight to the
            // index once premium is bought.
            s = app.Do("press ZoomExplain/Ok", "frames 15000", "back", "status");
            Assert.Contains("page: index", s);
            Assert.Contains("ads: no banner", s);
            data = app.Data;
        }
        using (App app = new App(data))
            Assert.Contains("ads: no banner, canvas from y=184", app.Do("status"));   // 252 with the banner
    }

    [Fact]
    public void ACompletedRewardedVideoOpensTheLockedPage()
    {
        using (App app = BuyPremium())
        {
            AdinCube.Rewarded.SetReadyForTest(true);
            Assert.Contains("popup: Premium", app.Do("press ColoringPagesButton", "press list/1", "press Premium/Video", "status"));
            AdinCube.Rewarded.CompleteForTest();
            string s = app.Do("frames 10", "status");
            Assert.Contains("page: canvas", s);
            // The reward opens this one page and leaves it locked in the list.
            Assert.Contains("Olga_Markova_simple1-01 [locked]", s);
        }
    }

    [Fact]
    public void BackToTheIndexGoesOnAtOnceOrWhenTheInterstitialCloses()
    {
        using (App app = new App())
        {
            AppLovin.SetInterstitialReadyForTest(true);
            app.Do("press ColoringPagesButton", "press list/1", "press ZoomExplain/Ok");
            Assert.Contains("showing IndexPage", app.Do("back", "status"));   // before seconds_before_first_video_ad
            // 15000 frames pass the delay before the first ad, so back stays on the canvas while
            // the interstitial shows.
            string s = app.Do("frames 15000", "press ColoringPagesButton", "press list/1", "back", "status");
            Assert.Contains("showing ColoringGUICanvas", s);
            Assert.Contains("interstitial showing", s);
            AppLovin.CloseInterstitialForTest();
            // Closing it lets the pending move to the index finish within a few frames.
            Assert.Contains("showing IndexPage", app.Do("frames 10", "status"));
            app.Do("press ColoringPagesButton", "press list/1");
            Assert.Contains("showing IndexPage", app.Do("back", "status"));   // within seconds_between_interstitials
            // 700 frames pass the gap between interstitials, so one shows again.
            s = app.Do("press ColoringPagesButton", "press list/1", "frames 700", "back", "status");
            Assert.Contains("interstitial showing", s);
            s = app.Do("back", "status");                                  // the back key closes it
            Assert.Contains("showing IndexPage", s);
            Assert.DoesNotContain("interstitial showing", s);
        }
    }
}
