/*
 * Sends a coloring page to a separate puzzle app right away when its Android package is installed,
 * or after the user installs it. When the app is missing, puzzleFromCanvas or puzzleFromGallery
 * opens a download popup and records which source is waiting. GoToPuzzleAppDownloadPage marks that
 * the store was opened. OnApplicationFocus, when the app comes back, finishes the waiting share if
 * the package now exists. The three flags and the saved thumbnail are the state these steps share.
 */
using UnityEngine;
using UnityEngine.UI;

public class Puzzle : MonoBehaviour {

    /// <summary>
    /// At most one of these two is true, because each entry point sets its own flag and clears the
    /// other; the return handler uses them to tell which source to finish.
    /// </summary>
    bool busyWithPuzzleFromCanvas = false;
    bool busyWithSharingFromGallery = false;
    bool directedToPlayStore = false;
    /// <summary>
    /// Set only on the gallery path; on return, the focus handler rebuilds the "_share.png" file
    /// name from its page name.
    /// </summary>
    ColoringPageThumbnail thumbNailForPuzzle;

    public void puzzleFromCanvas()
    {
        Tracking.instance.logPuzzleShare("Canvas: Pushed puzzle piece on Canvas");

        if (Sharing.IsPackageInstalledOnAndroid(sharingMethods.Puzzle))
        {
            Tracking.instance.logPuzzleShare("Canvas: Puzzle app already installed: puzzle sent");
            SaveLoad.Instance.ShareOnNextFrame("puzzle");
        }
        else
        {
            Tracking.instance.logPuzzleShare("Canvas: Puzzle app not installed, popup opened");
            PopupManager.instance.OpenPopup(PopupType.PuzzleAskDownload);
            busyWithPuzzleFromCanvas = true;
            busyWithSharingFromGallery = false;
        }
    }

    public void GoToPuzzleAppDownloadPage()
    {
        // Set before the store opens, so that on return the focus handler can tell a store visit
        // from any other focus change.
        directedToPlayStore = true;
        Tracking.instance.logPuzzleShare("Popup: OK clicked go to Play Store");
        WindowManager.instance.OpenAppStore(SettingsIni.iniSettings.puzzle_package_name);
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            if(busyWithPuzzleFromCanvas && directedToPlayStore && Sharing.IsPackageInstalledOnAndroid(sharingMethods.Puzzle))
            {
                Tracking.instance.logPuzzleShare("Popup: back from Play Store after canvas, App installed, puzzle sent");
                SaveLoad.Instance.ShareOnNextFrame("puzzle");
            }
            else if (busyWithSharingFromGallery && directedToPlayStore && Sharing.IsPackageInstalledOnAndroid(sharingMethods.Puzzle))
            {
                Tracking.instance.logPuzzleShare("Popup: back from Play Store after Gallery, App installed, puzzle sent");
                Sharing.ShareImageFileOnAndroidWithMethod("Puzzle", thumbNailForPuzzle.ColoringPageName + "_share.png", sharingMethods.Puzzle);
            }
            else if (directedToPlayStore)
            {
                Tracking.instance.logPuzzleShare("Popup: back from Play Store, App not installed");
            }

            // Cleared on every focus gain, whichever branch ran, so a pending share is tried at
            // most once. Leaving the popup without visiting the store and then refocusing drops
            // the pending share.
            busyWithSharingFromGallery = false;
            busyWithPuzzleFromCanvas = false;
            directedToPlayStore = false;
        }
    }

    public void puzzleFromGallery (ColoringPageThumbnail thumb)
    {
        Tracking.instance.logPuzzleShare("Gallery: Pushed puzzle piece in Gallery");

        if(Sharing.IsPackageInstalledOnAndroid(sharingMethods.Puzzle))
        {
            Tracking.instance.logPuzzleShare("Gallery: Pushed puzzle piece in Gallery");
            Sharing.ShareImageFileOnAndroidWithMethod("Puzzle", thumb.ColoringPageName + "_share.png", sharingMethods.Puzzle);
        }
        else
        {
            Tracking.instance.logPuzzleShare("Gallery: Puzzle app not installed, popup opened");
            thumbNailForPuzzle = thumb;
            PopupManager.instance.OpenPopup(PopupType.PuzzleAskDownload);
            busyWithSharingFromGallery = true;
            busyWithPuzzleFromCanvas = false;
        }
    }
}
