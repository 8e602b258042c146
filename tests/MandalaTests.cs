/*
 * Drives the mandala creator through App commands and checks the result by sampling screen pixels
 * around the rotation centre. Each test opens the creator with the straight-line tool and draws
 * with drag commands. Counts and popups are read from status lines. Pixel checks index GetPixels32
 * as rows 768 wide, so they fit only the default screen.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The mandala creator. The default screen (768 x 1024) puts the rotation centre at (384, 638).
public class MandalaTests
{
    const int X = 384, Y = 638;
    // a chord 100 above the centre: in 16 copies a closed 16-gon
    const string Polygon = "drag 334 738 434 738";

    static App Creator()
    {
        App app = new App();
        app.Do("press MandalaCreatorButton", "press ZoomExplain/Ok", "press MandalaStraight");
        return app;
    }

    /// <summary>
    /// Dark means red below 128, read at y × 768 + x with rows counted from the bottom, as
    /// GetPixels32 orders them.
    /// </summary>
    static bool Dark(Color32[] px, int x, int y) { return px[y * 768 + x].r < 128; }

    static bool White(Color32 c) { return c.r > 240 && c.g > 240 && c.b > 240; }

    [Fact]
    public void AShapeIsDrawnInAsManyRotatedCopiesAsSegments()
    {
        using (App app = Creator())
        {
            // The drag runs from radius 60 to 140 straight above the centre, so each copy crosses
            // radius 100.
            string s = app.Do("slider SegmentSlider 7", "drag 384 698 384 778", "status");
            Assert.Contains("mandala: 7 segments, 7 helper lines shown, 7 lines drawn, OK active", s);
            // the radial line crosses the circle of radius 100 once per copy
            Color32[] px = app.Screen().GetPixels32();
            int runs = 0;
            // Walks the circle in 720 half-degree steps and counts light-to-dark changes. Angle 0
            // is (384, 738), on the drawn line. The step from 719 to 720 ends on that same point,
            // so the run starting there is counted too.
            for (int a = 0; a < 720; a++)
            {
                double r0 = a * Math.PI / 360, r1 = (a + 1) * Math.PI / 360;
                if (!Dark(px, X + (int)Math.Round(100 * Math.Sin(r0)), Y + (int)Math.Round(100 * Math.Cos(r0)))
                    && Dark(px, X + (int)Math.Round(100 * Math.Sin(r1)), Y + (int)Math.Round(100 * Math.Cos(r1))))
                    runs++;
            }
            Assert.Equal(7, runs);
        }
    }

    [Fact]
    public void ALineEndingNearAnEarlierOneSnapsToItUnlessThatWasUndone()
    {
        using (App app = Creator())
        {
            // ends 6 pixels short of the polygon: snapped, the gap is drawn
            app.Do(Polygon, "drag 384 670 384 732");
            // Y + 96 lies between the stroke's end at Y + 94 and the polygon at Y + 100, so it is
            // dark only if the end moved.
            Assert.True(Dark(app.Screen().GetPixels32(), X, Y + 96));
            // undo both: the polygon's snapping points go with it
            string s = app.Do("press CreatorUndoButton", "press CreatorUndoButton", "drag 384 670 384 732", "status");
            // One stroke counts 16, one per copy, so both earlier strokes are gone.
            Assert.Contains("16 lines drawn", s);
            Assert.False(Dark(app.Screen().GetPixels32(), X, Y + 96));
            // a line ending just inside the right edge looks for a line to snap to within the canvas
            Assert.Contains("32 lines drawn", app.Do("drag 700 700 766 788", "status"));
        }
    }

    [Fact]
    public void OkMakesAColouringPageWhoseRegionsFill()
    {
        using (App app = Creator())
        {
            Assert.Contains("popup: MakeColoringpageOfMandala", app.Do(Polygon, "press OkButton", "status"));
            string s = app.Do("press MakeColoringpageOfMandala/FreeContent/Ok", "tap 384 638", "status");
            Assert.Contains("page: canvas", s);
            Color32[] px = app.Screen().GetPixels32();
            // The centre tap filled the region the polygon closes, while 200 above the centre
            // stays outside it.
            Assert.False(White(px[Y * 768 + X]));
            Assert.True(White(px[(Y + 200) * 768 + X]));
        }
    }

    [Fact]
    public void ASavedMandalaIsListedFirstAndOpensAsAPageThatFills()
    {
        using (App app = Creator())
        {
            Assert.Contains("popup: SaveMandalaGoingHome", app.Do(Polygon, "press CreatorHomeButton", "status"));
            app.Do("press SaveMandalaGoingHome/FreeContent/Yes");
            // Single fails unless exactly one image besides thumbnails was written.
            string png = Directory.GetFiles(Path.Combine(app.Data, "createdMandala"), "mandala_*.png").Single(f => !f.EndsWith("_thumb.png"));
            Assert.True(File.Exists(png.Replace(".png", "_thumb.png")));
            string name = "createdMandala/" + Path.GetFileNameWithoutExtension(png);
            // A second App on the same data folder starts as a later launch would.
            using (App again = new App(app.Data))
            {
                string s = again.Do("status", "press ColoringPagesButton", "press list/1", "wait 1", "tap 384 638", "status");
                Assert.Contains("list (5): " + name + ",", s);
                Assert.Contains("gallery button: active", s);
                Assert.Contains("page: canvas", s);
                Color32[] px = again.Screen().GetPixels32();
                Assert.False(White(px[Y * 768 + X]));
                Assert.True(White(px[(Y + 200) * 768 + X]));
            }
        }
    }
}
