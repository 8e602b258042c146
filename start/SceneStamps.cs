// The stamp bar (minimal for now): the stamps InitStamps loads from Resources, the stamp images it sets.
using UnityEngine;
using UnityEngine.UI;

static partial class Scene
{
    static void BuildStamps()
    {
        float size = BarH * 0.6f;
        GameObject stampBar = UI("StampBar", selectBarForeground, 0, 0, W, BarH).gameObject;
        Animator selectAnimator = selectBarForeground.GetComponent<Animator>();
        Slide(stampBar, () => selectAnimator.GetBool("StampBarUp"));
        RectTransform panel = ScrollRow("StampScroll", stampBar.transform, size, out ScrollRect stampScroll, "StampsPanel", BarH * 0.2f);
        Set(windowManager, "StampScrollRect", stampScroll);
        Set(saveLoad, "stampBar", stampBar);

        // the chosen stamp: shown on the bar, the one dragged onto the canvas (InitStamps makes stamp2 the mother)
        Image[] chosen = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            chosen[i] = Img("stamp" + (i + 1), stampBar.transform, W - (4 - i) * size * 0.3f, 0, size * 0.25f, size * 0.25f, Color.white);
            chosen[i].gameObject.AddComponent<SetExampleLineTexture>();
        }
        GameObject template = Btn("StampButton", UiRoot, 0, 0, size, size);
        template.SetActive(false);
        foreach (Image image in chosen)
            Click(template, image.GetComponent<SetExampleLineTexture>(), "setTexture", template);

        initStamps.StampsPanel = panel.gameObject;
        initStamps.StampButtonTemplate = template;
        initStamps.stamp1 = chosen[0];
        initStamps.stamp2 = chosen[1];
        initStamps.stamp3 = chosen[2];
        initStamps.stamp4 = chosen[3];
        initStamps.stampDrawer = GameObject.Find("stampDrawerObject").GetComponent<StampDrawer>();
        foreach (string tool in new[] { "Line", "Fill", "Stamp", "Eraser" })
            ((GameObject)Get(windowManager, tool + "Button")).GetComponent<Toggle>().onValueChanged
                .AddPersistentListener(showSelectBar, "DoShowBar", tool == "Stamp" ? "stampbar" : "colorbar");
        initStamps.firstSelectedStamp = Resources.Load<Sprite>("Stampsheet/Common/" + Stamporder.sortedStamps[22]);
    }
}
