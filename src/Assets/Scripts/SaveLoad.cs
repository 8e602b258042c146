/*
 * Captures the coloring canvas from two off-screen cameras, writes the results as PNG files and
 * loads them back, and also saves and restores the stamps placed on the canvas.
 * handleCanvasSizeChange must run before any capture, because it sets the capture rectangles,
 * allocates every texture and creates the render texture that both cameras draw into.
 * SaveTotalDrawing picks a file name from the page type, calls SaveStamps and SaveDrawing, may
 * store a created mandala page, updates the gallery thumbnail and then turns Clean page types into
 * Loaded ones so later saves reuse the name. Loading runs through DrawDrawingOnCanvas, which
 * refills the texture behind the backgroundImage sprite and then calls LoadStamps. Sharing waits
 * one frame after showing the wait panel, then renders into the share or puzzle texture.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization; 
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// A single scene instance reached through Singleton&lt;SaveLoad&gt;; the serialized cameras,
/// panels and renderers must be assigned in the inspector, since the methods use them without null
/// checks.
/// </summary>
public class SaveLoad : Singleton<SaveLoad>
{	

	[SerializeField]private SpriteRenderer loadedDrawingRenderer;
	[SerializeField]private GameObject waitPanel;
	[SerializeField]private GameObject       clearCamera;
	[SerializeField]private GameObject       coloringGUICanvas;
	[SerializeField]private GameObject       stampBar;
	/// <summary>
	/// Holds the current page's type and name; SaveTotalDrawing reads both and rewrites them.
	/// </summary>
	[SerializeField]private Coloring		 coloringPage;
	/// <summary>
	/// Canvas geometry in screen pixels, filled by handleCanvasSizeChange; until then the values
	/// are zero and the capture methods have no usable size.
	/// </summary>
	private int canvasMinY;
	private int canvasMinX;
	private int canvasSizeX;
	private int canvasSizeY;
	
	private bool doSaveTotal;
	private string sharingMode;
	private float time;
	[SerializeField]private StampDrawer      stampDrawer;

    /// <summary>
    /// Folder names set in Awake and used as prefixes for every saved path; the root folder holds
    /// plain coloring page saves.
    /// </summary>
    private string subDirectoryClear;
    private string subDirectoryMystery;
    private string subDirectoryCreatedMandalaCleanPage;
    private string subDirectoryCreatedMandalaColoredPage;

	/// <summary>
	/// Screen-sized target shared by cleanCamera and fullCamera; ReadPixels reads from
	/// RenderTexture.active, so each capture sets it before rendering.
	/// </summary>
	private RenderTexture renderTexture;
	/// <summary>
	/// cleanCamera output becomes the _clean.png file that is loaded back as the canvas background;
	/// fullCamera output becomes _share.png and the share and puzzle textures.
	/// </summary>
	[SerializeField]private Camera cleanCamera;
	[SerializeField]private Camera fullCamera;
	[SerializeField]private Camera mainCamera;
	
	public Texture2D savingTextureClean;
	public Texture2D loadingTextureClean;
	public Texture2D sharingTexture;
	public Texture2D puzzleTexture;

	Sprite backgroundImage;
	/// <summary>
	/// Screen area copied by ReadPixels for saves; its y starts at the canvas top offset
	/// canvasMinY.
	/// </summary>
	Rect CanvasRectangle = new Rect();
	Rect CanvasShareRectangle;
	Rect CanvasPuzzleRectangle;
	
	/// <summary>
	/// Thumbnails keep every third pixel on both axes, so a 1080x1500 canvas gives a 360x500
	/// thumbnail, one ninth of the pixels.
	/// </summary>
	int ThumbScaleFactor = 3;

    public string SubDirectoryClear
    {
        get
        {
            return subDirectoryClear;
        }
    }
    public string SubDirectoryCreatedMandalaCleanPage {
        get {
            return subDirectoryCreatedMandalaCleanPage;
        }
    }

    public string SubDirectoryCreatedMandalaColoredPage {
        get {
            return subDirectoryCreatedMandalaColoredPage;
        }
    }

    public Texture2D SavingTextureClean {
        get {
            return savingTextureClean;
        }
    }

	/// <summary>
	/// Sets the folder names and creates any missing folders, so every later save can write into
	/// them.
	/// </summary>
	void Awake (){		
        subDirectoryClear = "clear";
        subDirectoryMystery = "mystery";
        subDirectoryCreatedMandalaCleanPage = "createdMandala";
        subDirectoryCreatedMandalaColoredPage = "coloredMandala";       

        //create directories if they do not exist
        if (!UnifiedIO.Directory.Exists(subDirectoryClear)){UnifiedIO.Directory.Create(subDirectoryClear);}
        if (!UnifiedIO.Directory.Exists(subDirectoryMystery)){UnifiedIO.Directory.Create(subDirectoryMystery);}
        if (!UnifiedIO.Directory.Exists(subDirectoryCreatedMandalaCleanPage)){UnifiedIO.Directory.Create(subDirectoryCreatedMandalaCleanPage);}
        if (!UnifiedIO.Directory.Exists(subDirectoryCreatedMandalaColoredPage)){UnifiedIO.Directory.Create(subDirectoryCreatedMandalaColoredPage);}               
	}

	// Use this for initialization
	void Start () 
	{
	
	}

	/// <summary>
	/// Must run again whenever the canvas size changes, because every texture and rectangle is
	/// rebuilt from the current screen and CanvasBackground values.
	/// </summary>
	public void handleCanvasSizeChange()
	{
		canvasMinY  = Singleton<CanvasBackground>.Instance.CanvasMinY;
		canvasSizeY = Singleton<CanvasBackground>.Instance.CanvasHeight;
		canvasSizeX = Screen.width;
		
		CanvasRectangle.x = 0;
		CanvasRectangle.y = canvasMinY;
		CanvasRectangle.width  = canvasSizeX;
		CanvasRectangle.height = canvasSizeY;
		
		// Share area trims 2% of width on each side and stops at 97.3% of screen height; e.g.
		// screen 1080x1920 with canvasMinY 200 gives x 22, width 1037 and height round(1868.16 -
		// 200) = 1668.
		CanvasShareRectangle = new Rect( Mathf.RoundToInt(0.02f*canvasSizeX), 
       								 canvasMinY,
									 Mathf.RoundToInt(Screen.width * 0.96f),
									 Mathf.RoundToInt(Screen.height* 0.973f - canvasMinY)
                                   );
		// Wider-than-tall canvas: the side margin is the smaller of 2% of width and half the width
		// surplus; e.g. 1920x1080 gives min(38.4, 420) = 38.4, so x 38 and width round(1920 -
		// 76.8) = 1843.
		if (canvasSizeX > canvasSizeY)
		{
			float black = Mathf.Min(0.02f * canvasSizeX, (canvasSizeX - canvasSizeY) / 2f);
			CanvasPuzzleRectangle = new Rect( Mathf.RoundToInt(black), 
										  canvasMinY,
										  Mathf.RoundToInt(Screen.width - black * 2),
										  Screen.height -  canvasMinY
									     );
		}
		else if ((float) canvasSizeY / (float) canvasSizeX < 1.05f) // Horizontal, almost square
		{
			float startY = Mathf.Min( 0.02f * Screen.height, canvasSizeY - canvasSizeX);
			CanvasPuzzleRectangle = new Rect( 0f,  
										  canvasMinY,
										  Screen.width,
										  canvasSizeY - Mathf.RoundToInt(startY)
									     );
		}
		else  // Horizontal or vertical rectangle
		{
			// Clearly taller canvas: starts 1% of screen height lower and is 4% shorter; e.g.
			// canvas height 1500 on a 1920 screen gives y canvasMinY + 19 and height 1500 - 77 =
			// 1423.
			CanvasPuzzleRectangle = new Rect( 0f, 
										  canvasMinY + Mathf.RoundToInt(0.01f * Screen.height),
										  Screen.width,
										  canvasSizeY - Mathf.RoundToInt(0.04f * Screen.height)
									     );
		}
		
		// Point filtering and no mipmaps keep the captured pixels unchanged when the texture is
		// displayed.
		savingTextureClean  = new Texture2D(canvasSizeX,canvasSizeY, TextureFormat.RGB24, false);
		savingTextureClean.filterMode = FilterMode.Point;
		loadingTextureClean = new Texture2D(canvasSizeX,canvasSizeY, TextureFormat.RGB24, false);
		loadingTextureClean.filterMode = FilterMode.Point;
		sharingTexture = new Texture2D(Mathf.RoundToInt(CanvasShareRectangle.size.x),
                                     Mathf.RoundToInt(CanvasShareRectangle.size.y), TextureFormat.RGB24, false);
		puzzleTexture = new Texture2D(Mathf.RoundToInt(CanvasPuzzleRectangle.size.x),
                                     Mathf.RoundToInt(CanvasPuzzleRectangle.size.y), TextureFormat.RGB24, false);	 
		// Created with no depth buffer and assigned to both cameras and to RenderTexture.active,
		// so any Render call after this lands here instead of on screen.
		renderTexture = new RenderTexture(Screen.width, Screen.height, 0);			
		cleanCamera.targetTexture = renderTexture;
		fullCamera.targetTexture = renderTexture;
		RenderTexture.active = renderTexture;
		
		// The sprite wraps loadingTextureClean at one pixel per unit with a centered pivot, so
		// loading new pixels into that texture is enough to change what the sprite shows.
		backgroundImage = Sprite.Create(loadingTextureClean, new Rect(0, 0, canvasSizeX, canvasSizeY), new Vector2(0.5f, 0.5f), 1f);
	}
	
    /// <summary>
    /// Autosaves when the app is sent to the background, except when the canvas is clear, an
    /// interstitial ad is busy, or the mandalacreator page is open.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && !DrawerMain.instance.BoolCanvasClear && !Singleton<AdvertisingManager>.Instance.BusyWithInterstitial &&
            WindowManager.instance.ActivePage != @"mandalacreator") {

            SaveTotalDrawing();
            PopupManager.instance.ShowWait(false);
        }
    }

    /// <summary>
    /// Besides its own pictures, writes the stamp list and, for a new created mandala, the clean
    /// mandala page plus its thumbnail, all under names built from the same base.
    /// </summary>
    public void SaveTotalDrawing()
	{
        bool savedSomething = false;

		// Returns early when nothing changed, except for a new created mandala, which is always
		// processed so its clean page gets stored.
		if (!DrawerMain.instance.BoolSaveNecessary && coloringPage.CurrentType != ColoringPageTypes.CleanCreatedMandala)
            return;

		string naamOnafgezet;
        string createdMandalaFileName = string.Empty;

        // Zoom is reset before any capture so CanvasRectangle covers the canvas at its default
        // scale.
        Singleton<ZoomContainer>.Instance.ResetZoom();

		if (coloringPage.CurrentType == ColoringPageTypes.CleanColoringPage){
            // Plain coloring pages are saved in the root folder as page name followed by a
            // 17-character yy_MM_dd_HH_mm_ss timestamp.
            naamOnafgezet	= coloringPage.Name + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss");
			coloringPage.Name = naamOnafgezet;			
        }
        else if (coloringPage.CurrentType == ColoringPageTypes.CleanClearPage) {
            naamOnafgezet = subDirectoryClear + "/coloring_" + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss");
			coloringPage.Name = naamOnafgezet;
        }
        else if (coloringPage.CurrentType == ColoringPageTypes.CleanMysteryPage) {
            naamOnafgezet = subDirectoryMystery + "/" + coloringPage.Name + "_" + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss");
			coloringPage.Name = naamOnafgezet;
        }
        else if(coloringPage.CurrentType == ColoringPageTypes.CleanCreatedMandala) {
            // One random name serves both the clean page in the createdMandala folder and the
            // colored save in the coloredMandala folder, linking the two files.
            string nameForCreatedMandala = getNameForCreatedMandala();

            createdMandalaFileName = subDirectoryCreatedMandalaCleanPage + "/" + nameForCreatedMandala;

            naamOnafgezet = subDirectoryCreatedMandalaColoredPage + "/" + nameForCreatedMandala + "_" + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss");
            coloringPage.Name = naamOnafgezet;
        } else if( coloringPage.CurrentType == ColoringPageTypes.CleanLoadedMandala) {
            // A loaded clean mandala gets its folder part swapped from createdMandala to
            // coloredMandala plus a fresh timestamp, so the colored copy is a new file.
            naamOnafgezet = coloringPage.Name.Replace(SubDirectoryCreatedMandalaCleanPage, SubDirectoryCreatedMandalaColoredPage) + "_"
                + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss");
            coloringPage.Name = naamOnafgezet;
        }
        else if (coloringPage.CurrentType == ColoringPageTypes.LoadedClearPage
        	  || coloringPage.CurrentType == ColoringPageTypes.LoadedColoringPage
              || coloringPage.CurrentType == ColoringPageTypes.LoadedMysteryPage
              || coloringPage.CurrentType == ColoringPageTypes.ColoredLoadedMandala) {
			// Already saved pages keep their name, so their files are overwritten in place.
			naamOnafgezet = coloringPage.Name;
        }
        else {
            // Any other page type clears the save flag and writes nothing.
            DrawerMain.instance.BoolSaveNecessary = false;
            return;
        }

        // Outside the simple theme the files are always written; in the simple theme only when the
        // page is not mandalacreator and the save flag is set.
        if (!SettingsTheme.IsSimpleTheme || !(WindowManager.instance.ActivePage == "mandalacreator"))
        {
            if (!SettingsTheme.IsSimpleTheme || DrawerMain.instance.BoolSaveNecessary)
            {
                savedSomething = true;
                // The stamp list goes to name.xml and the pictures to name_clean.png,
                // name_share.png and name_total.png, all with the same base name.
                SaveStamps(naamOnafgezet + ".xml");
                SaveDrawing(naamOnafgezet);
                WindowManager.instance.MakeGalleryButtonActive(true);
            }
        }

        // createdMandalaFileName is only set in the CleanCreatedMandala branch above; the clean
        // page is stored even if the drawing itself was not written.
        if (Singleton<Coloring>.Instance.CurrentType == ColoringPageTypes.CleanCreatedMandala) {
            SaveCreatedMandala(createdMandalaFileName);
        }

        // Niet bij CreationSet (MandalaCreator)
        if (WindowManager.instance.ActivePage != @"mandalacreator")
            Singleton<MainColorBarController>.Instance.SaveColorHistory(naamOnafgezet);

        //total is opgeslagen
        DrawerMain.instance.BoolSaveNecessary = false;
    
        /*
         * ADD THUMBNAIL TO SAVED WINDOW
         */
        //save in historygallery, but only when the directory has been initialized, it will not be (only in test-mode and prior starting)
        if (InitColoringpageIndex.instance.SavedDrawingsLoaded && savedSomething)
        {
            // New saves (Clean types) add a gallery entry; saves of already loaded pages only
            // refresh the existing thumbnail image.
            ColoringPageTypes currentType = coloringPage.CurrentType;

            if (currentType == ColoringPageTypes.CleanClearPage
                || currentType == ColoringPageTypes.CleanColoringPage
                || currentType == ColoringPageTypes.CleanMysteryPage
                || currentType == ColoringPageTypes.CleanCreatedMandala
                || currentType == ColoringPageTypes.CleanLoadedMandala) {
                // Adds the entry keyed by the base name; the dictionary lookups below depend on
                // that key having been added.
                InitColoringpageIndex.instance.AdSavedThumb(naamOnafgezet, naamOnafgezet+"_total.png");

                // Voeg toe bij dictionaries
                coloringPage.CurrentThumbnailObject = InitColoringpageIndex.instance.SavedDrawingThumbnails[naamOnafgezet];
                InitColoringpageIndex.instance.SavedDrawingThumbnails[naamOnafgezet].
                    GetComponent<ColoringPageThumbnail>().IsSavedDrawing = true;

                // Clear pages are flagged as not being coloring pages; every other new save is
                // flagged as one.
                if (currentType == ColoringPageTypes.CleanClearPage)
                {
                    InitColoringpageIndex.instance.SavedDrawingThumbnails[naamOnafgezet].
                        GetComponent<ColoringPageThumbnail>().IsColoringPage = false;
                }
                else
                {
                    InitColoringpageIndex.instance.SavedDrawingThumbnails[naamOnafgezet].
                        GetComponent<ColoringPageThumbnail>().IsColoringPage = true;
                }

                if (currentType == ColoringPageTypes.CleanCreatedMandala || currentType == ColoringPageTypes.CleanLoadedMandala)
                    InitColoringpageIndex.instance.SavedDrawingThumbnails[naamOnafgezet].GetComponent<ColoringPageThumbnail>().IsCreatedMandala = true;

                if (currentType == ColoringPageTypes.CleanMysteryPage) 
                    InitColoringpageIndex.instance.SavedDrawingThumbnails[naamOnafgezet].GetComponent<ColoringPageThumbnail>().IsMysteryColoringPage = true;
            }
            else
            {
                // Loads the new _total.png bytes into the texture of the existing thumbnail's
                // sprite; needs CurrentThumbnailObject set and a child named
                // ClearColoringpageImage.
                coloringPage.CurrentThumbnailObject.transform.Find("ClearColoringpageImage").
                    gameObject.GetComponent<Image>().sprite.texture.LoadImage(UnifiedIO.File.ReadBytes(naamOnafgezet+"_total.png"));
            }

            // The saved drawing is moved to the front of the saved list and the list is scrolled
            // back to its start.
            InitColoringpageIndex.instance.SetAsFirstInSavedScrollrect(naamOnafgezet);
            InitColoringpageIndex.instance.SetScrollrectToBeginning();
        } // End of adding the thumbnail

        // Converting Clean types to Loaded types makes the next save take the overwrite branch
        // with the name just stored in coloringPage.Name.
        if (coloringPage.CurrentType == ColoringPageTypes.CleanClearPage)
            coloringPage.CurrentType = ColoringPageTypes.LoadedClearPage;
        if (coloringPage.CurrentType == ColoringPageTypes.CleanColoringPage)
            coloringPage.CurrentType = ColoringPageTypes.LoadedColoringPage;
        if (coloringPage.CurrentType == ColoringPageTypes.CleanMysteryPage)
            coloringPage.CurrentType = ColoringPageTypes.LoadedMysteryPage;
        if (coloringPage.CurrentType == ColoringPageTypes.CleanCreatedMandala)
            coloringPage.CurrentType = ColoringPageTypes.ColoredLoadedMandala;
	}

	/// <summary>
	/// Expects a base path without suffix and writes three PNGs: the clean capture, the full
	/// capture and a thumbnail sampled from the full capture.
	/// </summary>
	private void SaveDrawing(string directoryFileName)
	{	
        // Mandala helper lines are hidden so they are not captured, and shown again at the end
        // only when the mandalacreator page is active.
        Singleton<MandalaCreator>.Instance.ShowHelperLines(false);

		// Integer division already rounds down, so FloorToInt changes nothing; e.g. 1000/3 gives
		// 333.
		int canvasThumbSizeX = Mathf.FloorToInt(canvasSizeX/ThumbScaleFactor);
		int canvasThumbSizeY = Mathf.FloorToInt(canvasSizeY/ThumbScaleFactor);

		Texture2D texture     = new Texture2D(canvasSizeX, canvasSizeY, TextureFormat.RGB24, false);		
		Texture2D thumbnail   = new Texture2D(canvasThumbSizeX, canvasThumbSizeY, TextureFormat.RGB24, false);

		// Read the screen contents into a texture
		RenderTexture.active = renderTexture;
        
		cleanCamera.gameObject.SetActive(true);
		cleanCamera.Render();
		// Copies CanvasRectangle from the active render texture into texture starting at its
		// bottom-left pixel.
		texture.ReadPixels(CanvasRectangle, 0, 0, false);
		texture.Apply();

		// Each camera is active only around its own Render call, so the two captures do not mix.
		UnifiedIO.File.WriteBytes(directoryFileName+"_clean.png",   texture.EncodeToPNG());
		cleanCamera.gameObject.SetActive(false);
		
		fullCamera.gameObject.SetActive(true);		
		fullCamera.Render();
		texture.ReadPixels(CanvasRectangle, 0, 0, false);
		texture.Apply();
		UnifiedIO.File.WriteBytes(directoryFileName+"_share.png",   texture.EncodeToPNG());
		fullCamera.gameObject.SetActive(false);


		// texture now holds the full-camera capture, so the thumbnail shows the complete drawing.
		Color32[] textureColors = texture.GetPixels32();
		Color32[] totalColors   = new Color32[canvasThumbSizeX*canvasThumbSizeY];
		for (int j = 0; j<canvasThumbSizeY; j++)
		{
			for (int i = 0; i < canvasThumbSizeX; i++)
			{
				// Nearest-neighbour sampling: thumbnail pixel (i, j) takes source pixel (3i, 3j);
				// e.g. i 2, j 1 on a 1080-wide canvas reads index 1*1080*3 + 6 = 3246.
				totalColors[j * canvasThumbSizeX + i] = textureColors[j * canvasSizeX * ThumbScaleFactor + i * ThumbScaleFactor];

			}
		}
		thumbnail.SetPixels32(totalColors);
		thumbnail.Apply();
		UnifiedIO.File.WriteBytes(directoryFileName + "_total.png", thumbnail.EncodeToPNG());
		
		// Garbage!!
		UnityEngine.Object.DestroyImmediate(texture);
		// DestroyImmediate frees the textures at once rather than at end of frame, and GC.Collect
		// then reclaims the pixel arrays.
		UnityEngine.Object.DestroyImmediate(thumbnail);
		GC.Collect();

        if (WindowManager.instance.ActivePage == @"mandalacreator") {
            Singleton<MandalaCreator>.Instance.ShowHelperLines(true);
        }
	}

    /// <summary>
    /// Saves the current canvas as a new created mandala page under a fresh random name in the
    /// createdMandala folder.
    /// </summary>
    public void SaveCreatedMandala() {
        SaveCreatedMandala(subDirectoryCreatedMandalaCleanPage + "/" + getNameForCreatedMandala());
    }

    private string getNameForCreatedMandala() {
        // Random.value lies between 0 and 1 inclusive, so the name is mandala_ followed by a
        // number from 0 to 1000000000.
        string random = Mathf.RoundToInt(UnityEngine.Random.value*1000000000f).ToString();
        return "mandala_" + random;
    }

    /// <summary>
    /// Writes naam.png with alpha and a reduced naam_thumb.png, then registers naam in the index;
    /// the camera's culling mask is changed for the capture and restored at the end.
    /// </summary>
    public void SaveCreatedMandala(string naam) {

        // Thumbnail scale is 3, or 2 on screens under 1200 pixels high; e.g. a 1080x1500 canvas
        // gives 360x500 at scale 3 and 540x750 at scale 2.
        int photoSizeFactor = 3;
        if (Screen.height < 1200)
            photoSizeFactor = 2;

        Singleton<ZoomContainer>.Instance.ResetZoom();

        int canvasCreationSizeX = Mathf.FloorToInt(canvasSizeX / photoSizeFactor);
        int canvasCreationSizeY = Mathf.FloorToInt(canvasSizeY / photoSizeFactor);

        // ARGB32 keeps alpha, so empty canvas areas stay transparent in the full PNG and can be
        // spotted in the loop below.
        Texture2D texture = new Texture2D(canvasSizeX, canvasSizeY, TextureFormat.ARGB32, false);
        Texture2D creationTexture = new Texture2D(canvasCreationSizeX, canvasCreationSizeY, TextureFormat.RGB24, false);

        // The original culling mask is saved here because only one layer is rendered for this
        // capture.
        int cullingMask = cleanCamera.cullingMask;

        // Read the screen contents into a texture
        RenderTexture.active = renderTexture;

        cleanCamera.gameObject.SetActive(true);

        //alleen lijnen die thuishoren bij het coloringpage renderen
        cleanCamera.cullingMask = 1 << LayerMask.NameToLayer("CreatedColoringPage");

        // At this point the camera renders only the CreatedColoringPage layer.
        cleanCamera.Render();
        texture.ReadPixels(CanvasRectangle, 0, 0, false);
        texture.Apply();

        UnifiedIO.File.WriteBytes(naam  + ".png", texture.EncodeToPNG());

        cleanCamera.gameObject.SetActive(false);


        Color32[] textureColors = texture.GetPixels32();
        Color32[] creationThumbnailColors = new Color32[canvasCreationSizeX * canvasCreationSizeY];

        int index, i, j;
        for (j = 0; j < canvasCreationSizeY; j++) {
            for (i = 0; i < canvasCreationSizeX; i++) {
                index = j * canvasCreationSizeX + i;
                // Uses the same stride sampling as SaveDrawing; any fully transparent sample is
                // replaced by white, since the RGB24 thumbnail has no alpha.
                creationThumbnailColors[index] = textureColors[j * canvasSizeX * photoSizeFactor + i * photoSizeFactor];

                //alles wat 'bottom' is van het plaatje dat transparantie laten vallen in witte kleur
                if (creationThumbnailColors[index].a == 0)
                    creationThumbnailColors[index] = Color.white;
            }
        }

        creationTexture.SetPixels32(creationThumbnailColors);
        creationTexture.Apply();
        UnifiedIO.File.WriteBytes(naam + "_thumb.png", creationTexture.EncodeToPNG());

        // Garbage!!
        UnityEngine.Object.DestroyImmediate(texture);
        UnityEngine.Object.DestroyImmediate(creationTexture);
        // Registers naam in the index next, then restores the camera's culling mask.
        GC.Collect();

        //opslag in de index-dictionaries
        InitColoringpageIndex.instance.AdCreatedMandalaToIndex(naam);

        cleanCamera.cullingMask = cullingMask;
    } //end of savecreatedmandala(filename)

    /// <summary>
    /// Renders the clean camera into savingTextureClean in memory only; nothing is written to disk.
    /// </summary>
    public void fetchTextureClean()
	{
		cleanCamera.gameObject.SetActive(true);
		RenderTexture.active = renderTexture;
		cleanCamera.Render();
		savingTextureClean.ReadPixels(CanvasRectangle,0,0,false);
		savingTextureClean.Apply();
		cleanCamera.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// sharingTexture was sized from CanvasShareRectangle, so the read fills it exactly.
	/// </summary>
	public void fetchTextureFullShare()
	{
		fullCamera.gameObject.SetActive(true);
		RenderTexture.active = renderTexture;
		fullCamera.Render();
		// texture size depends on sharing method
		sharingTexture.ReadPixels(CanvasShareRectangle,0,0,false);
		sharingTexture.Apply();
		fullCamera.gameObject.SetActive(false);
	}

	/// <summary>
	/// Same as the share capture but uses the puzzle rectangle and puzzleTexture.
	/// </summary>
	public void fetchTextureFullPuzzle()
	{
		fullCamera.gameObject.SetActive(true);
		RenderTexture.active = renderTexture;
		fullCamera.Render();
		// texture size depends on sharing method
		puzzleTexture.ReadPixels(CanvasPuzzleRectangle,0,0,false);
		puzzleTexture.Apply();
		fullCamera.gameObject.SetActive(false);
	}
	

	
	// Get a image from directory
	public Texture2D GetTextureFromDisk(string FileNaam)
	{
		// A 1x1 placeholder; LoadImage resizes it to the decoded image.
		Texture2D	LoadTexture = new Texture2D(1,1, TextureFormat.ARGB32, false);
		LoadTexture.LoadImage(UnifiedIO.File.ReadBytes(FileNaam));
		return LoadTexture;
	}
	
	/// <summary>
	/// Takes the base name, loads its _clean.png into loadingTextureClean, shows it through the
	/// shared sprite, then places the saved stamps.
	/// </summary>
	public void DrawDrawingOnCanvas(string naam)
	{
		loadingTextureClean.LoadImage(UnifiedIO.File.ReadBytes(naam+"_clean.png"));
		
		loadedDrawingRenderer.sprite = backgroundImage;
		
		LoadStamps(naam);
	}
	
	/// <summary>
	/// A drawing counts as saved when its thumbnail file exists.
	/// </summary>
	public bool DrawingExists(string naam)
	{
		return UnifiedIO.File.Exists(naam+"_total.png");
	}
	
	/// <summary>
	/// Runs the share as a coroutine so the popups close and the wait panel can be drawn before the
	/// capture.
	/// </summary>
	public void ShareOnNextFrame(string mode)
	{
		StartCoroutine(shareOnNextFrame(mode));
	}
	
	private IEnumerator shareOnNextFrame(string mode)
	{
        PopupManager.instance.CloseAllPopups();

		waitPanel.SetActive(true);		
		
		// Waiting one frame lets the panel appear before the render and encoding work begins.
		yield return null;
		ShareDrawing(mode);
	}
	
	/// <summary>
	/// Only "puzzle" uses the puzzle capture; every other mode uses the share capture. An unknown
	/// mode captures but sends nothing, and "face" sends only the app URL without the share
	/// message.
	/// </summary>
	private void ShareDrawing(string mode)
	{
        waitPanel.SetActive(true);

        if (mode == "puzzle")
        {
            fetchTextureFullPuzzle();
        }
        else
        {
            fetchTextureFullShare();			
        }   
	
		if (mode == "all")
			Sharing.ShareImageTextureOnAndroidWithMethod(SettingsLocale.ShareMessage+SettingsTheme.AppHttpUrl, sharingTexture, sharingMethods.General);
		else if (mode == "face")
			Sharing.ShareImageTextureOnAndroidWithMethod(SettingsTheme.AppHttpUrl, sharingTexture, sharingMethods.Facebook);
		else if (mode == "mail")
			Sharing.ShareImageTextureOnAndroidWithMethod(SettingsLocale.ShareMessage+SettingsTheme.AppHttpUrl, sharingTexture, sharingMethods.Email);
		else if (mode == "twit")
			Sharing.ShareImageTextureOnAndroidWithMethod(SettingsLocale.ShareMessage+SettingsTheme.AppHttpUrl, sharingTexture, sharingMethods.Twitter);
		else if (mode == "whatsapp")
			Sharing.ShareImageTextureOnAndroidWithMethod(SettingsLocale.ShareMessage+SettingsTheme.AppHttpUrl, sharingTexture, sharingMethods.Whatsapp);
		else if (mode == "puzzle")
			Sharing.ShareImageTextureOnAndroidWithMethod(SettingsLocale.ShareMessage+SettingsTheme.AppHttpUrl, puzzleTexture, sharingMethods.Puzzle);
	}
	
//====================================== SHARING FOR iOS ============================================
	public void ShareOniOS()
	{
		StartCoroutine(shareOniOS());
	}
	
	/// <summary>
	/// Closes the popups, shows the wait panel for one frame, captures into sharingTexture and
	/// hides the panel again; no share call is made in this method.
	/// </summary>
	private IEnumerator shareOniOS()
	{
       PopupManager.instance.CloseAllPopups();

		waitPanel.SetActive(true);		
		
		yield return null;
		
		fetchTextureFullShare();
		waitPanel.SetActive(false);

	}
	
//========================================= VERSCHILLENDE FILENAME FUNCTIONS ==========================
// ====== SAAI THEMA: filename return samen met subdirectory
    // only saved drawings
    public Dictionary<string, DateTime> getSavedDrawingFileNames() {
        // Maps each relative path of a file whose name contains "total" to its last write time,
        // scanning the clear, coloredMandala, root and mystery folders in that order.
        Dictionary<string, DateTime> result = new Dictionary<string, DateTime>();


        string[] fles = UnifiedIO.Directory.EnumerateFiles(subDirectoryClear + "/");
        // i + 1 <= Length is the same as i < Length, so every entry is visited once.
        for (int i = 0; i + 1 <= fles.Length; i++) {
            string stringGevonden = fles[i];

            // Any file name containing "total" matches, not only names ending in _total.png;
            // Dictionary.Add throws if the same path is added twice.
            if (stringGevonden.Contains("total")) {
                result.Add(subDirectoryClear + "/" + stringGevonden, System.IO.File.GetLastWriteTime(UnifiedIO.SystemIO.Path.GetFullPath(subDirectoryClear + "/" + stringGevonden)));
            }
        }

        fles = UnifiedIO.Directory.EnumerateFiles(subDirectoryCreatedMandalaColoredPage + "/");
        for (int i = 0; i + 1 <= fles.Length; i++) {
            string stringGevonden = fles[i];

            if (stringGevonden.Contains("total")) {
                result.Add(subDirectoryCreatedMandalaColoredPage + "/" + stringGevonden, System.IO.File.GetLastWriteTime(UnifiedIO.SystemIO.Path.GetFullPath(subDirectoryCreatedMandalaColoredPage + "/" + stringGevonden)));
            }
        }

        // The empty string lists the root folder; those entries get their leading slash trimmed so
        // keys match the names used elsewhere.
        fles = UnifiedIO.Directory.EnumerateFiles(string.Empty);
        for (int i = 0; i + 1 <= fles.Length; i++) {
            string stringGevonden = fles[i];

            if (stringGevonden.Contains("total")) {
                result.Add(stringGevonden.TrimStart( "/".ToCharArray()), System.IO.File.GetLastWriteTime(UnifiedIO.SystemIO.Path.GetFullPath(stringGevonden)));
            }
        }

        fles = UnifiedIO.Directory.EnumerateFiles(subDirectoryMystery + "/");
        for (int i = 0; i + 1 <= fles.Length; i++) {
            string stringGevonden = fles[i];

            if (stringGevonden.Contains("total")) {
                result.Add(subDirectoryMystery + "/" + stringGevonden, System.IO.File.GetLastWriteTime(UnifiedIO.SystemIO.Path.GetFullPath(subDirectoryMystery + "/" + stringGevonden)));
            }
        }

        return result;
    }

// ====== SAAI THEMA
    // only user editted coloringpages
    public Dictionary<string, DateTime> getCreatedColoringpageFileNames() {
        // Lists created mandala pages with their last write times; every file with "mandala_" in
        // its name matches, so both naam.png and naam_thumb.png are listed.
        Dictionary<string, DateTime> result = new Dictionary<string, DateTime>();

        string[] fles = UnifiedIO.Directory.EnumerateFiles(subDirectoryCreatedMandalaCleanPage + "/");
        for (int i = 0; i + 1 <= fles.Length; i++) {
            string stringGevonden = fles[i];

            if (stringGevonden.Contains("mandala_")) {
                result.Add(subDirectoryCreatedMandalaCleanPage + "/" + stringGevonden, System.IO.File.GetLastWriteTime(UnifiedIO.SystemIO.Path.GetFullPath(subDirectoryCreatedMandalaCleanPage + "/" + stringGevonden)));
            }
        }

        return result;
    }


//========================================= SAVING STAMPS =========================================
	public void SaveStamps(string DirFileName)
	{
		// Each tagged StampObject is stored with world x and y, local scale x and y, sprite name
		// and sorting order; every such object needs a SpriteRenderer with a sprite.
		List<StampSaveObject> stamplist = new List<StampSaveObject>();
		
		stamplist.Clear();
			
		foreach(GameObject elem in GameObject.FindGameObjectsWithTag("StampObject"))
		{
			Transform myStampTransform = elem.gameObject.transform;
			stamplist.Add(new StampSaveObject(myStampTransform.position.x, myStampTransform.position.y, myStampTransform.localScale.x, myStampTransform.localScale.y, myStampTransform.GetComponent<SpriteRenderer>().sprite.name,myStampTransform.GetComponent<SpriteRenderer>().sortingOrder));
		}
	
		// Prepare to write
		UnifiedIO.File.CreateEmpty(DirFileName);
		// The file is created first, then opened for writing and filled with the XML list.
		Stream saveStream = UnifiedIO.File.GetWriteStream(DirFileName);

		XmlSerializer xmlWriter = new XmlSerializer(stamplist.GetType());
		xmlWriter.Serialize(saveStream, stamplist);
		saveStream.Close();
	}

	public void LoadStamps(string filenaam)
	{
		List<StampSaveObject> stamplist = new List<StampSaveObject>();
		string fileExtension = null;

		// .xml is preferred over .csl; if neither file exists, nothing is loaded and no stamps are
		// drawn.
		if (UnifiedIO.File.Exists(filenaam + ".xml"))
			fileExtension = ".xml";
		else if (UnifiedIO.File.Exists(filenaam + ".csl"))
			fileExtension = ".csl";

		// The stream is closed in finally, so it is released even if deserializing throws.
		if (fileExtension != null)
		{
			Stream LoadStream = UnifiedIO.File.GetReadStream(filenaam + fileExtension);

			try
			{
				if (fileExtension == ".xml")
				{
					XmlSerializer xmlReader = new XmlSerializer(stamplist.GetType());
					stamplist = (xmlReader.Deserialize(LoadStream)) as List<StampSaveObject>;
				}
				else if (fileExtension == ".csl")
				{
					BinaryFormatter bin = new BinaryFormatter();
					// The binder limits which types the binary stamp file may contain.
					bin.Binder = new StampListBinder();
					stamplist = (bin.Deserialize(LoadStream)) as List<StampSaveObject>;
				}
			}
			finally
			{
				LoadStream.Close();
			}

			// The stamp bar, and in the simple theme the coloring GUI canvas, are switched on
			// while the stamps are drawn and switched off afterwards.
			if (SettingsTheme.IsSimpleTheme)
			{
				coloringGUICanvas.SetActive(true);
			}

			stampBar.SetActive(true);
			foreach (StampSaveObject StampObject in stamplist)
			{
				// Null entries in the list are skipped.
				if (StampObject != null) stampDrawer.DrawFromObject(StampObject);
			}

			if (SettingsTheme.IsSimpleTheme)
			{
				coloringGUICanvas.SetActive(false);
			}
			stampBar.SetActive(false);
		}
	}

	// Only the stamp list types may be read from a binary stamp file
	private sealed class StampListBinder : SerializationBinder
	{
		/// <summary>
		/// Accepts only StampSaveObject, its array and a generic List of it, matched by full type
		/// name; the assembly name is ignored, and any other type throws, stopping the
		/// deserialization.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			string stampName = typeof(StampSaveObject).FullName;
			if (typeName == stampName)
				return typeof(StampSaveObject);
			if (typeName == stampName + "[]")
				return typeof(StampSaveObject[]);
			// The List check matches by prefix because its full name continues with the element's
			// assembly details after the comma.
			if (typeName != null && typeName.StartsWith("System.Collections.Generic.List`1[[" + stampName + ","))
				return typeof(List<StampSaveObject>);
			throw new SerializationException("Unexpected type in stamp file: " + typeName);
		}
	}

}
