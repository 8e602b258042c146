/*
 * Draws on a blank or lined page with pencil, eraser and rainbow, then reads screen pixels. It
 * checks colour, stroke width, what stays untouched and what undo takes back.
 */
using UnityEngine;
using Xunit;

public class PencilTests
{
    static readonly Color32 White = new Color32(255, 255, 255, 255), Blue = new Color32(0, 153, 255, 255), Black = new Color32(0, 0, 0, 255);

    static Color32 P(Texture2D s, int x, int y) { return s.GetPixel(x, y); }

    // Rows of the pixel's colour through (x, y), up and down.
    static int Thickness(Texture2D s, int x, int y)
    {
        // Counts the pixel itself, then steps down and up while the colour matches. A line
        // covering rows 488..512 through y 500 gives 12 + 12 + 1 = 25.
        int n = 1;
        for (int d = -1; d <= 1; d += 2)
            for (int i = y + d; P(s, x, i).Equals(P(s, x, y)); i += d)
                n++;
        return n;
    }

    [Fact]
    public void StrokeAndDotInTheChosenColourAndSizeWhileAStillFingerDrawsNothing()
    {
        using (App app = new App())
        {
            app.Do("press BlankPageButton", "press Pencil5", "press LineExtendButton", "press LineSize300",
                "drag 100 500 700 500", "tap 400 700", "drag 300 800 305 800");
            Texture2D s = app.Screen();
            foreach (int x in new[] { 105, 400, 695 })
                Assert.Equal(Blue, P(s, x, 500));
            // 1024 × 0.008 × 3 is about 24.6 rows.
            Assert.InRange(Thickness(s, 400, 500), 23, 27);   // 300% of 0.8% of the screen height
            // 30 rows off centre is beyond half the width.
            Assert.Equal(White, P(s, 400, 530));
            Assert.Equal(Blue, P(s, 400, 700));
            Assert.InRange(Thickness(s, 400, 700), 23, 27);
            Assert.Equal(White, P(s, 430, 700));
            Assert.Equal(White, P(s, 302, 800));   // held still: the canvas pans instead
        }
    }

    [Fact]
    public void EraserWhitensAFillButNotThePagesLines()
    {
        using (App app = new App("--resources", App.LinedResources()))
        {
            app.Do("press ColoringPagesButton", "press list/1", "press ZoomExplain/Ok", "press Pencil5", "tap 200 450");
            Assert.Equal(Blue, P(app.Screen(), 200, 450));
            app.Do("press EraserButton", "drag 100 450 700 450");
            Texture2D s = app.Screen();
            Assert.Equal(White, P(s, 200, 450));
            // 30 pixels below the eraser stroke the fill is untouched.
            Assert.Equal(Blue, P(s, 200, 480));
            // x 384 is the page's vertical line, which the eraser leaves black.
            Assert.Equal(Black, P(s, 384, 450));
        }
    }

    [Fact]
    public void RainbowStrokesUntilAColourIsPickedAndUndoRemovesTheLastStroke()
    {
        using (App app = new App())
        {
            app.Do("press BlankPageButton", "press RainbowBackground", "drag 100 500 700 500", "drag 100 600 700 600",
                "press Pencil5", "drag 100 700 700 700");
            Texture2D s = app.Screen();
            Color32 first = P(s, 400, 500), second = P(s, 400, 600);
            Assert.NotEqual(White, first);
            Assert.NotEqual(White, second);
            // Two rainbow strokes read at the same x differ, so the colour changes between
            // strokes.
            Assert.NotEqual(first, second);
            Assert.Equal(Blue, P(s, 400, 700));
            app.Do("press UndoButton");
            s = app.Screen();
            // Undo takes only the blue stroke; the second rainbow stroke keeps its colour.
            Assert.Equal(White, P(s, 400, 700));
            Assert.Equal(second, P(s, 400, 600));
        }
    }
}
