// The typed commands (Usage): a user's fingers, keys and waiting, one a line; after each the app settles.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Commands
{
    const int Settle = 10;   // frames after each command
    const string Usage = "press NAME | PARENT/NAME | list/PAGE[/CHILD] | gallery/PAGE[/CHILD]   (PAGE: name or 1-based index)\n" +
        "slider NAME VALUE | tap X Y | drag X1 Y1|NAME X2 Y2 [STEPS] [hold] | release | zoom X Y FACTOR | back | wait SECONDS\n" +
        "frames N | focus lost|back | status | screenshot FILE | install PACKAGE | quit | help      (X, Y: pixels from bottom-left)";

    public static int Run(TextReader input, bool echo)
    {
        // Lets the scene settle before the first command; ready is printed only if the app did not
        // quit meanwhile.
        if (Frames(Settle))
            Console.WriteLine("ready");
        string line;
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped, so scripts can hold comments.
            if (line == "" || line.StartsWith("#"))
                continue;
            if (echo)
                Console.WriteLine("> " + line);
            try
            {
                if (!Do(line))
                    break;
            }
            catch (Exception e)
            {
                // Parse errors and missing arguments report the line. No exception ends the
                // session; the next line is read.
                Console.WriteLine("error: " + (e is FormatException || e is IndexOutOfRangeException ? "bad arguments for: " + line : e.Message));
            }
        }
        Console.WriteLine("quit");
        // Returns 0 whether the input ran out, quit was typed or the app quit.
        return 0;
    }

    // Runs frames until n are done or the app quits; false when it quit.
    static bool Frames(int n)
    {
        // Stops early once the app asks to quit.
        for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
            Scene.Frame();
        return !EngineHost.QuitRequested;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // One command; false when it ends the session.
    public static bool Do(string line)
    {
        string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // Everything after the command word, so names with spaces survive for press, slider,
        // screenshot and install.
        string rest = line.Substring(a[0].Length).Trim();
        switch (a[0].ToLowerInvariant())
        {
            case "press":
                Press(rest);
                break;
            case "slider":
                // The value is the last word and the name is everything before it, so slider Brush
                // Size 0.5 sets Brush Size to 0.5.
                Slider(rest.Substring(0, rest.LastIndexOf(' ')).Trim(), F(a[a.Length - 1]));
                break;
            case "tap":
                Tap(new Vector2(F(a[1]), F(a[2])));
                break;
            case "drag":
                bool hold = a[a.Length - 1] == "hold";
                float x1;
                // A number as the second word means coordinates, with the end point at a[3].
                // Otherwise that word names a UI object whose centre is the start, with the end
                // point at a[2].
                int toAt = float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x1) ? 3 : 2;
                Vector2 from = toAt == 3 ? new Vector2(x1, F(a[2])) : Centre(a[1]);
                // STEPS is read only when a word is left after the end point, not counting hold.
                // drag 10 10 100 100 hold uses 15 steps; drag 10 10 100 100 30 uses 30.
                Drag(from, new Vector2(F(a[toAt]), F(a[toAt + 1])), a.Length > toAt + 2 + (hold ? 1 : 0) ? int.Parse(a[toAt + 2]) : 15, hold);
                break;
            case "release":
                Touch();
                break;
            case "zoom":
                Zoom(new Vector2(F(a[1]), F(a[2])), F(a[3]));
                break;
            case "back":
                // Unity reports Android's back button as Escape.
                EngineHost.PressKey(KeyCode.Escape);
                break;
            case "wait":
                Wait(F(a[1]));
                // wait and frames have already run their frames, so they skip the settling frames.
                return true;
            case "frames":
                Frames(int.Parse(a[1]));
                return true;
            case "focus":
                // back resumes, then gives focus; anything else takes focus away, then pauses, so
                // the two calls come in mirrored order.
                bool back = a[1] == "back";
                if (back)
                    EngineHost.SendApplicationPause(false);
                EngineHost.SendApplicationFocus(back);
                if (!back)
                    EngineHost.SendApplicationPause(true);
                break;
            case "status":
                Status.Print();
                return true;
            case "screenshot":
                EngineHost.Screenshot(rest);
                Console.WriteLine("screenshot: " + Path.GetFullPath(rest));
                return true;
            case "install":
                EngineHost.InstallPackage(rest);
                Console.WriteLine("installed: " + rest);
                return true;
            case "quit":
                EngineHost.SendApplicationQuit();
                return false;
            case "help":
                Console.WriteLine(Usage);
                return true;
            default:
                Console.WriteLine("unknown command: " + a[0] + " (try help)");
                return true;
        }
        // Settling frames for the commands that reach here; the others returned above.
        Frames(Settle);
        return true;
    }

    // Game time passes, and at least as much time on the clock (the app's promo timing reads the clock).
    static void Wait(float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // Example: with a frame time of 0.02 s, 2 s runs 100 frames. If those took 0.5 s on the
        // clock, the remaining 1.5 s is slept.
        Frames(Mathf.CeilToInt(seconds / EngineHost.FrameTime));
        // Negative when the frames took longer than the requested time; then there is no sleep.
        int left = (int)(seconds * 1000 - clock.ElapsedMilliseconds);
        if (left > 0 && !EngineHost.QuitRequested)
            Thread.Sleep(left);
    }

    // ---- press: a click on a button or toggle that is on the screen and not covered ----

    static void Press(string path)
    {
        List<GameObject> found = Find(path);
        if (found.Count == 0)
        {
            Console.WriteLine("not found: " + path);
            return;
        }
        // A stable sort: active objects move to the front and keep their scene order, and the
        // first unblocked one is pressed.
        found = found.OrderByDescending(g => g.activeInHierarchy).ToList();   // the reason given: of an active one
        GameObject target = found.FirstOrDefault(g => Blocker(g) == null);
        if (target == null)
        {
            Console.WriteLine("cannot press " + path + ": " + Blocker(found[0]));
            return;
        }
        // A false from EngineHost.Press is reported as not enabled.
        if (!EngineHost.Press(target))
            Console.WriteLine("cannot press " + path + ": not enabled");
    }

    static List<GameObject> Find(string path)
    {
        string[] parts = path.Split('/');
        var result = new List<GameObject>();
        string[] rows = { "list", "gallery" };
        // list/ and gallery/ address thumbnails of the index rows by name or position instead of
        // by scene path.
        if (parts.Length >= 2 && rows.Contains(parts[0]))
        {
            GameObject row = (GameObject)Scene.Get(InitColoringpageIndex.instance, parts[0] == "list" ? "ClearColoringpageLayoutGroup" : "SavedDrawingsLayoutGroup");
            // Only shown thumbnails count, so index 1 is the first visible one, not the first
            // child.
            List<Transform> thumbs = row.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
            int n;
            // A number outside 1 to the count finds nothing: list/0, or list/11 with 10
            // thumbnails.
            Transform thumb = int.TryParse(parts[1], out n) ? (n >= 1 && n <= thumbs.Count ? thumbs[n - 1] : null)
                : thumbs.FirstOrDefault(t => t.GetComponent<ColoringPageThumbnail>().ColoringPageName == parts[1]);
            if (thumb != null && parts.Length > 2)
                thumb = thumb.Find(string.Join("/", parts.Skip(2)));
            if (thumb != null)
                result.Add(thumb.gameObject);
            return result;
        }
        foreach (GameObject g in Under(Scene.UiRoot))
        {
            // Only selectables whose name is the last part qualify.
            if (g.name != parts[parts.Length - 1] || g.GetComponent<Selectable>() == null)
                continue;
            Transform t = g.transform.parent;
            int i = parts.Length - 2;
            // Walks up the parents, matching the remaining parts from the right and skipping
            // others in between, so A/B matches a B with an A anywhere above it.
            for (; t != null && i >= 0; t = t.parent)
                if (t.name == parts[i])
                    i--;
            // Every part matched.
            if (i < 0)
                result.Add(g);
        }
        return result;
    }

    // Every UI object, also inactive ones (so that press can tell why it cannot press one).
    static IEnumerable<GameObject> Under(Transform t)
    {
        yield return t.gameObject;
        foreach (Transform child in t)
            foreach (GameObject g in Under(child))
                yield return g;
    }

    // Why a user could not reach the object now, or null.
    static string Blocker(GameObject g)
    {
        if (!g.activeInHierarchy)
            return "not active";
        RectTransform rt = g.transform as RectTransform;
        if (rt != null && rt.position.y < -Scene.H / 2)
            return "not on the screen";
        // Checked before popups: while the wait panel shows, only its own children are reachable.
        if (Scene.WaitPanel.activeInHierarchy && !g.transform.IsChildOf(Scene.WaitPanel.transform))
            return "behind the wait panel";
        // The last open popup in Scene.Popups counts as the top one; anything outside it is
        // blocked.
        PopupScreen open = Scene.Popups.LastOrDefault(p => p != null && p.gameObject.activeInHierarchy && Scene.PopupShown(p));
        if (open != null && !g.transform.IsChildOf(open.transform))
            return "behind the popup " + open.Type;
        return null;
    }

    static void Slider(string path, float value)
    {
        List<GameObject> found = Find(path);
        // Needs a reachable match that carries a Slider.
        GameObject target = found.FirstOrDefault(g => Blocker(g) == null && g.GetComponent<Slider>() != null);
        if (target == null || !EngineHost.SetSlider(target, value))
        {
            Console.WriteLine("cannot set slider " + path + (found.Count > 0 ? ": " + Blocker(found[0]) : ": not found"));
            return;
        }
        Action endDrag;
        // After setting, the end-drag action registered for this slider, if any, runs as if the
        // user let go of the handle.
        if (Scene.SliderEndDrag.TryGetValue(target, out endDrag))
            endDrag();
    }

    // ---- fingers: Input gets them frame by frame; a tap on a button also clicks it, as the EventSystem would ----

    static void Touch(params Vector2[] fingers)
    {
        if (Input.touchCount == 0 && fingers.Length > 0)   // a finger comes down: the EventSystem passes it to the UI under it
            EngineHost.PointerDown(fingers[0]);
        // Each call sets the whole set of fingers for one frame; a call with none lifts them all.
        EngineHost.SetTouches(fingers);
        Frames(1);
    }

    static void Tap(Vector2 p)
    {
        // The target is taken before the touch and compared after it, so a tap clicks only when
        // the same button is still under the point.
        GameObject down = ClickTarget(p);
        Touch(p);
        Touch();
        if (down != null && ClickTarget(p) == down && !EngineHost.QuitRequested)
            EngineHost.Press(down);
    }

    // hold: the finger stays down at the end (until release)
    static void Drag(Vector2 from, Vector2 to, int steps, bool hold = false)
    {
        // Start and end get frames of their own, so 15 steps make 17 touch frames before the lift.
        Touch(from);
        for (int i = 1; i <= steps; i++)
            Touch(Vector2.Lerp(from, to, (float)i / steps));
        Touch(to);
        if (!hold)
            Touch();
    }

    // The screen centre of the active UI object of that name (PARENT/NAME also works).
    static Vector2 Centre(string path)
    {
        string[] parts = path.Split('/');
        // Here PARENT must be the direct parent, unlike press, where it may be any ancestor.
        RectTransform rt = Under(Scene.UiRoot).Where(g => g.activeInHierarchy && g.name == parts[parts.Length - 1]
            && (parts.Length < 2 || g.transform.parent.name == parts[parts.Length - 2])).Select(g => g.transform as RectTransform).FirstOrDefault(r => r != null);
        if (rt == null)
            throw new Exception("not found: " + path);
        Vector3 s = rt.lossyScale;
        // Moves from the pivot to the centre: pivot (0,0) with size 100×40 at scale 1 gives
        // position + (50, 20).
        return (Vector2)rt.position + Vector2.Scale(new Vector2(0.5f, 0.5f) - rt.pivot, Vector2.Scale(rt.sizeDelta, s));
    }

    static void Zoom(Vector2 centre, float factor)
    {
        // Two fingers start 60 px either side of the centre and move over 11 frames to 120 ×
        // factor apart; factor 2 ends 240 px apart.
        Vector2 d = new Vector2(60, 0);
        for (int i = 0; i <= 10; i++)
        {
            Vector2 s = d * Mathf.Lerp(1, factor, i / 10f);
            Touch(centre - s, centre + s);
        }
        Touch();
    }

    // The button or toggle that a click at p reaches: the topmost UI hit and its parents.
    static GameObject ClickTarget(Vector2 p)
    {
        EventSystem es = EventSystem.current;
        if (es == null)
            return null;
        var hits = new List<RaycastResult>();
        es.RaycastAll(new PointerEventData(es) { position = p }, hits);
        if (hits.Count == 0)
            return null;
        // From the topmost hit upward, the first Button or Toggle on the way is the target, so a
        // tap on a button's label clicks the button.
        for (Transform t = hits[0].gameObject.transform; t != null; t = t.parent)
            if (t.GetComponent<Button>() != null || t.GetComponent<Toggle>() != null)
                return t.gameObject;
        return null;
    }
}
