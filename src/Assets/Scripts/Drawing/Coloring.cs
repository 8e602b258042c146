/*
 * Loads a coloring page onto the canvas and prepares it for flood fill. A load starts from a
 * thumbnail, a random pick, a blank canvas or the mandala creator. Each path switches the window
 * page, sets currentType and adjusts DrawerMain, tool buttons and the color bar. For page images,
 * loadKleurplaat decodes a texture, scales it to fit the canvas, and shows it as a sprite plus up
 * to two offset copies. The captured clean texture is then scanned into boolReadingColor, which
 * marks the pixels a fill may not cross. handleCanvasSizeChange must size the scan buffers before
 * any scan.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class Coloring : Singleton<Coloring>
{
    private delegate void AfterClearDelegate();


    [SerializeField] private GameObject loadedDrawingGameObject;

    [SerializeField] private Camera mainCam;

    public FillDrawer fillDrawer;

    private SpriteRenderer kleurplaatRenderer;
    public string currentKleurplaat;

    /// <summary>
    /// Pixels read back from SaveLoad's clean texture during a scan; replaced by each GetPixels32
    /// call.
    /// </summary>
    private Color32[] readingColors;
    /// <summary>
    /// One flag per canvas pixel, in rows Screen.width wide. True means a blue value under 200 or a
    /// pixel on the outer frame.
    /// </summary>
    public bool[] boolReadingColor;

    private bool doReadCanvas;

    /// <summary>
    /// Callback that ProcessClearDelegate runs at most once before dropping it.
    /// </summary>
    private AfterClearDelegate afterClearDelegate;
    private GameObject srcObject;

    [SerializeField]
    private string name;

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    private GameObject currentThumbnailObject;
    public GameObject CurrentThumbnailObject
    {
        get { return currentThumbnailObject; }
        set { currentThumbnailObject = value; }
    }

    private ColoringPageTypes currentType;

    public ColoringPageTypes CurrentType
    {
        get { return currentType; }
        set { currentType = value; }
    }


    public InitColoringpageIndex initColoringPageIndex;


    System.Random random = new System.Random();




    /// <summary>
    /// Extra renderers that show the same sprite at a small local offset. loadKleurplaat shows,
    /// hides and positions them according to screen height and mystery mode.
    /// </summary>
    public SpriteRenderer kleurplaatOffset1;
    public SpriteRenderer kleurplaatOffset2;

    [SerializeField]
    private SpriteSwap mysteryButtonSpriteSwap;

    private void Start()
    {
        // Cached here because the load paths swap or null this renderer's sprite.
        kleurplaatRenderer = gameObject.GetComponent<SpriteRenderer>();
        this.gameObject.GetComponent<Renderer>().sortingLayerName = "ColoringPage";
    }

    public void handleCanvasSizeChange()
    {
        // Sized as Screen.width × CanvasHeight, for example 768 × 828 = 635,904 flags. The scan
        // indexes this array by the captured texture's pixel count, so both sizes must match.
        // CanvasBackground.setCanvasSizes calls this after it recomputes CanvasHeight.
        boolReadingColor = new bool[Screen.width * CanvasBackground.Instance.CanvasHeight];

        readingColors = new Color32[CanvasBackground.Instance.CanvasHeight * Screen.width];
    }


    public void ProcessClearDelegate()
    {
        if (afterClearDelegate != null)
        {
            // The delegate is cleared after running, so a second call does nothing until a new
            // delegate is set.
            afterClearDelegate();
        }
        afterClearDelegate = null;
    }

    public void ResetClearDelegate()
    {
        afterClearDelegate = null;
    }

    /*kleurplaat laden*/
    public void loadKleurplaatFromImage(ColoringPageThumbnail KleurplaatTumbnail)
    {
        // The work needs frame waits, so it runs as a coroutine.
        this.StartCoroutine(this.loadKleurplaatFromImageSubRoutine(KleurplaatTumbnail));
    }

    private IEnumerator loadKleurplaatFromImageSubRoutine(ColoringPageThumbnail KleurplaatTumbnail)
    {
        KleurplaatTumbnail.ShowClick();
        CanvasBackground.Instance.checkChangedScreenHieght();
        // Resizes the canvas if the screen height changed, then clears it before anything new is
        // drawn.
        DrawerMain.instance.ClearCanvas();
        // Waits one frame so the clear takes effect before the page is loaded.
        yield return 1;
        
        kleurplaatOffset1.gameObject.SetActive(false);
        kleurplaatOffset2.gameObject.SetActive(false);

        PushNotifier.ScheduleNotificationFinishColoringPage();

        currentThumbnailObject = KleurplaatTumbnail.gameObject;
        name = KleurplaatTumbnail.ColoringPageName;
        // Saved coloring page: reload the page image, then draw the saved strokes and color
        // history on top of it.
        if (KleurplaatTumbnail.IsColoringPage && KleurplaatTumbnail.IsSavedDrawing)
        {

            WindowManager.instance.SwitchToPage("canvas");
            if (KleurplaatTumbnail.IsCreatedMandala)
            {
                currentType = ColoringPageTypes.ColoredLoadedMandala;
            }
            else
            {
                currentType = ColoringPageTypes.LoadedColoringPage;
            }
            // Runs as a separate coroutine, so the flag and tracking lines below run before the
            // texture is loaded.
            StartCoroutine(loadKleurplaat(name, KleurplaatTumbnail.IsMysteryColoringPage, true, KleurplaatTumbnail.IsCreatedMandala));
            DrawerMain.instance.BoolCanvasClear = false;
            DrawerMain.instance.BoolSaveNecessary = false;
            MainColorBarController.Instance.LoadColorHystory(name);
            Tracking.instance.logScreen("Canvas: Colored Coloring Page");
        }
        else if (!KleurplaatTumbnail.IsColoringPage && KleurplaatTumbnail.IsSavedDrawing)
        {
            // Saved drawing on a blank page: no page sprite and no flood fill, only the stored
            // strokes with the line tool.
            WindowManager.instance.SwitchToPage("canvas");


            currentType = ColoringPageTypes.LoadedClearPage;
            kleurplaatRenderer.sprite = null;
            DrawerMain.instance.SetFloodfillEnabled (false);
            DrawerMain.instance.DrawingEnabled = true;
            SaveLoad.Instance.DrawDrawingOnCanvas(name);

            DrawerMain.instance.DrawingEnabled = true;
            DrawerMain.instance.SetFloodfillEnabled(false);
            WindowManager.instance.ActivateDrawingToolButton("Line", false);
            MainColorBarController.Instance.ResetColorBar();
            DrawerMain.instance.BoolCanvasClear = false;
            DrawerMain.instance.BoolSaveNecessary = false;

            MainColorBarController.Instance.ShowColorScrollExample();
            Tracking.instance.logScreen("Canvas: Colored Blank Page");
            loadedDrawingGameObject.SetActive(true);


        }
        else
        {
            // Fresh coloring page: loaded without saved strokes, and the canvas counts as clear.
            WindowManager.instance.SwitchToPage("canvas");
            loadedDrawingGameObject.SetActive(false);
            if (KleurplaatTumbnail.IsCreatedMandala)
            {
                currentType = ColoringPageTypes.CleanLoadedMandala;
            }
            else
            {
                currentType = ColoringPageTypes.CleanColoringPage;
            }
            StartCoroutine(loadKleurplaat(name, false, false, KleurplaatTumbnail.IsCreatedMandala));
            DrawerMain.instance.BoolCanvasClear = true;
            DrawerMain.instance.BoolSaveNecessary = false;

            Tracking.instance.logScreen("Canvas: Clear Coloring Page: " + name);
            Tracking.instance.logSelectColoringPageEvent(name);
            
        }
        // The thumbnail keeps its clicked state for two seconds before it is reset.
        yield return new WaitForSeconds(2);
        KleurplaatTumbnail.ResetClick();
        
    }

    /// <summary>
    /// Strips a trailing timestamp made of two-digit groups. The cut length matches the pattern
    /// found: 18 characters with a leading underscore and six groups, 17 without the underscore, 14
    /// for five groups. "cat_12_34_56_78_90_12" becomes "cat". The patterns are not anchored, but
    /// the characters are always cut from the end.
    /// </summary>
    private string removeTimestampFromFilename(string filename)
    {
        if (Regex.IsMatch(filename, "_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]"))
        {
            filename = filename.Substring(0, filename.Length - 18);
        }
        else if (Regex.IsMatch(filename, "[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]"))
        {
            filename = filename.Substring(0, filename.Length - 17);
        }
        else if (Regex.IsMatch(filename, "[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]"))
        {
            filename = filename.Substring(0, filename.Length - 14);
        }
        return filename;
    }

    /// <summary>
    /// Builds the page sprite from a texture, centers it on the canvas, sets up the offset copies,
    /// and scans for fill boundaries. If doLoadSavedDrawing is true, it then draws the saved
    /// strokes on top.
    /// </summary>
    private IEnumerator loadKleurplaat(string naam, bool doMystery, bool doLoadSavedDrawing, bool isCreatedMandala)
    {
        ZoomContainer.Instance.ResetZoom();
        // Waits one frame after the zoom reset, so the ZoomContainer position read below is
        // already reset.
        yield return 1;
        DrawerMain.instance.DrawingEnabled = false;
        // Non-mystery pages keep this black tint; the mystery branch below switches it to white.
        kleurplaatRenderer.color = Color.black;
        Texture2D kleurplaatTexture;
        float scaleFactor;
        if (isCreatedMandala)
        {
            if (doLoadSavedDrawing)
            {
                // Saved mandala names lose their timestamp and their first 14 characters to find
                // the clean page in the created-mandala subdirectory.
                string filenameCreatedMandala = removeTimestampFromFilename(naam);
                kleurplaatTexture = SaveLoad.Instance.GetTextureFromDisk(SaveLoad.Instance.SubDirectoryCreatedMandalaCleanPage + filenameCreatedMandala.Substring(14) + ".png");
            }
            else
            {
                kleurplaatTexture = SaveLoad.Instance.GetTextureFromDisk(naam + ".png");
            }
            scaleFactor = 1;

        }
        else
        {
            kleurplaatTexture = GetTextureOfDeliveredColoringPage(naam, doMystery, doLoadSavedDrawing);
            // Fits the image inside the canvas at 90%. For canvas 900 high, screen 768 wide and a
            // 1024×1024 texture: min(0.879, 0.75) × 0.9 = 0.675.
            scaleFactor = Mathf.Min((CanvasBackground.Instance.CanvasHeight) / (float)kleurplaatTexture.height, (Screen.width / (float)kleurplaatTexture.width)) * 0.9f;
        }

        float prospectedPixelsHeight = (kleurplaatTexture.height * scaleFactor);
        // Shrinks the scale so the drawn height is a whole number of pixels. With 0.675 the height
        // would be 691.2, so the scale becomes 0.675 × 691 / 691.2 ≈ 0.6748, giving exactly 691.
        scaleFactor /= prospectedPixelsHeight / Mathf.FloorToInt(prospectedPixelsHeight);
        // Half the spare width and height, so the sprite is centered on the canvas.
        int offsetLeft = Mathf.RoundToInt((Screen.width - kleurplaatTexture.width * scaleFactor) / 2);
        int offsetBottom = Mathf.RoundToInt((CanvasBackground.Instance.CanvasHeight - kleurplaatTexture.height * scaleFactor) / 2);

        if (kleurplaatRenderer.sprite != null)
            Destroy(kleurplaatRenderer.sprite.texture);
        Destroy(kleurplaatRenderer.sprite);
        // The pivot is at the bottom left and pixelsPerUnit is 1/scale, so each texture pixel
        // spans scaleFactor units. The localPosition set next is therefore the bottom-left corner.
        kleurplaatRenderer.sprite = Sprite.Create(kleurplaatTexture, new Rect(0, 0, kleurplaatTexture.width, kleurplaatTexture.height), new Vector2(0f, 0f), 1f / scaleFactor);
        // Subtracts the zoom container's offset so the sprite lands at the same canvas spot
        // whatever that container's position.
        kleurplaatRenderer.transform.localPosition = new Vector3(offsetLeft - ZoomContainer.Instance.transform.localPosition.x, offsetBottom - ZoomContainer.Instance.transform.localPosition.y, 0);
        // Screens between SettingsTheme.smallScreenHeight and 1024 high.
        if (Screen.height < 1024 && Screen.height > SettingsTheme.smallScreenHeight)
        {//small
            if(doMystery)
            {
                this.kleurplaatOffset1.transform.localPosition = new Vector3(0.15f, 0.15f, 0.1f);
                this.kleurplaatOffset2.transform.localPosition = new Vector3(-0.15f, 0.15f, 0.1f);
            }
            else
            {
                this.kleurplaatOffset1.transform.localPosition = new Vector3(0.07f, 0, 0);
                this.kleurplaatOffset2.transform.localPosition = new Vector3(0, 0.07f, 0);
            }
            kleurplaatOffset1.sprite = kleurplaatRenderer.sprite;
            kleurplaatOffset2.sprite = kleurplaatRenderer.sprite;
            kleurplaatOffset1.gameObject.SetActive(true);
            kleurplaatOffset2.gameObject.SetActive(true);
        }
        // Scans while the offset copies are set up for this screen size.
        ScanForFloodfill();
        // For non-mystery pages, this block places the offset copies again by height. Above
        // smallScreenHeight both copies show at ±0.4; otherwise only the first shows, at 0.3.
        if (doMystery == false)
        {
            if (Screen.height > SettingsTheme.smallScreenHeight)
            {//large
                this.kleurplaatOffset1.transform.localPosition = new Vector3(0.4f, 0.4f, 0);
                this.kleurplaatOffset2.transform.localPosition = new Vector3(-0.4f, 0.4f, 0);
                kleurplaatOffset1.sprite = kleurplaatRenderer.sprite;
                kleurplaatOffset1.gameObject.SetActive(true);

                kleurplaatOffset2.sprite = kleurplaatRenderer.sprite;
                kleurplaatOffset2.gameObject.SetActive(true);
            }
            else
            { //medium
                this.kleurplaatOffset1.transform.localPosition = new Vector3(0.3f, 0.3f, 0);

                kleurplaatOffset1.sprite = kleurplaatRenderer.sprite;
                kleurplaatOffset1.gameObject.SetActive(true);
            }
        }

        if (doMystery == true)
        {
            // Mystery pages end with no offset copies and a white tint.
            kleurplaatOffset1.gameObject.SetActive(false);
            kleurplaatOffset2.gameObject.SetActive(false);
            doMystery = false;
            kleurplaatRenderer.color = Color.white;
        }

        // The texture was decoded with Point filtering; it is displayed with Bilinear filtering
        // and clamped edges.
        kleurplaatTexture.filterMode = FilterMode.Bilinear;
        kleurplaatTexture.wrapMode = TextureWrapMode.Clamp;

        if (doLoadSavedDrawing)
        {
            SaveLoad.Instance.DrawDrawingOnCanvas(naam);
            loadedDrawingGameObject.SetActive(true);
            // Waits before restoring the saved color history, after the saved drawing is shown.
            yield return 2;
            MainColorBarController.Instance.LoadColorHystory(naam);

        }
    }


    /// <summary>
    /// Decodes a bundled page image from Resources into a new texture.
    /// </summary>
    private Texture2D GetTextureOfDeliveredColoringPage(string filenameColoringPage, bool doMystery, bool doLoadSavedDrawing)
    {
        string sillouetDirectory = "ColoringPages";
        string resolution;

        string deprecatedColoringPagesDirectory = "DeprecatedColoringPages";

        if (doMystery && doLoadSavedDrawing)
        {
            // Saved mystery drawings carry an 8-character prefix, which is removed before the name
            // lookup.
            filenameColoringPage = filenameColoringPage.Substring(8, filenameColoringPage.Length - 8);
        }

        filenameColoringPage = removeTimestampFromFilename(filenameColoringPage);
        // Screens shorter than smallScreenHeight use the 480 images; all others use the 1024
        // images.
        if (Screen.height < SettingsTheme.smallScreenHeight)
        {
            resolution = "/480/";
        }
        else
        {
            resolution = "/1024/";
        }

        TextAsset texOutline = Resources.Load(sillouetDirectory + resolution + filenameColoringPage) as TextAsset;

        if (texOutline == null)
        {
            // Falls back to the deprecated folder for the same resolution and name.
            texOutline = Resources.Load(deprecatedColoringPagesDirectory + resolution + filenameColoringPage) as TextAsset;
        }

        Texture2D curKleurplaatTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        curKleurplaatTexture.filterMode = FilterMode.Point;
        // LoadImage replaces the 1×1 placeholder with the decoded image's own size.
        curKleurplaatTexture.LoadImage(texOutline.bytes);

        return curKleurplaatTexture;
    }

    private void ScanForFloodfill()
    {
        // The clean texture must be captured before phase 2 reads its pixels.
        SaveLoad.Instance.fetchTextureClean();
        scanForFloodFillPhase2();
    }

    /// <summary>
    /// Used after building a mandala. The camera is limited to the Default layer and the lines are
    /// thinned for one frame, so the capture shows thin boundaries. Then width and culling mask are
    /// restored.
    /// </summary>
    private IEnumerator ScanForFloodfillInCoroutine(bool useCreatedMandala)
    {
        int oldCullingMask = mainCam.cullingMask;
        if (useCreatedMandala)
        {
            mainCam.cullingMask = 1 << LayerMask.NameToLayer("Default");
            MandalaCreator.Instance.setAllLinesToSmallerWidth();
            // Waits one frame so the thinner lines and the culling mask are rendered before the
            // capture.
            yield return 1;
        }
        else
        {
            yield return 0;
        }
        SaveLoad.Instance.fetchTextureClean();

        if (useCreatedMandala)
        {
            MandalaCreator.Instance.setAllLinesToDefaultWidth();
            mainCam.cullingMask = oldCullingMask;
            
            // Waits another frame after restoring the lines before the scan and tool setup.
            yield return 1;
        }
        scanForFloodFillPhase2();
    }

    /// <summary>
    /// Turns the captured pixels into fill boundaries, then turns on fill mode.
    /// </summary>
    private void scanForFloodFillPhase2()
    {
        readingColors = SaveLoad.Instance.SavingTextureClean.GetPixels32();
        // Start index of the last row; for a width of 4 and 12 pixels this is 8.
        int indexToSubstract = readingColors.Length - Screen.width;
        // Offset of the last column within a row; 3 for a width of 4.
        int indexToModulo = Screen.width - 1;

        int loopEnd = readingColors.Length;
        byte threshholdBlueToCountAsBLack = 200;
        for (int i = 0; i < loopEnd; i++)
        {
            // Any pixel whose blue channel is under 200 counts as a line.
            boolReadingColor[i] = readingColors[i].b < threshholdBlueToCountAsBLack;
        }
        for (int i = 0; i < Screen.width; i++)
        {
            // Marks the top and bottom rows as boundaries so a fill cannot run off the canvas.
            boolReadingColor[i] = true;
            boolReadingColor[i + indexToSubstract] = true;
        }
        for (int i = 0; i < loopEnd; i += Screen.width)
        {
            // Steps one row at a time to mark the first and last column of each row.
            boolReadingColor[i] = true;
            boolReadingColor[i + indexToModulo] = true;
        }
        
        fillDrawer.ActivateDrawer();
        DrawerMain.instance.DrawingEnabled = true;
        DrawerMain.instance.SetFloodfillEnabled(true);
        WindowManager.instance.ActivateDrawingToolButton("Fill", false);
        MainColorBarController.Instance.ResetColorBar();
        MainColorBarController.Instance.ShowColorScrollExample();

        if ((SettingsTheme.DoShowZoomExplain))
        {
            PopupManager.instance.ShowZoomExplain(true);
        }
    }

    /// <summary>
    /// Shows an empty canvas for free drawing: no page sprite, no fill, and the line tool active.
    /// </summary>
    public void ShowClearCanvas()
    {
        DrawerMain.instance.ClearCanvas();
        WindowManager.instance.SwitchToPage("canvas");
        PushNotifier.ScheduleNotificationFinishColoringPage();
        kleurplaatOffset1.gameObject.SetActive(false);
        kleurplaatOffset2.gameObject.SetActive(false);
        kleurplaatRenderer.sprite = null;
        DrawerMain.instance.SetFloodfillEnabled (false);
        WindowManager.instance.ActivateDrawingToolButton("Line", false);
        MainColorBarController.Instance.ResetColorBar();
        MainColorBarController.Instance.ShowColorScrollExample();
        DrawerMain.instance.DrawingEnabled = true;
        name = "clear";
        currentThumbnailObject = null;
        currentType = ColoringPageTypes.CleanClearPage;
        DrawerMain.instance.DrawingEnabled = true;
       
        DrawerMain.instance.BoolSaveNecessary = false;
        Tracking.instance.logScreen("Canvas: Clear Blank Page");
        
    }

    /// <summary>
    /// Loads a randomly chosen bundled page in mystery mode, without saved strokes.
    /// </summary>
    public void ShowMysteryCanvas()
    {
        DrawerMain.instance.ClearCanvas();
        WindowManager.instance.SwitchToPage("canvas");
        if (SettingsTheme.IsSimpleTheme)
        {
            // Only the simple theme swaps the mystery button sprite, for four frames.
            this.StartCoroutine(this.mysteryButtonSpriteSwap.SetActiveSomeFrames(4));
        }
        DrawerMain.instance.DrawingEnabled = false;
        DrawerMain.instance.BoolSaveNecessary = false;
        // Next(Count) returns an index from 0 to Count − 1, so any entry of the list can be
        // chosen.
        Sprite coloringpageSprite = initColoringPageIndex.listColoringPageResources[random.Next(initColoringPageIndex.listColoringPageResources.Count)];
        name = coloringpageSprite.name;
        this.StartCoroutine(loadKleurplaat(coloringpageSprite.name, true, false, false));
        WindowManager.instance.ActivateDrawingToolButton("Fill", false);
        MainColorBarController.Instance.ResetColorBar();
        currentThumbnailObject = null;
        currentType = ColoringPageTypes.CleanMysteryPage;
        Tracking.instance.logScreen("Canvas: Mystery Page");
        kleurplaatOffset1.gameObject.SetActive(false);
        kleurplaatOffset2.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the mandala creator page with a cleared canvas and no page sprite.
    /// </summary>
    public void ShowCreatorCanvas()
    {
        DrawerMain.instance.ClearCanvas();
        WindowManager.instance.SwitchToPage("mandalacreator");
        kleurplaatRenderer.sprite = null;
        kleurplaatOffset1.gameObject.SetActive(false);
        kleurplaatOffset2.gameObject.SetActive(false);
        
        DrawerMain.instance.DrawingEnabled = true;
        name = "creator";
        currentThumbnailObject = null;
        currentType = ColoringPageTypes.CleanCreatedMandala;
        DrawerMain.instance.BoolSaveNecessary = false;
        Tracking.instance.logScreen("Canvas: Clear Blank Page");
        if ((SettingsTheme.DoShowZoomExplain))
        {
            PopupManager.instance.ShowZoomExplain(true);
        }
    }

    /// <summary>
    /// Makes the mandala just built colorable. The canvas is not cleared; the scan captures what
    /// the creator drew, and the undo stack is emptied.
    /// </summary>
    public void ShowColoringPageFromCreator()
    {
        ZoomContainer.Instance.ResetZoom();
        WindowManager.instance.SwitchToPage("canvas");
        PushNotifier.ScheduleNotificationFinishColoringPage();

        DrawerMain.instance.SetFloodfillEnabled(true);

        MainColorBarController.Instance.ResetColorBar();
        MainColorBarController.Instance.ShowColorScrollExample();
        StartCoroutine (ScanForFloodfillInCoroutine(true));
        WindowManager.instance.ActivateDrawingToolButton("Fill",false);
        currentType = ColoringPageTypes.CleanCreatedMandala;
        DrawerMain.instance.clearUndoStack();
        Tracking.instance.logScreen("Canvas: Created Mandala");

    }
}
