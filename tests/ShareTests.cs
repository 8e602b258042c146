/*
 * Each test drives the app with scripted command strings and checks the returned text log for
 * sharing behaviour. The first test covers app-specific share intents, including a JPEG whose
 * pixels match the drawing. The second covers the puzzle app's install prompt and the store round
 * trip. The third covers the storage-permission refusal on API 18. Every test opens a page with
 * the shared Open prefix, then matches substrings or regexes against the log.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Sharing the drawing, the puzzle app and its ask-to-install popup, the legacy path (API < 19).
public class ShareTests
{
    /// <summary>
    /// Steps are joined with '|' because Do splits on that character, so a single command must
    /// never contain one.
    /// </summary>
    const string Open = "press ColoringPagesButton|press list/1|wait 1|press ZoomExplain/Ok";

    static string Do(App app, string lines) { return app.Do(lines.Split('|')); }

    [Fact]
    public void ACanvasShareStartsTheIntentOfItsAppWithAReadableJpegOfTheDrawing()
    {
        using (App app = new App("--resources", App.LinedResources(), "--installed", "com.twitter.android"))
        {
            string s = Do(app, Open + "|tap 210 465|press ShareButton|press ShareDrawing/Facebook|press ShareDrawing/Twitter");
            Assert.Contains("cannot press ShareDrawing/Facebook: not active", s);   // not installed: its button is hidden
            // Group 1 captures the written JPEG's path so the test can load the actual file from
            // disk.
            Match m = Regex.Match(s, "startActivity: android.intent.action.SEND type=image/jpeg package=com.twitter.android text=\"Like to draw too\\?[^\"]*\" stream=(\\S+tempshare/\\S+\\.jpg)");
            Assert.True(m.Success, s);
            Texture2D jpg = new Texture2D(2, 2);
            Assert.True(jpg.LoadImage(File.ReadAllBytes(m.Groups[1].Value)));
            // the share rectangle starts at 2% of the width, at the canvas's bottom
            int x0 = Mathf.RoundToInt(0.02f * Scene.W), y0 = Scene.CanvasMinY;
            // Screen points are shifted by the share rectangle's origin: the tap at x 210 reads
            // pixel 210 - x0. The tapped area should be filled red, 556 untouched white and 383 a
            // dark outline.
            Color32 filled = jpg.GetPixel(210 - x0, 465 - y0), other = jpg.GetPixel(556 - x0, 465 - y0), line = jpg.GetPixel(383 - x0, 465 - y0);
            Assert.True(filled.r > 200 && filled.g < 60 && filled.b < 60, filled.ToString());
            Assert.True(other.r > 230 && other.g > 230 && other.b > 230, other.ToString());
            Assert.True(line.r < 60 && line.g < 60 && line.b < 60, line.ToString());

            // Losing and regaining focus returns the app to a state where ShareButton can be
            // pressed again.
            s = Do(app, "focus lost|focus back|press ShareButton|press ShareDrawing/Mail");   // mail: a chooser, no package
            Assert.Contains("startActivity: chooser \"Share\": android.intent.action.SEND type=message/rfc822 text=", s);
        }
    }

    [Fact]
    public void ThePuzzleWithoutItsAppAsksToInstallItOpensTheStoreAndSharesWhenBackInstalled()
    {
        using (App app = new App())
        {
            Assert.Contains("popup: PuzzleAskDownload", Do(app, Open + "|press PuzzleButton|status"));
            string s = Do(app, "press PuzzleAskDownload/Ok|focus lost|focus back");
            Assert.Contains("open url: market://details?id=com.raldavel.jigsaw&", s);
            Assert.DoesNotContain("startActivity", s);   // back without installing: nothing shared
            // Installing while focus is away is what lets the return trigger the puzzle share
            // instead of nothing.
            s = Do(app, "press PuzzleButton|press PuzzleAskDownload/Ok|focus lost|install com.raldavel.jigsaw|focus back");
            Assert.Matches("startActivity: android.intent.action.SEND type=image/jpeg package=com.raldavel.jigsaw .* stream=\\S+\\.jpg", s);
        }
    }

    [Fact]
    public void TheLegacyPathAsksForStorageAndARefusalShowsTheNotification()
    {
        using (App app = new App("--api", "18", "--refuse-permission"))
        {
            string s = Do(app, Open + "|press ShareButton|press ShareDrawing/All|status");
            Assert.Contains("permission WRITE_EXTERNAL_STORAGE: refused", s);
            Assert.Contains("popup: Notification \"Sharing failed. For sharing your artwork we need permission", s);
            // Carriage returns are stripped so the empty intent list, a label followed directly by
            // a newline, matches on any line ending.
            Assert.Contains("intents started: \n", s.Replace("\r", ""));

            // This static flag is shared engine state and is flipped mid-test to simulate a later
            // grant.
            EngineHost.RefuseStoragePermission = false;   // the user allows it in the device's settings
            s = Do(app, "focus lost|focus back|press Notification/Ok|press ShareButton|press ShareDrawing/All");
            // The legacy path writes to a fixed ShareImage.jpg under the app's data folder.
            Assert.Contains("stream=" + Path.Combine(app.Data, "tempshare", "ShareImage.jpg"), s);
        }
    }
}
