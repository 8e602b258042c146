// The colour bar under the canvas: the pencils, the rainbow pencil, the colour history, the extend bar with
// the tint selector, the line style and stamp size selectors; what ComplexColorbar, ShowExtendBar, PushDown,
// DrawerMain.coloredImages, WindowManager's line images and white-colour backgrounds and StampWastebasket use.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class Scene
{
    static Transform selectBarForeground;
    static ShowSelectBar showSelectBar;
    static Transform pencilRow, tintRow;
    static Animator extendAnimator;

    /// <summary>
    /// Twelve primaries give twelve pencils, Pencil1 to Pencil12.
    /// </summary>
    static readonly Color[] primaries = { new Color(0.9f, 0.1f, 0.1f), new Color(1f, 0.55f, 0f), new Color(1f, 0.9f, 0f),
        new Color(0.2f, 0.75f, 0.2f), new Color(0f, 0.6f, 1f), new Color(0.2f, 0.2f, 0.8f), new Color(0.6f, 0.2f, 0.8f),
        new Color(1f, 0.5f, 0.7f), new Color(0.55f, 0.3f, 0.1f), Color.black, Color.gray, Color.white };
    /// <summary>
    /// LineStyleSelector makes one button per value and scales its sample line by value / 100.
    /// </summary>
    public static readonly int[] LineSizes = { 50, 100, 200, 300 };
    const int Tints = 12;   // SetColorsOfColorTintPicker: light tints 0.1..0.85, the colour, dark ones to 1.75 (> 1.74: black for a grey)

    /// <summary>
    /// Reads selectBarColoring, the wastebasket and windowManager's LineButton and FillButton, and
    /// finds lineDrawerObject by name, so BuildCanvas and BuildCanvasGui must have run first.
    /// </summary>
    static void BuildColorbar()
    {
        Transform bar = selectBarColoring.transform;
        GameObject background = Img("SelectBarBackground", bar, 0, 0, W, BarH, new Color(0.85f, 0.85f, 0.85f)).gameObject;
        selectBarForeground = UI("SelectBarForeground", bar, 0, 0, W, BarH).transform;
        showSelectBar = selectBarForeground.gameObject.AddComponent<ShowSelectBar>();
        Animator selectAnimator = selectBarForeground.gameObject.AddComponent<Animator>();
        GameObject complex = UI("ComplexColorBar", selectBarForeground, 0, 0, W, BarH).gameObject;
        // The lambda reads the animator's ColorBarUp parameter each time it is called, not once
        // here.
        Slide(complex, () => selectAnimator.GetBool("ColorBarUp"));
        Set(colorBarController, "complexColorBar", complex);
        Set(colorBarController, "simpleColorBar", UI("SimpleColorBar", selectBarForeground, 0, 0, W, BarH, false).gameObject);

        // one row: the rainbow pencil, the history pencils (put first by AddColorToHystory), the primaries;
        // PushDown raises the pressed pencil and lowers its siblings
        float size = BarH * 0.6f;
        // With size = 0.6 BarH and the row at y = 0.2 BarH, the pencils span 0.2 to 0.8 BarH,
        // leaving 0.2 BarH on each side.
        RectTransform pencils = ScrollRow("PencilScroll", complex.transform, size, out ScrollRect pencilScroll, "ColoringPencils", BarH * 0.2f);
        pencilRow = pencils;
        // Instead of passing itself, the rainbow pencil passes true to the line drawer's
        // UseRainbow setter, and then also calls ActivateRainbow.
        GameObject rainbow = Pencil("RainbowBackground", pencils, Color.white, size, lineDrawerOf(), "set_UseRainbow", true);
        Click(rainbow, drawerMain, "ActivateRainbow");
        GameObject first = null;
        for (int i = 0; i < primaries.Length; i++)
        {
            // Each primary's clicks are registered in this order: SelectPrimaryColor with the
            // pencil, doPush, SetColorsOfColorTintPicker with the pencil, then
            // ShowExtendBarColor(true).
            GameObject pencil = Pencil("Pencil" + (i + 1), pencils, primaries[i], size, complexColorbar, "SelectPrimaryColor");
            // a press also opens the tint selector with its tints, as SelectPrimaryColor itself does in the simple theme
            Click(pencil, extendBar, "SetColorsOfColorTintPicker", pencil);
            Click(pencil, extendBar, "ShowExtendBarColor", true);
            // Keeps only the first primary, Pencil1, for startColorPencil.
            first = first ?? pencil;
        }
        // The history template is inactive and lives under UiRoot, not in the pencil row, so
        // ColorbarStatus, which looks only at the row's active children, never lists it.
        GameObject mother = Pencil("HistoryPencil", UiRoot, Color.white, size, complexColorbar, "SelectNewColorFromHistory");
        mother.SetActive(false);

        // eh = 1.2 size = 0.72 BarH; the extend bar starts at y = BarH, the select bar's height.
        float eh = size * 1.2f;
        GameObject extended = UI("ExtendBar", bar, 0, BarH, W, eh).gameObject;
        extendAnimator = extended.AddComponent<Animator>();
        // The bar counts as up when either Up or UpFast is set; ColorbarStatus tests the same
        // pair.
        Slide(extended, () => extendAnimator.GetBool("Up") || extendAnimator.GetBool("UpFast"));
        Img("ExtendBarBackground", extended.transform, 0, 0, W, eh, new Color(0.95f, 0.95f, 0.95f));
        GameObject tints = UI("ColorTintSelector", extended.transform, 0, 0, W, eh, false).gameObject;
        tintRow = UI("TintButtons", tints.transform, 0, size * 0.1f, W, size);
        Rows.Add((RectTransform)tintRow);
        // Twelve tint buttons, each W/12 minus 10 wide; a click passes the tint button itself.
        for (int i = 0; i < Tints; i++)
        {
            GameObject tint = Btn("Tint" + (i + 1), tintRow, 0, 0, W / (float)Tints - 10, size);
            Click(tint, complexColorbar, "SelectNewColorFromTintSelector", tint);
        }
        Set(extendBar, "colorTintSelector", tints);
        Set(extendBar, "colorTintSelectorButtonContainer", tintRow.gameObject);
        // Building the line selector also fills drawerMain.coloredImages and two windowManager
        // fields.
        Set(extendBar, "lineStyleSelector", LineStyleSelector(extended.transform, eh));
        Set(extendBar, "stampSizeSelector", UI("StampSizeSelector", extended.transform, 0, 0, W, eh, false).gameObject);
        Set(extendBar, "extendbarAnimator", extendAnimator);
        Set(windowManager, "showExtendBar", extendBar);
        ((GameObject)Get(windowManager, "LineButton")).GetComponent<Toggle>().onValueChanged.AddPersistentListener(extendBar, "ShowExtendBarLine");
        ExtendButton("Line", "ToggleExtendBarLine");
        ExtendButton("Stamp", "ToggleExtendBarStamp");

        Set(complexColorbar, "rainbowPencil", rainbow);
        // One row is both the colouring and the history container, so history pencils and
        // primaries scroll together.
        Set(complexColorbar, "coloringPencilsContainer", pencils.gameObject);
        Set(complexColorbar, "historyPencilsContainer", pencils.gameObject);
        Set(complexColorbar, "startColorPencil", first);
        Set(complexColorbar, "motherHistoryPencil", mother);
        Set(complexColorbar, "historyPrimaryColorsAnimator", complex.AddComponent<Animator>());
        Set(complexColorbar, "lineDrawObject", lineDrawerOf());
        Set(complexColorbar, "pencilScrollRect", pencilScroll);
        Set(complexColorbar, "verspringingScrollrectBijVerwijderingRainbow", -0.06f);
        Set(windowManager, "lineDrawer", lineDrawerOf());

        // BottomBar covers 0 to Banner, and BottomBarFill is a strip 2 high directly above it.
        wastebasket.extendedBar = extended;
        wastebasket.selectBarBackground = background;
        wastebasket.selectBarForeground = selectBarForeground.gameObject;
        wastebasket.bottomBar = Img("BottomBar", UiRoot, 0, 0, W, Banner, Color.gray).gameObject;
        wastebasket.bottomBarFill = Img("BottomBarFill", UiRoot, 0, Banner, W, 2, Color.gray).gameObject;
        wastebasket.SelectbarAnimator = selectAnimator;
    }

    // Line sizes (WindowManager.SetLineSizePercentage) with an example line of the current size; the lines
    // take the current colour (DrawerMain.coloredImages), their backgrounds grey for white (BackgroundsWhiteColorOverride).
    static GameObject LineStyleSelector(Transform extended, float eh)
    {
        GameObject selector = UI("LineStyleSelector", extended, 0, 0, W, eh, false).gameObject;
        // line is 0.8% of H but at least 3, and the width is split into LineSizes.Length + 2 = 6
        // slots, two for the example and one per size; with H = 1000, line = 8 and the sample
        // lines are 4, 8, 16 and 24 high.
        float line = Mathf.Max(0.008f * H, 3f), bw = W / (LineSizes.Length + 2f);
        var colored = new List<Image>();
        var backgrounds = new List<Image>();
        Image example = Img("LineExampleBackground", selector.transform, 10, eh * 0.1f, 2 * bw - 20, eh * 0.8f, Color.white);
        backgrounds.Add(example);
        Image exampleLine = Img("LineExample", example.transform, bw * 0.2f, eh * 0.4f - line / 2, 2 * bw * 0.8f - 20, line, Color.black);
        for (int i = 0; i < LineSizes.Length; i++)
        {
            // Size button i sits in slot i + 2 with a margin of 5 on each side.
            GameObject b = Btn("LineSize" + LineSizes[i], selector.transform, (i + 2) * bw + 5, eh * 0.1f, bw - 10, eh * 0.8f,
                windowManager, "SetLineSizePercentage", LineSizes[i]);
            backgrounds.Add(b.GetComponent<Image>());
            float h = line * LineSizes[i] / 100f;
            colored.Add(Img("Line", b.transform, bw * 0.1f, eh * 0.4f - h / 2, bw * 0.6f, h, Color.black));
        }
        Transform lineTool = ((GameObject)Get(windowManager, "LineButton")).transform, fillTool = ((GameObject)Get(windowManager, "FillButton")).transform;
        Image lineIcon = Img("LineIcon", lineTool, W / 36f, H * 0.03f, W / 18f, line, Color.black);
        colored.AddRange(new[] { exampleLine, lineIcon, Img("FillIcon", fillTool, W / 36f, H * 0.01f, W / 18f, H * 0.02f, Color.black) });
        backgrounds.Add(lineTool.GetComponent<Image>());
        backgrounds.Add(fillTool.GetComponent<Image>());
        // With raycasts off, presses on the lines and icons reach the buttons and toggles beneath
        // them.
        foreach (Image i in colored)
            i.raycastTarget = false;
        // Seven coloured images (four sample lines, the example line, the line and fill icons) and
        // seven backgrounds (the example, four size buttons, the two tool toggles).
        drawerMain.coloredImages = colored.ToArray();
        Set(windowManager, "GuiLineTextures", new[] { exampleLine, lineIcon });
        Set(windowManager, "BackgroundsWhiteColorOverride", backgrounds.ToArray());
        return selector;
    }

    // A small button on the line or stamp tool: opens or closes its extend bar and picks the tool (which,
    // turned on, shows its bar too).
    static void ExtendButton(string tool, string toggleMethod)
    {
        Toggle toolToggle = ((GameObject)Get(windowManager, tool + "Button")).GetComponent<Toggle>();
        float bw = W / 9f, bh = H * 0.08f;
        // The button covers the last 0.35 of its tool toggle in x and y: it starts at 0.65 bw and
        // ends exactly at bw.
        GameObject b = Btn(tool + "ExtendButton", toolToggle.transform, bw * 0.65f, bh * 0.65f, bw * 0.35f, bh * 0.35f, extendBar, toggleMethod);
        b.GetComponent<Image>().color = Color.gray;
        // Turning the tool on is registered after the extend bar call.
        Click(b, toolToggle, "set_isOn", true);
    }

    /// <summary>
    /// GameObject.Find searches by name on every call and finds only active objects, so
    /// lineDrawerObject must exist from BuildCanvas and stay active.
    /// </summary>
    static LineDrawer lineDrawerOf()
    {
        return GameObject.Find("lineDrawerObject").GetComponent<LineDrawer>();
    }

    // A pencil: its colour in the Image, PushDown and its "up" animator; a click passes the pencil itself and pushes it up.
    static GameObject Pencil(string name, Transform parent, Color color, float size, Object target, string method, params object[] arg)
    {
        GameObject g = Btn(name, parent, 0, 0, size * 0.8f, size);
        g.GetComponent<Image>().color = color;
        PushDown push = g.AddComponent<PushDown>();
        g.AddComponent<Animator>();
        // Without an argument the click passes the pencil object; with one it passes only arg[0],
        // and doPush is registered after it.
        Click(g, target, method, arg.Length == 0 ? g : arg[0]);
        Click(g, push, "doPush");
        return g;
    }

    /// <summary>
    /// Eight hex digits in RGBA order: Color.white gives #FFFFFFFF, Color.black #000000FF.
    /// </summary>
    static string Hex(Color32 c)
    {
        return "#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2");
    }

    // The pencil that is up, the history (newest first), the rainbow pencil, the extend bar and what it shows.
    public static string ColorbarStatus()
    {
        // Only the row's active children count, in sibling order.
        List<GameObject> shown = pencilRow.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf).ToList();
        // The pencil reported as up is the first one whose Animator has its up flag set; if there
        // is none, the status says none.
        GameObject up = shown.FirstOrDefault(g => g.GetComponent<Animator>().GetBool("up"));
        // History pencils are recognised only by the exact name CustomColor and are listed in row
        // order.
        string s = "pencil up " + (up == null ? "none" : up.name) + (shown.Any(g => g.name == "RainbowBackground") ? ", rainbow shown" : "") +
            ", history: " + string.Join(" ", shown.Where(g => g.name == "CustomColor").Select(g => Hex(g.GetComponent<Image>().color)));
        if (!extendAnimator.GetBool("Up") && !extendAnimator.GetBool("UpFast"))
            return s + "; extend bar down";
        // The tints are checked first, then the line sizes; anything else while the bar is up
        // counts as stamp sizes.
        if (ShowExtendBar.Instance.IsColorTintSelectorActive())
            return s + "; tints: " + string.Join(" ", tintRow.Cast<Transform>().Select(t => Hex(t.GetComponent<Image>().color)));
        if (((GameObject)Get(extendBar, "lineStyleSelector")).activeSelf)
            return s + "; line sizes shown, size " + lineDrawerOf().LineThicknessRelativePercentage + "%";
        return s + "; stamp sizes shown";
    }
}
