/*
 * These tests check the launch state, which is the index page with four listed pages and a grey
 * gallery button. They also follow the back-key chain from the page list to the index, then a
 * promo popup, and finally a quit request.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartsOnTheIndexWithItsPagesListed()
    {
        using (App app = new App())
        {
            string status = app.Do("status");
            Assert.Contains("page: index", status);
            Assert.Contains("list (4): Olga_Markova_simple1-01", status);
            Assert.Contains("gallery button: grey", status);
        }
    }

    [Fact]
    public void BackKeyLeadsFromTheListToTheIndexThenTheAppClosePromoThenQuits()
    {
        using (App app = new App())
        {
            Assert.Contains("page: selectcoloringpage", app.Do("press ColoringPagesButton", "status"));
            Assert.Contains("page: index", app.Do("back", "status"));
            // Waiting two seconds before pressing back is needed for the SpecificApp popup to
            // appear.
            Assert.Contains("popup: SpecificApp", app.Do("wait 2", "back", "status"));
            Assert.False(EngineHost.QuitRequested);
            app.Do("back");
            Assert.True(EngineHost.QuitRequested);
        }
    }
}
