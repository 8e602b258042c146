// The scene's world: cameras, the canvas with its zoom container and colouring page, the drawers.
using UnityEngine;
using UnityEngine.UI;

static partial class Scene
{
    static Coloring coloring;
    static GameObject loadedDrawing;
    static StampWastebasket wastebasket;

    static void BuildCanvas()
    {
        // NameToLayer gives -1 for a layer name that is not defined, and 1 << -1 shifts by 31, so
        // both UI and Stamps must exist in the project's layer settings for these masks to mean
        // anything.
        int ui = LayerMask.NameToLayer("UI"), stamps = LayerMask.NameToLayer("Stamps");
        // Each mask clears one bit per left-out layer: with UI on Unity's built-in layer 5, ~(1 <<
        // 5) draws every layer but 5, and the clean camera's mask also clears the Stamps bit.
        mainCam = Cam("Main Camera", ~(1 << ui), true);
        // The tag makes Camera.main return this camera.
        mainCam.gameObject.tag = "MainCamera";
        cleanCam = Cam("CleanCamera", ~(1 << ui) & ~(1 << stamps), false);   // the drawing without stamps
        cleanCam.backgroundColor = new Color(1, 1, 1, 0);   // clear where nothing is drawn: a created mandala's png
        // The full camera uses the main camera's mask but starts inactive, like the clean one;
        // CameraControl gets all three in the order main, clean, full.
        fullCam = Cam("FullCamera", ~(1 << ui), false);
        CameraControl cameraControl = mainCam.gameObject.AddComponent<CameraControl>();
        Set(cameraControl, "cameras", new[] { mainCam, cleanCam, fullCam });

        GameObject background = Go("CanvasBackground", null);
        CanvasBackground canvasBackground = background.AddComponent<CanvasBackground>();
        GameObject white = Go("WhiteBackground", background.transform);
        // Sorting orders stack the scene back to front: white background -1000, loaded drawing
        // -500, colouring page and its offsets 0, wastebasket 1000, basket 1001.
        Sprite(white, Pixel(Color.white), "Background", -1000, Color.white);

        Transform zoom = Go("ZoomContainer", background.transform).transform;
        zoom.gameObject.AddComponent<ZoomContainer>();
        GameObject page = Go("ColoringPage", zoom);
        Sprite(page, null, "ColoringPage", 0, Color.black);
        coloring = page.AddComponent<Coloring>();
        // The two offset copies are children of the page, so they follow its position and zoom.
        coloring.kleurplaatOffset1 = Sprite(Go("ColoringPageOffset1", page.transform, 0, 0, false), null, "ColoringPage", 0, Color.black);
        coloring.kleurplaatOffset2 = Sprite(Go("ColoringPageOffset2", page.transform, 0, 0, false), null, "ColoringPage", 0, Color.black);
        loadedDrawing = Go("LoadedDrawing", zoom, 0, 0, false);
        SpriteRenderer loadedRenderer = Sprite(loadedDrawing, null, "Background", -500, Color.white);
        UI("RotationCenter", zoom, 0, 0, 0, 0).gameObject.AddComponent<RotationCenter>();

        FillDrawer fill = Go("fillDrawerObject", null).AddComponent<FillDrawer>();
        Go("lineDrawerObject", null).AddComponent<LineDrawer>();
        StampDrawer stampDrawer = Go("stampDrawerObject", null).AddComponent<StampDrawer>();
        Go("eraserDrawerObject", null).AddComponent<EraserDrawer>();

        // under the canvas while a stamp is dragged: drop it there to delete it (DrawerMain draws the dragged stamp at 1002)
        GameObject basketBackground = Go("StampWastebasket", null, 0, 0, false);
        Sprite(basketBackground, Pixel(Color.white), "Stamps", 1000, new Color(0.9f, 0.9f, 0.9f));
        wastebasket = basketBackground.AddComponent<StampWastebasket>();
        GameObject basket = Go("basket", basketBackground.transform);
        wastebasket.basket = basket;
        wastebasket.basketRenderer = Sprite(basket, Pixel(Color.white), "Stamps", 1001, Color.gray);
        wastebasket.baseBasketColor = Color.gray;
        wastebasket.activeColor = Color.red;

        Set(canvasBackground, "whiteBackground", white);
        canvasBackground.bottomPercentageFree = BottomPercentageFree;
        canvasBackground.stampWastebasket = wastebasket;
        Set(canvasBackground, "cameraControl", cameraControl);
        Set(coloring, "loadedDrawingGameObject", loadedDrawing);
        Set(coloring, "mainCam", mainCam);
        coloring.fillDrawer = fill;
        coloring.initColoringPageIndex = initIndex;
        Set(saveLoad, "loadedDrawingRenderer", loadedRenderer);
        Set(saveLoad, "coloringPage", coloring);
        Set(saveLoad, "stampDrawer", stampDrawer);
        Set(saveLoad, "cleanCamera", cleanCam);
        Set(saveLoad, "fullCamera", fullCam);
        Set(saveLoad, "mainCamera", mainCam);
        Set(drawerMain, "loadedDrawingGameObject", loadedDrawing);
        drawerMain.stampWasteBasket = wastebasket;
        drawerMain.eventSystem = eventSystem;
    }

