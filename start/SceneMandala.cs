// The mandala creator: its six drawers, tool toggles, segments slider, helper lines, home, undo, OK.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static partial class Scene
{
    // what a slider's end-of-drag event trigger calls (the slider command calls it after setting the value)
    public static readonly Dictionary<GameObject, Action> SliderEndDrag = new Dictionary<GameObject, Action>();

    /// <summary>
    /// Needs functionBarCreator, selectBarCreator, CanvasGui and UiRoot, so it runs after BuildUi
    /// and BuildCanvasGui.
    /// </summary>
    static void BuildMandala()
    {
        Go("FreehandMandalaDrawer", null).AddComponent<FreehandMandalaDrawer>();
        Go("StraightLineMandalaDrawer", null).AddComponent<StraightLineMandalaDrawer>();
        Go("EllipseMandalaDrawer", null).AddComponent<EllipseMandalaDrawer>();
        Go("TriangleMandalaDrawer", null).AddComponent<TriangleMandalaDrawer>();
        Go("DiamondMandalaDrawer", null).AddComponent<DiamondMandalaDrawer>();
        Go("MirroredDrawer", null).AddComponent<MirroredMandalaDrawer>();

        Transform top = functionBarCreator.transform;
        float bw = W / 9f, bh = H * 0.08f;
        // home asks to save through the store, as OK asks to colour (the back key takes handleHomeButtonWhenCreating)
        CanvasButton("CreatorHomeButton", top, 0, store, "TrySaveCreatedMandala");
        CanvasButton("CreatorUndoButton", top, bw, drawerMain, "UndoLastDraw");
        // OK takes the last of the nine W/9 slots; a grey image lies on the same slot while the
        // real button starts hidden, and mandalaCreator gets both.
        GameObject ok = CanvasButton("OkButton", top, 8 * bw, store, "TryCreateColoringPageFromMandala");
        GameObject okInactive = Img("OkButtonInactive", top, 8 * bw, 0, bw, bh, Color.gray).gameObject;
        ok.SetActive(false);

        Transform tools = selectBarCreator.transform;
        ToggleGroup group = tools.gameObject.AddComponent<ToggleGroup>();
        string[] names = { "Symmetry", "Freehand", "Straight", "Ellipse", "Triangle", "Square" };
        for (int i = 0; i < names.Length; i++)
        {
            // Six toggles of width W/6 in one group; Symmetry is on before any listener is added,
            // and each toggle calls setDrawerTo plus its name, e.g. setDrawerToEllipse.
            Toggle t = Tgl("Mandala" + names[i], tools, i * W / 6f, BarH * 0.45f, W / 6f, BarH * 0.5f, group);
            t.isOn = i == 0;
            t.onValueChanged.AddPersistentListener(mandalaCreator, "setDrawerTo" + names[i]);
        }
        Slider slider = UI("SegmentSlider", tools, W * 0.1f, BarH * 0.05f, W * 0.7f, BarH * 0.3f).gameObject.AddComponent<Slider>();
        // The range is set before the value, because a new Slider's range is 0 to 1 and assigning
        // 16 first would clamp it to 1.
        slider.minValue = 1;
        slider.maxValue = 32;
        slider.wholeNumbers = true;
        slider.value = 16;
        SliderToText label = slider.gameObject.AddComponent<SliderToText>();
        Set(label, "textComponent", Txt("SegmentNumber", tools, W * 0.85f, BarH * 0.05f, W * 0.1f, BarH * 0.3f));
        // No listener existed when the value was set, so the label is given the same 16 directly.
        label.SetText(16);
        slider.onValueChanged.AddPersistentListener(mandalaCreator, "SetNumberOfSegmentsFromSlider");
        slider.onValueChanged.AddPersistentListener(label, "SetText");
        SliderEndDrag[slider.gameObject] = mandalaCreator.SetNumberOfSegmentsFromSliderEndDrag;

        int canvasHeight = H - CanvasMinY;
        // The helper lines are centred at x = W/2 and y = BarH + canvasHeight/2, the middle of the
        // span from BarH to BarH + canvasHeight.
        GameObject helperLines = UI("MandalaHelperLines", CanvasGui.transform, W / 2f, BarH + canvasHeight / 2f, 0, 0, false).gameObject;
        // The template line is 2 wide and half the canvas height, reaching from the centre to the
        // edge; a pivot at its bottom middle makes a rotation turn it about its centre end.
        Image line = Img("HelperLine", UiRoot, 0, 0, 2, canvasHeight / 2f, Color.white, false);
        line.rectTransform.pivot = new Vector2(0.5f, 0);
        line.raycastTarget = false;

        Set(mandalaCreator, "helperLineMaster", line.gameObject);
        Set(mandalaCreator, "helperLinesParent", helperLines);
        Set(mandalaCreator, "activeOkButton", ok);
        Set(mandalaCreator, "inactiveOkButton", okInactive);
        Set(mandalaCreator, "segmentSlider", slider);
        Set(mandalaCreator, "higlightedHelperlineColor", new Color(0.2f, 0.6f, 1f, 0.8f));
        Set(mandalaCreator, "passiveHelperLineColor", new Color(0.6f, 0.6f, 0.6f, 0.4f));
        Set(windowManager, "MandalaCreationHelperLines", helperLines);
        mandalaHelperLines = helperLines;
    }

    static GameObject mandalaHelperLines;

    // What the creator shows: segments, helper lines, finished mandala lines (one per rotated copy), OK.
    public static string MandalaStatus()
    {
        // Helper lines count only when active in the hierarchy, so the count is 0 while their
        // parent is hidden.
        int helpers = 0, lines = 0;
        foreach (Transform t in mandalaHelperLines.transform)
            if (t.gameObject.activeInHierarchy)
                helpers++;
        // A finished line must be active, lie on the CreatedColoringPage layer and have a mesh
        // with vertices; if that layer name is undefined, NameToLayer gives -1 and nothing
        // matches.
        foreach (Transform t in RotationCenter.Instance.transform)
            if (t.gameObject.activeSelf && t.gameObject.layer == LayerMask.NameToLayer("CreatedColoringPage") && t.GetComponent<MeshFilter>().sharedMesh.vertexCount > 0)
                lines++;
        return MandalaCreator.Instance.NumberOfSegments + " segments, " + helpers + " helper lines shown, " + lines + " lines drawn, OK " +
            (MandalaCreator.Instance.IsMandalaAvailableForColoring ? "active" : "inactive");
    }
}
