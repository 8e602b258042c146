using UnityEngine;
using Xunit;

// The lined page (App.LinedPage) opened from the list and filled with taps. On the
// 768x1024 screen the page lies at x 38..729, y 292..983, its cross at x 383, y 637: squares around
// (210, 465), (556, 465), (210, 810), (556, 810).
public class FillTests
{
    /// <summary>
    /// Colours as RRGGBB, since Px drops alpha. Red is what a fill gives before any pencil is
    /// pressed; Blue is Pencil5. The 512-pixel page is 691 screen pixels wide (scale 1.35), so the
    /// cross at 256 lands at 38 + 345 = 383.
    /// </summary>
    const string Red = "E61A1A", Blue = "0099FF", White = "FFFFFF", Black = "000000";

    static App Open()
    {
        App app = new App("--resources", App.LinedResources());
        string s = app.Do("press ColoringPagesButton", "press list/" + App.LinedPage, "wait 1", "press ZoomExplain/Ok", "status");
        // The page opens with the fill tool.
        Assert.True(s.Contains("tool: fill"), s);
        return app;
    }

    static string Px(Texture2D t, int x, int y)
    {
        Color32 c = t.GetPixel(x, y);
        return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
    }

    [Fact]
    public void AFillStaysInsideItsRegionAndTheLinesKeepTheirColour()
    {
        using (App app = Open())
        {
            app.Do("tap 210 465");
            Texture2D s = app.Screen();
            Assert.Equal(Red, Px(s, 210, 465));
            Assert.Equal(Red, Px(s, 376, 300));   // up to the lines
            Assert.Equal(Black, Px(s, 383, 465)); // the cross
            Assert.Equal(Black, Px(s, 40, 465));  // the frame
            Assert.Equal(White, Px(s, 556, 465));
            Assert.Equal(White, Px(s, 210, 810));
            Assert.Equal(White, Px(s, 20, 465));  // outside the frame
            // the next page opened takes the place of this one's texture
            Texture2D page = Coloring.Instance.GetComponent<SpriteRenderer>().sprite.texture;
            app.Do("press CanvasHomeButton", "press ColoringPagesButton", "press list/2", "wait 1");
            Assert.True(page == null);
        }
    }

    [Fact]
    public void UndoRemovesTheLastFillAndATapOnALineFillsNothing()
    {
        using (App app = Open())
        {
            // The first tap fills red. After Pencil5 the second tap fills blue, and the third tap
            // lands on the cross.
            app.Do("tap 210 810", "press Pencil5", "tap 210 465", "tap 383 465");
            Texture2D s = app.Screen();
            Assert.Equal(Blue, Px(s, 210, 465));
            Assert.Equal(Black, Px(s, 383, 465));
            app.Do("press UndoButton");   // the line tap put nothing on the undo stack: the blue fill goes
            s = app.Screen();
            Assert.Equal(White, Px(s, 210, 465));
            Assert.Equal(Red, Px(s, 210, 810));
        }
    }

    [Fact]
    public void ClearAsksThenEmptiesTheCanvas()
    {
        using (App app = Open())
        {
            Assert.Contains("popup: ClearDrawing", app.Do("tap 210 465", "press ClearButton", "status"));
            Assert.Contains("popup: none", app.Do("press ClearDrawing/Yes", "status"));
            Texture2D s = app.Screen();
            Assert.Equal(White, Px(s, 210, 465));
            Assert.Equal(Black, Px(s, 383, 465));
        }
    }

    // Zoomed in and panned, a tap fills the region under the finger: from the tap, in each direction the
    // fill reaches the first line and what lies beyond the line keeps its colour.
    [Fact]
    public void AfterZoomAndPanATapFillsTheRegionUnderIt()
    {
        using (App app = Open())
        {
            // Zooms by 2 around the centre of the top-right square, then pans.
            app.Do("zoom 556 465 2", "drag 400 500 200 400");
            Texture2D before = app.Screen();
            app.Do("tap 600 700");
            Texture2D after = app.Screen();
            Assert.Equal(Red, Px(after, 600, 700));
            int lines = 0;
            foreach (int[] d in new[] { new[] { -1, 0 }, new[] { 1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } })
            {
                int x = 600, y = 700;
                // Walks over the white pixels of the unfilled screen until it meets a line or
                // leaves the canvas.
                while (In(x, y) && Px(before, x, y) == White) { x += d[0]; y += d[1]; }
                if (!In(x, y))
                    continue;
                // Three pixels before the line must be filled, so the fill reached the line.
                Assert.Equal(Red, Px(after, x - 3 * d[0], y - 3 * d[1]));
                while (In(x, y) && Px(before, x, y) != White) { x += d[0]; y += d[1]; }
                // Three pixels past the line must still be white, so the fill did not cross it.
                if (In(x + 3 * d[0], y + 3 * d[1]))
                    Assert.Equal(White, Px(after, x + 3 * d[0], y + 3 * d[1]));
                lines++;
            }
            // At least two directions have to meet a line within the canvas.
            Assert.True(lines >= 2);
        }
    }

    static bool In(int x, int y)
    {
        // The canvas starts at y 252 with the ad banner shown.
        return x >= 0 && x < 768 && y >= 252 && y < 1024;
    }
}
