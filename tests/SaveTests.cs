using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Drawings saved when leaving the canvas, listed in the gallery, reopened, deleted. The
// lined page (App.LinedPage) on 768x1024: squares around (210, 465), (556, 465), (210, 810), (556, 810);
// the saved images hold the canvas, which starts 252 pixels up.
public class SaveTests
{
    const string White = "FFFFFF";

    static App Run(string data = null)
    {
        return new App(data, "--resources", App.LinedResources());
    }

    static string Px(Texture2D t, int x, int y)
    {
        Color32 c = t.GetPixel(x, y);
        // Six hex digits, red then green then blue with no alpha, the same form as White and the
        // tint read from the status.
        return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
    }

    static Texture2D Png(string file)
    {
        Texture2D t = new Texture2D(2, 2);
        // LoadImage replaces the 2x2 placeholder size with the size of the PNG it reads.
        t.LoadImage(File.ReadAllBytes(file));
        return t;
    }

    // The saved drawings of a folder: the names their files start with.
    static string[] Saved(App app, string folder = "")
    {
        // "_total.png" is 10 characters, so ".../page_total.png" gives ".../page", the name the
        // drawing's other files add their suffixes to.
        return Directory.GetFiles(Path.Combine(app.Data, folder), "*_total.png").Select(f => f.Substring(0, f.Length - 10)).ToArray();
    }

    // The lined page opened from the list, then the given commands.
    static string[] OnPage(params string[] then)
    {
        return new[] { "press ColoringPagesButton", "press list/" + App.LinedPage, "wait 1", "press ZoomExplain/Ok" }.Concat(then).ToArray();
    }

    // Filled with a tint (which joins the colour history) and stamped; the clean image leaves the stamp out.
    [Fact]
    public void ALeftPageIsSavedAndReopensAfterARestartWithItsFillStampAndColours()
    {
        string name, tint;
        using (App app = Run())
        {
            // Leaving the canvas before anything is drawn must leave the saved count at zero.
            Assert.Contains("saved (0)", app.Do(OnPage("press CanvasHomeButton", "status")));   // untouched: not saved
            // The status colour is captured as six hex digits so it can be compared with Px.
            tint = Regex.Match(app.Do(OnPage("press Pencil5", "press Tint4", "status")), "colour: #(\\w{6})").Groups[1].Value;
            app.Do("tap 210 810", "press StampButton", "drag stamp2 556 465", "press CanvasHomeButton");
            name = Assert.Single(Saved(app));
            Assert.StartsWith(Path.Combine(app.Data, App.LinedPage), name);
            Assert.Contains("General stamps_flowers_1", File.ReadAllText(name + ".xml"));
            Texture2D clean = Png(name + "_clean.png"), share = Png(name + "_share.png");
            // The saved images start at the canvas, so screen y 810 is row 810 - 252 = 558 in the
            // file.
            Assert.Equal(tint, Px(clean, 210, 810 - 252));
            Assert.Equal(White, Px(clean, 556, 465 - 252));
            Assert.NotEqual(White, Px(share, 556, 465 - 252));
        }
        // and an older drawing whose name is shorter than 14 characters
        string older = Path.Combine(Path.GetDirectoryName(name), "page_total.png");
        File.Copy(name + "_total.png", older);
        // A day older than the saved drawing, so the gallery, which lists newest first, shows it
        // second.
        File.SetLastWriteTime(older, File.GetLastWriteTime(name + "_total.png").AddDays(-1));
        // Reusing the folder the drawing was saved in keeps both drawings across the restart.
        using (App app = Run(Path.GetDirectoryName(name)))
        {
            string shortName = Path.GetFileName(name);
            Assert.Contains("gallery: " + shortName + ", page\n", app.Do("press btn-gallery", "status"));
            string s = app.Do("press gallery/1", "wait 1", "status");
            // The colour history lists eight hex digits, the tint followed by an FF alpha.
            Assert.Contains("history: #" + tint + "FF", s);
            Assert.Contains("stamps: General stamps_flowers_1 at 556,465", s);
            // The screenshot covers the whole screen, so no 252 offset is taken here.
            Assert.Equal(tint, Px(app.Screen(), 210, 810));
            // changed and left again: the same entry
            Assert.Contains("saved (2): " + shortName + ", page\n", app.Do("tap 556 810", "press CanvasHomeButton", "status"));
            Assert.Equal(tint, Px(Png(name + "_clean.png"), 556, 810 - 252));
        }
    }

    [Fact]
    public void DeletingRemovesTheFilesAndThumbnailAndTheLastGreysTheGalleryButton()
    {
        using (App app = Run())
        {
            app.Do(OnPage("tap 210 810", "press CanvasHomeButton"));
            app.Do("press BlankPageButton", "drag 200 800 400 600", "press CanvasHomeButton", "press btn-gallery");
            string s = app.Do("press gallery/2/delete", "status");   // newest first: the coloured page is second
            // Every file starting with the page name is gone: xml, total, clean and share.
            Assert.Empty(Directory.GetFiles(app.Data, App.LinedPage + "*"));
            Assert.Matches("gallery: clear/coloring_[0-9_]+\n", s);
            Assert.Contains("gallery button: active", s);
            s = app.Do("press gallery/1/delete", "status");
            Assert.Empty(Directory.GetFiles(Path.Combine(app.Data, "clear")));
            Assert.Contains("gallery: \n", s);
            Assert.Contains("gallery button: grey", s);
        }
    }

    // A mystery page drawn on is saved when the app loses focus; a blank page when left.
    [Fact]
    public void BlankAndMysteryPagesAreSavedInTheirFoldersAndStayInTheGallery()
    {
        string data;
        using (App app = Run())
        {
            app.Do("press MysteryButton", "press MysteryQuestion/Yes", "wait 1", "press ZoomExplain/Ok", "tap 210 810", "focus lost", "focus back");
            Assert.Single(Saved(app, "mystery"));
            data = app.Data;
        }
        using (App app = Run(data))
        {
            Assert.Contains("gallery button: active", app.Do("status"));   // a mystery drawing alone keeps it active
            app.Do("press BlankPageButton", "drag 200 800 400 600", "press CanvasHomeButton");
            Assert.Single(Saved(app, "clear"));
            // The blank drawing is newer, so it comes before the mystery one.
            Assert.Matches("gallery: clear/coloring_[0-9_]+, mystery/", app.Do("press btn-gallery", "status"));
        }
    }
}
