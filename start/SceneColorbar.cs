// The colour bar under the canvas (minimal for now): the pencils, the rainbow pencil, the colour history,
// the extend bar with the tint selector; what ComplexColorbar, ShowExtendBar and StampWastebasket use.
using UnityEngine;
using UnityEngine.UI;

static partial class Scene
{
    static Transform selectBarForeground;
    static ShowSelectBar showSelectBar;

    static readonly Color[] primaries = { new Color(0.9f, 0.1f, 0.1f), new Color(1f, 0.55f, 0f), new Color(1f, 0.9f, 0f),
        new Color(0.2f, 0.75f, 0.2f), new Color(0f, 0.6f, 1f), new Color(0.2f, 0.2f, 0.8f), new Color(0.6f, 0.2f, 0.8f),
        new Color(1f, 0.5f, 0.7f), new Color(0.55f, 0.3f, 0.1f), Color.black, Color.gray, Color.white };

    static void BuildColorbar()
    {
        Transform bar = selectBarColoring.transform;
        GameObject background = Img("SelectBarBackground", bar, 0, 0, W, BarH, new Color(0.85f, 0.85f, 0.85f)).gameObject;
        selectBarForeground = UI("SelectBarForeground", bar, 0, 0, W, BarH).transform;
        showSelectBar = selectBarForeground.gameObject.AddComponent<ShowSelectBar>();
        Animator selectAnimator = selectBarForeground.gameObject.AddComponent<Animator>();
        GameObject complex = UI("ComplexColorBar", selectBarForeground, 0, 0, W, BarH).gameObject;
        Slide(complex, () => selectAnimator.GetBool("ColorBarUp"));
        Set(colorBarController, "complexColorBar", complex);
        Set(colorBarController, "simpleColorBar", UI("SimpleColorBar", selectBarForeground, 0, 0, W, BarH, false).gameObject);

        float size = BarH * 0.6f;
        RectTransform pencils = ScrollRow("PencilScroll", complex.transform, size, out ScrollRect pencilScroll, "ColoringPencils", BarH * 0.2f);
        GameObject rainbow = Pencil("RainbowBackground", pencils, Color.white, size, lineDrawerOf(), "set_UseRainbow", true);
        Click(rainbow, drawerMain, "ActivateRainbow");
        RectTransform history = UI("History", pencils, 0, 0, 0, size);
        Rows.Insert(0, history);
        GameObject first = null;
        for (int i = 0; i < primaries.Length; i++)
        {
            GameObject pencil = Pencil("Pencil" + (i + 1), pencils, primaries[i], size, complexColorbar, "SelectPrimaryColor");
            first = first ?? pencil;
        }
        GameObject mother = Pencil("HistoryPencil", UiRoot, Color.white, size, complexColorbar, "SelectNewColorFromHistory");
        mother.SetActive(false);

        GameObject extended = UI("ExtendBar", bar, 0, BarH, W, size * 1.2f).gameObject;
        Animator extendAnimator = extended.AddComponent<Animator>();
        Slide(extended, () => extendAnimator.GetBool("Up") || extendAnimator.GetBool("UpFast"));
        GameObject tints = UI("ColorTintSelector", extended.transform, 0, 0, W, size * 1.2f, false).gameObject;
        RectTransform tintButtons = UI("TintButtons", tints.transform, 0, size * 0.1f, W, size);
        Rows.Add(tintButtons);
        for (int i = 0; i < 13; i++)
            Pencil("Tint" + (i + 1), tintButtons, Color.white, size * 0.8f, complexColorbar, "SelectNewColorFromTintSelector");
        Set(extendBar, "colorTintSelector", tints);
        Set(extendBar, "colorTintSelectorButtonContainer", tintButtons.gameObject);
        Set(extendBar, "lineStyleSelector", UI("LineStyleSelector", extended.transform, 0, 0, W, size * 1.2f, false).gameObject);
        Set(extendBar, "stampSizeSelector", UI("StampSizeSelector", extended.transform, 0, 0, W, size * 1.2f, false).gameObject);
        Set(extendBar, "extendbarAnimator", extendAnimator);
        Set(windowManager, "showExtendBar", extendBar);

        Set(complexColorbar, "rainbowPencil", rainbow);
        Set(complexColorbar, "coloringPencilsContainer", pencils.gameObject);
        Set(complexColorbar, "historyPencilsContainer", history.gameObject);
        Set(complexColorbar, "startColorPencil", first);
        Set(complexColorbar, "motherHistoryPencil", mother);
        Set(complexColorbar, "historyPrimaryColorsAnimator", complex.AddComponent<Animator>());
        Set(complexColorbar, "lineDrawObject", lineDrawerOf());
        Set(complexColorbar, "pencilScrollRect", pencilScroll);
        Set(complexColorbar, "verspringingScrollrectBijVerwijderingRainbow", -0.06f);
        Set(windowManager, "lineDrawer", lineDrawerOf());

        wastebasket.extendedBar = extended;
        wastebasket.selectBarBackground = background;
        wastebasket.selectBarForeground = selectBarForeground.gameObject;
        wastebasket.bottomBar = Img("BottomBar", UiRoot, 0, 0, W, Banner, Color.gray).gameObject;
        wastebasket.bottomBarFill = Img("BottomBarFill", UiRoot, 0, Banner, W, 2, Color.gray).gameObject;
        wastebasket.SelectbarAnimator = selectAnimator;
    }

    static LineDrawer lineDrawerOf()
    {
        return GameObject.Find("lineDrawerObject").GetComponent<LineDrawer>();
    }

    // A pencil: its colour in the Image, PushDown and its "up" animator; a click passes the pencil itself.
    static GameObject Pencil(string name, Transform parent, Color color, float size, Object target, string method, params object[] arg)
    {
        GameObject g = Btn(name, parent, 0, 0, size * 0.8f, size);
        g.GetComponent<Image>().color = color;
        g.AddComponent<PushDown>();
        g.AddComponent<Animator>();
        Click(g, target, method, arg.Length == 0 ? g : arg[0]);
        return g;
    }
}
