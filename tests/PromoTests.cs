/*
 * Checks what the app does at start from remote settings, stored prefs and language. Prefs are
 * written into a data folder before an App starts on it, and each later start reads what the
 * earlier one left. A local HTTP server supplies the settings file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class PromoTests
{
    // A stored pref, as the device holds it before a start.
    static void Pref(string data, string type, string key, object value)
    {
        string file = Path.Combine(data, "playerprefs.txt");
        // Drops any earlier line for the same type and key, so each pref appears once.
        var lines = (File.Exists(file) ? File.ReadAllLines(file) : new string[0]).Where(l => !l.StartsWith(type + "\t" + key + "\t")).ToList();
        // Invariant culture keeps a float such as 1.5 written with a dot.
        lines.Add(type + "\t" + key + "\t" + string.Format(CultureInfo.InvariantCulture, "{0}", value));
        File.WriteAllLines(file, lines);
    }

    /// <summary>
    /// Whole seconds since a fixed moment, the scale firstStartSecond is stored in.
    /// </summary>
    static int Now { get { return (int)(DateTime.Now - new DateTime(2015, 1, 1)).TotalSeconds; } }

    [Fact]
    public void ServerSettingsReachIniSettingsAndIndexButtonsAndAMalformedOneChangesNothing()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.xml"))
            .Replace("review,iap,facebookappshare", "moreapps,facebookpage").Replace("com.raldavel.jigsaw", "com.example.puzzle")
            .Replace("<start_delay>3", "<start_delay>5"));
        // Binding port 0 lets the system pick a free port; it is read and released for the
        // settings server.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener server = SettingsServer.Listen(port);
        // A background thread does not keep the test process alive.
        new Thread(() => SettingsServer.Serve(server, file)) { IsBackground = true }.Start();
        try
        {
            string data = null;
            // The first pass makes a fresh data folder. The second reuses it, so the same asserts
            // run against the malformed file.
            foreach (bool malformed in new[] { false, true })
                using (App app = new App(data, "--server", "127.0.0.1:" + port))
                {
                    data = app.Data;
                    Assert.Contains("index buttons: ReviewButton \"Do you like this app?\", MoreAppsButton, FacebookOpenPageButton", app.Do("status"));
                    Assert.Equal(new object[] { "com.example.puzzle", 5 }, new object[] { SettingsIni.iniSettings.puzzle_package_name, SettingsIni.iniSettings.start_delay });
                    File.WriteAllText(file, "<IniSettings><start_delay>7</start_delay><buttons_on_index>iap</butt");
                    Pref(data, "f", "lastConfigUpdate", 1);   // stored long ago: the next start asks again
                }
        }
        finally
        {
            server.Stop();
        }
    }

    // Start number n, the first start `firstStartAgo` seconds back; default settings: start_delay 3, start_freq 2, Review.
    static string StartPopup(string data, int n, int firstStartAgo, string press = null)
    {
        // Stored as the count before this start, which the start raises to n.
        Pref(data, "i", "startnumber", n - 1);
        Pref(data, "i", "firstStartSecond", Now - firstStartAgo);
        Pref(data, "i", "SecondsLastPromo", 1000);
        using (App app = new App(data))
        {
            // Only the first popup line is kept, trimmed.
            string popup = app.Do("status").Split('\n').First(l => l.StartsWith("popup:")).Trim();
            // Disposing the App after the press keeps the choice in data for the next call.
            if (press != null)
                app.Do("press " + press);
            return popup;
        }
    }

    [Fact]
    public void AppStartPromoFollowsStartDelayAndFreqNotBeforeTheFirstSecondsAndDontAskLasts()
    {
        string data = Directory.CreateTempSubdirectory("mandala-test").FullName;
        Assert.Equal("popup: none", StartPopup(data, 3, 100));
        // Start 4 right after the first start shows nothing, while the same start 100 seconds in
        // shows Review.
        Assert.Equal("popup: none", StartPopup(data, 4, 0));
        Assert.Equal("popup: Review", StartPopup(data, 4, 100, "Review/Close"));
        // Start 5 falls between the start_freq 2 starts.
        Assert.Equal("popup: none", StartPopup(data, 5, 100));
        Assert.Equal("popup: Review", StartPopup(data, 6, 100, "Review/DontAsk"));
        // Start 8 would follow start 6 by start_freq 2, but DontAsk keeps Review away.
        Assert.Equal("popup: none", StartPopup(data, 8, 100));
    }

    [Fact]
    public void AfterAStoreVisitThePromosStayAwayAndLeaveTheIndexFree()
    {
        using (App app = new App())
        {
            string s = app.Do("press ReviewButton", "focus lost", "focus back", "wait 2", "back", "status", "press ColoringPagesButton", "status");
            Assert.Contains("popup: SpecificApp (its object inactive: not shown)", s);
            Assert.DoesNotContain("cannot press", s);
            Assert.Contains("page: selectcoloringpage", s);
        }
    }

    [Fact]
    public void BatchPageIsHiddenBeforeItsDayAndNewForTwoDaysAfter()
    {
        const string page = "OlgaMarkova_animals_complex1-01";   // batch 1: day 2
        string data;
        float today;
        using (App app = new App())
        {
            string s = app.Do("status");
            Assert.DoesNotContain(page, s);
            Assert.Contains("notifications (5): Mandala coloring pages - We added new coloring pages. Enjoy Coloring! (in 48h, 168h, 336h, 672h, 1344h)", s);
            data = app.Data;
            today = DayTool.Instance.CurrentDay;
        }
        foreach (int daysAgo in new[] { 3, 5 })
        {
            // Moving the first start back moves the current day forward from it. Three days back
            // the page is still new; five days back it is not.
            Pref(data, "f", "firstAppStartDay", today - daysAgo);
            using (App app = new App(data))
                Assert.Contains("list (5): " + page + " [locked]" + (daysAgo == 3 ? " [new]," : ","), app.Do("status"));
        }
    }

    [Fact]
    public void DutchGivesItsTextsAppNameAndPrice()
    {
        using (App app = new App("--lang", "Dutch"))
        {
            string s = app.Do("status");
            Assert.Contains("ReviewButton \"Vind je dit een Leuke app?\"", s);
            Assert.Contains("notifications (5): Mandala kleurplaten - Nieuwe kleurplaten beschikbaar!", s);
            // Opening NoAds shows its Dutch texts and price label.
            Assert.Contains("popup shows: \"Nooit meer advertenties in deze app?\", \"Al eerder gekocht?\", \"Prijs: ", app.Do("press NoAdsButton", "status"));
        }
    }
}
