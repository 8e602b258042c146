// The stamp bar: the stamps InitStamps loads from Resources into the select bar; the chosen stamp in four
// sizes in the extend bar (stamp1..stamp4), dragged from there onto the canvas.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static partial class Scene
{
    static GameObject stampBar;

    static void BuildStamps()
    {
        float size = BarH * 0.6f;
        stampBar = UI("StampBar", selectBarForeground, 0, 0, W, BarH).gameObject;
        Animator selectAnimator = selectBarForeground.GetComponent<Animator>();
        Slide(stampBar, () => selectAnimator.GetBool("StampBarUp"));
        slides.Add(() => stampBar.SetActive(selectAnimator.GetBool("StampBarUp")));   // the animator also (de)activates it
        RectTransform panel = ScrollRow("StampScroll", stampBar.transform, size, out ScrollRect stampScroll, "StampsPanel", BarH * 0.2f);
        Set(windowManager, "StampScrollRect", stampScroll);
        Set(saveLoad, "stampBar", stampBar);

        // the size selector: the chosen stamp in four sizes; a finger down on one makes it the stamp to drag
        Transform sizes = ((GameObject)Get(extendBar, "stampSizeSelector")).transform;
        StampDrawer stampDrawer = GameObject.Find("stampDrawerObject").GetComponent<StampDrawer>();
        float[] factors = { 0.5f, 1f, 1.5f, 2f };
        Image[] chosen = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            float s = size * 0.5f * factors[i];
            // not pure white: setTexture gives a white image its last other colour
            chosen[i] = Img("stamp" + (i + 1), sizes, W * (0.2f * i + 0.2f) - s / 2, size * 0.6f - s / 2, s, s, new Color(1f, 1f, 1f, 0.99f));
            chosen[i].gameObject.AddComponent<SetExampleLineTexture>();
            chosen[i].gameObject.AddComponent<StampScale>().ScaleFactor = factors[i];
            EventTrigger.Entry down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
            down.callback.AddPersistentListener(drawerMain, "set_StampMotherTouched", true);
            down.callback.AddPersistentListener(stampDrawer, "set_StampMother", chosen[i].gameObject);
            chosen[i].gameObject.AddComponent<EventTrigger>().triggers.Add(down);
        }
        // a stamp of the bar: clicked, it is the chosen stamp and the sizes show
        GameObject template = Btn("StampButton", UiRoot, 0, 0, size, size);
        template.SetActive(false);
        foreach (Image image in chosen)
            Click(template, image.GetComponent<SetExampleLineTexture>(), "setTexture", template);
        Click(template, extendBar, "ShowExtendBarStamp", true);

        initStamps.StampsPanel = panel.gameObject;
        initStamps.StampButtonTemplate = template;
        initStamps.stamp1 = chosen[0];
        initStamps.stamp2 = chosen[1];
        initStamps.stamp3 = chosen[2];
        initStamps.stamp4 = chosen[3];
        initStamps.stampDrawer = stampDrawer;
        foreach (string tool in new[] { "Line", "Fill", "Stamp", "Eraser" })
            ((GameObject)Get(windowManager, tool + "Button")).GetComponent<Toggle>().onValueChanged
                .AddPersistentListener(showSelectBar, "DoShowBar", tool == "Stamp" ? "stampbar" : "colorbar");
        ((GameObject)Get(windowManager, "StampButton")).GetComponent<Toggle>().onValueChanged.AddPersistentListener(extendBar, "ShowExtendBarStamp");
        initStamps.firstSelectedStamp = Resources.LoadAll("Stampsheet/Theme").Concat(Resources.LoadAll("Stampsheet/Common"))
            .OfType<Sprite>().FirstOrDefault(s => s.name == Stamporder.sortedStamps[0]);
    }

    // For status: the stamp bar, the chosen stamp, the stamps on the canvas.
    public static string[] StampStatus()
    {
        string bar = (stampBar.activeInHierarchy && PageShown(CanvasGui) ? "shown: " : "hidden: ") + string.Join(", ",
            ((GameObject)Get(initStamps, "StampsPanel")).transform.Cast<Transform>().Select(t => t.name));
        GameObject mother = GameObject.Find("stampDrawerObject").GetComponent<StampDrawer>().StampMother;
        Sprite sprite = mother == null ? null : mother.GetComponent<Image>().sprite;
        string chosen = (sprite == null ? "none" : sprite.name) + (mother == null ? "" : " (" + mother.name + ")") +
            (ShowExtendBar.Instance.IsShown && mother != null && mother.activeInHierarchy ? ", sizes shown" : "");
        string stamps = string.Join(", ", GameObject.FindGameObjectsWithTag("StampObject").Select(s =>
        {
            Bounds b = s.GetComponent<SpriteRenderer>().bounds;
            return s.name + " at " + Mathf.RoundToInt(s.transform.position.x) + "," + Mathf.RoundToInt(s.transform.position.y) + " size " + Mathf.RoundToInt(b.size.y);
        }));
        return new[] { "stamp bar", bar, "stamp", chosen, "stamps", stamps, "waste basket", wastebasket.gameObject.activeSelf ? "shown" : "hidden" };
    }
}
