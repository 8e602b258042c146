using UnityEngine;
using Xunit;

// Stamps: the stamp bar, placing a stamp at a size, moving and deleting it, with undo.
// Screen 768 x 1024: the canvas is 772 px high, from y = 252 up; a stamp is 15% of that at size 1.
public class StampTests
{
    // A page on the canvas, the stamp tool on, one stamp of the normal size (stamp2) dragged to 300,700.
    static App WithStamp()
    {
        App app = new App();
        app.Do("press ColoringPagesButton", "press list/1", "press Ok", "press StampButton", "drag stamp2 300 700");
        return app;
    }

    [Fact]
    public void StampDraggedFromTheBarLandsAtTheReleasePointAtTheChosenSize()
    {
        using (App app = WithStamp())
        {
            string s = app.Do("status");
            Assert.Contains("stamp bar: shown: General stamps_flowers_1, General stamps_hearts_1, common_sheet_0, common_sheet_1", s);
            // 15% of the 772 px canvas is 115.8, rounded to 116.
            Assert.Contains("stamps: General stamps_flowers_1 at 300,700 size 116\n", s);
            // y grows upwards, so this is 50 px left of and 50 px above the centre, inside the 58
            // px half-width.
            Color32 drawn = app.Screen().GetPixel(300 - 50, 700 + 50);
            Assert.True(drawn.r < 200, "the stamp is drawn");

            // another stamp of the bar, the largest size (2x)
            s = app.Do("press common_sheet_0", "drag stamp4 500 450", "status");
            // The largest size is twice the normal one: 2 x 116 = 232.
            Assert.Contains("stamps: General stamps_flowers_1 at 300,700 size 116, common_sheet_0 at 500,450 size 232\n", s);
            // undo takes the new stamp away
            s = app.Do("press UndoButton", "status");
            Assert.Contains("stamps: General stamps_flowers_1 at 300,700 size 116\n", s);
        }
    }

    [Fact]
    public void MovingAStampAndUndoPutsItBack()
    {
        using (App app = WithStamp())
        {
            Assert.Contains("stamps: General stamps_flowers_1 at 550,850 size 116\n", app.Do("drag 300 700 550 850", "status"));
            Assert.Contains("stamps: General stamps_flowers_1 at 300,700 size 116\n", app.Do("press UndoButton", "status"));
        }
    }

    [Fact]
    public void StampDroppedOnTheWasteBasketIsDeletedAndUndoBringsItBack()
    {
        using (App app = WithStamp())
        {
            // "hold" keeps the finger down so the basket can be checked before release; y 150 is
            // below the canvas, which starts at 252.
            Assert.Contains("waste basket: shown", app.Do("drag 300 700 300 150 hold", "status"));
            string s = app.Do("release", "status");
            Assert.Contains("stamps: \n", s);
            Assert.Contains("waste basket: hidden", s);
            Assert.Contains("stamps: General stamps_flowers_1 at 300,700 size 116\n", app.Do("press UndoButton", "status"));
        }
    }
}
