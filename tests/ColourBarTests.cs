using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The colour bar. A primary pencil opens the tint selector, a tint becomes the colour and joins
// the history, a history pencil picks its colour; the history is kept per page.
public class ColourBarTests
{
    static App OnPage()
    {
        // The first list entry is the lined page.
        App app = new App("--resources", App.LinedResources());
        // The zoom explanation popup has to be closed before the bar takes presses.
        app.Do("press ColoringPagesButton", "press list/" + App.LinedPage, "wait 1", "press ZoomExplain/Ok");
        return app;
    }

    /// <summary>
    /// Gives "" when the status has no colour.
    /// </summary>
    static string Colour(string status) { return Regex.Match(status, "colour: (#\\w+)").Groups[1].Value; }
    /// <summary>
    /// Newest first, separated by spaces; an empty history gives "".
    /// </summary>
    static string History(string status) { return Regex.Match(status, "history: ([#\\w ]*)").Groups[1].Value.Trim(); }

    static string[] Tints(string status)
    {
        return Regex.Match(status, "tints: ([#\\w ]+)").Groups[1].Value.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
    }

    // Light tints to the colour in the middle to dark ones; a grey runs from white to black.
    [Fact]
    public void APencilShowsItsTintsAndAGreyEndsInWhiteAndBlack()
    {
        using (App app = OnPage())
        {
            string s = app.Do("press Pencil2", "status");
            string[] tints = Tints(s);
            // TintN is tints[N - 1]. Tints[6] is the pencil's own colour, tints[0] the lightest
            // and tints[11] the darkest.
            Assert.Equal(12, tints.Length);
            Assert.Equal("#FF8C00FF", Colour(s));
            Assert.Equal("#FF8C00FF", tints[6]);
            Assert.Equal("#FFF4E6FF", tints[0]);
            Assert.Equal("#331C00FF", tints[11]);
            Assert.Equal(12, tints.Distinct().Count());

            tints = Tints(app.Do("press Pencil11", "status"));   // #808080
            Assert.Equal("#FFFFFFFF", tints[0]);
            Assert.Equal("#808080FF", tints[6]);
            Assert.Equal("#000000FF", tints[11]);
            Assert.Equal("#2D2D2DFF", tints[10]);
        }
    }

    // Picked again, a tint is not added twice; a history pencil gives back its colour.
    [Fact]
    public void ATintJoinsTheHistoryOnceAndAHistoryPencilPicksIt()
    {
        using (App app = OnPage())
        {
            // Tint3 is tints[2]: #FFD199FF for Pencil2.
            string s = app.Do("press Pencil2", "press Tint3", "status");
            Assert.Equal("#FFD199FF", Colour(s));
            Assert.Equal("#FFD199FF", History(s));
            Assert.Contains("extend bar down", s);
            // Tint3 is picked twice more but stays in the history once. The newer #004D80FF goes
            // in front of it.
            s = app.Do("press Pencil5", "press Tint10", "press Pencil2", "press Tint3", "press Pencil2", "press Tint3", "status");
            Assert.Equal("#FFD199FF", Colour(s));
            Assert.Equal("#004D80FF #FFD199FF", History(s));
            s = app.Do("press Pencil1", "press CustomColor", "status");   // the newest history pencil
            Assert.Equal("#004D80FF", Colour(s));
            Assert.Contains("pencil up CustomColor", s);
        }
    }

    // Saved under a page's name, the history comes back for that name only, newest colour current.
    [Fact]
    public void TheHistoryIsSavedAndReadBackPerPage()
    {
        using (App app = OnPage())
        {
            app.Do("press Pencil2", "press Tint3", "press Pencil11", "press Tint12");
            // Called on the controller directly; no typed command saves the history.
            MainColorBarController.Instance.SaveColorHistory("pageA");
            // A page opened again starts with an empty history.
            string s = app.Do("press CanvasHomeButton", "press ColoringPagesButton", "press list/" + App.LinedPage, "wait 1", "status");
            Assert.Equal("", History(s));
            // Nothing was saved under pageB, so the history stays empty.
            MainColorBarController.Instance.LoadColorHystory("pageB");
            Assert.Equal("", History(app.Do("frames 20", "status")));
            MainColorBarController.Instance.LoadColorHystory("pageA");
            s = app.Do("frames 20", "status");
            // Tint12 of Pencil11 is tints[11], black. It is the newest entry, so it comes first
            // and is the current colour.
            Assert.Equal("#000000FF #FFD199FF", History(s));
            Assert.Equal("#000000FF", Colour(s));
        }
    }
}