    /// <summary>
    /// Every camera is placed at z = -10 and clears to opaque white; BuildCanvas sets the clean
    /// camera's transparent colour after Cam returns, so that assignment has to follow the call.
    /// </summary>
    static Camera Cam(string name, int cullingMask, bool active)
    {
        GameObject g = Go(name, null);
        g.transform.position = new Vector3(0, 0, -10);
        Camera c = g.AddComponent<Camera>();
        c.cullingMask = cullingMask;
        c.clearFlags = CameraClearFlags.SolidColor;
        c.backgroundColor = Color.white;
        // The whole GameObject is deactivated, not only the Camera component, so the clean and
        // full cameras draw nothing until they are switched on.
        g.SetActive(active);
        return c;
    }

    /// <summary>
    /// Filled in BuildCanvasGui and read by BuildColorbar and BuildMandala, so those two must run
    /// after it.
    /// </summary>
    static GameObject selectBarColoring, selectBarCreator, functionBarCreator;

    // The canvas GUI above the banner: the top bar (home, undo, clear, share, puzzle, tools), the bottom bars.
    static void BuildCanvasGui()
    {
        Transform gui = CanvasGui.transform;
        // The bar has nine slots of width W/9: home 0, undo 1, clear 2, share 3, puzzle 4, and the
        // four tool toggles 5 to 8, which fill it exactly.
        float top = H - Banner - H * 0.08f, bw = W / 9f, bh = H * 0.08f;
        Transform bar = UI("FunctionBarColoringTools", gui, 0, top, W, bh).transform;
        CanvasButton("CanvasHomeButton", bar, 0, windowManager, "CanvasToIndex");
        CanvasButton("UndoButton", bar, bw, drawerMain, "UndoLastDraw");
        CanvasButton("ClearButton", bar, 2 * bw, drawerMain, "askClear");
        Set(windowManager, "shareButton", CanvasButton("ShareButton", bar, 3 * bw, popupManager, "ShowSaveSharePopup", true));
        CanvasButton("PuzzleButton", bar, 4 * bw, puzzle, "puzzleFromCanvas");
        ToggleGroup tools = bar.gameObject.AddComponent<ToggleGroup>();
        tools.allowSwitchOff = true;   // ActivateDrawingToolButton switches all off, then one on
        string[] names = { "Line", "Fill", "Stamp", "Eraser" };
        for (int i = 0; i < names.Length; i++)
        {
            Toggle t = Tgl(names[i] + "Button", bar, (5 + i) * bw, 0, bw, bh, tools);
            // Only the Line toggle starts on; isOn is set before the listeners are added, so this
            // start state calls no ChangeDrawingModeTo method.
            t.isOn = i == 0;
            t.onValueChanged.AddPersistentListener(drawerMain, "ChangeDrawingModeTo" + names[i]);
            // Only Fill and Eraser notify extendBar here; Line gets ShowExtendBarLine in
            // BuildColorbar, and Stamp only changes the mode.
            if (names[i] != "Line" && names[i] != "Stamp")
                t.onValueChanged.AddPersistentListener(extendBar, "handleToolButton");
            // Stored under names such as LineButton and FillButton, which LineStyleSelector and
            // ExtendButton read back through Get, so they depend on this loop.
            Set(windowManager, names[i] + "Button", t.gameObject);
        }
        // Transform.Find looks for a direct child with this name, the one the loop gives the Fill
        // toggle.
        drawerMain.floodfillButton = bar.Find("FillButton").gameObject;

        selectBarColoring = UI("SelectBarColoringTools", gui, 0, 0, W, BarH).gameObject;
        selectBarCreator = UI("SelectBarCreatorTools", gui, 0, 0, W, BarH, false).gameObject;
        functionBarCreator = UI("FunctionBarCreatorTools", gui, 0, top, W, bh, false).gameObject;
        Set(windowManager, "FunctionBarColoringTools", bar.gameObject);
        Set(windowManager, "SelectBarColoringTools", selectBarColoring);
        Set(windowManager, "SelectBarCreatorTools", selectBarCreator);
        Set(windowManager, "FunctionBarCreatorTools", functionBarCreator);
    }

    // A canvas button; its click also goes to the analytics as a canvas button event.
    static GameObject CanvasButton(string name, Transform bar, float x, Object target, string method, params object[] arg)
    {
        // The button has the same W/9 by 0.08 H slot size as BuildCanvasGui, so only x places it;
        // the tracking click is registered after the target's, with the button name as its
        // argument.
        GameObject g = Btn(name, bar, x, 0, W / 9f, H * 0.08f, target, method, arg);
        Click(g, tracking, "logCanvasButtonEvent", name);
        return g;
    }
}
