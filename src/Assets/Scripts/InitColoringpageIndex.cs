/*
 * Builds and maintains two thumbnail galleries, one for clean coloring pages and one for saved
 * drawings. Start collects sprites from created-page thumbnails on disk (newest first), then
 * resource sprites in SettingsTheme.sortedColoringPages order, then the remaining resource
 * sprites, dropping pages unsuited to small screens. It then instantiates one prefab thumbnail per
 * sprite and applies batch release, new-badge and lock rules based on DayTool and
 * ColoringPageStore. Saved drawings load later through LoadSavedThumbsAfter and a coroutine.
 * Thumbnails are kept by name in ColoringThumbNails and SavedDrawingThumbnails, which locking and
 * reordering use; setStatusGalleryButton disables the gallery button when no saved PNG is found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class InitColoringpageIndex : MonoBehaviour 
{
	/// <summary>
	/// Order matters because Start builds thumbnails in list order: created pages from disk newest
	/// first, then sorted resource pages, then any other resource sprites.
	/// </summary>
	public  List<Sprite> listColoringPageResources = new List<Sprite>();
	/// <summary>
	/// Keyed by sprite name; batch-blocked pages still get an instantiated entry here, but it is
	/// never parented into the layout group or configured.
	/// </summary>
	public Dictionary<string, GameObject> ColoringThumbNails = new Dictionary<string, GameObject>();
	
	static private InitColoringpageIndex _instance;
	/// <summary>
	/// Looks the instance up lazily with FindObjectOfType and caches it; this yields null if no
	/// such component exists in the scene.
	/// </summary>
	static public InitColoringpageIndex instance
	{ 
		get 
		{ 
			if (_instance == null) 
			{ 
				_instance = FindObjectOfType(typeof(InitColoringpageIndex))as InitColoringpageIndex;
			}
			
			return _instance;
		}
	}
		
	[SerializeField] private GameObject ClearColoringpageLayoutGroup;

	/// <summary>
	/// Size of the clean-pages panel's grandparent RectTransform, used to scale thumbnail widths in
	/// the non-simple theme.
	/// </summary>
	private float coloringpagePanelHeight;

	public float ColoringpagePanelHeight { get { return coloringpagePanelHeight; } }

	private float coloringpagePanelWidth;

	[SerializeField] private GameObject SavedDrawingsLayoutGroup;
	
	public Dictionary<string, GameObject> SavedDrawingThumbnails = new Dictionary<string, GameObject>();

	/// <summary>
	/// Set in Start to 85% of the saved-drawings panel's grandparent height.
	/// </summary>
	private float savedPageThumbHeight;


	[SerializeField] private GameObject ClearColoringpagePrefab;

	/// <summary>
	/// Applied as localScale after each reparent, because assigning transform.parent keeps world
	/// scale and can leave an unexpected local scale.
	/// </summary>
	private Vector3 unitVector = new Vector3(1f, 1f, 1f);

	[SerializeField] private GameObject SavedDrawingPrefab;
	[SerializeField] private GameObject sliderSavedDrawings;

	private Texture2D currentTexture;
	private Sprite currentSprite;

	[SerializeField] private GameObject SavedDrawingsScrollBox;
	[SerializeField] private GameObject LoadingIndicator;
	[SerializeField] private ScrollRect SavedDraweingsScrollRect;
	[SerializeField] private ScrollRect CleanColoringPagesScrollRect;
	/// <summary>
	/// Holds the last base name computed in LoadSavedThumbs.
	/// </summary>
	private string name;
	private string filename;

	/// <summary>
	/// Becomes true only after LoadSavedThumbs has finished.
	/// </summary>
	private bool savedDrawingsLoaded = false;

	public bool SavedDrawingsLoaded
	{
		get
		{
			return savedDrawingsLoaded;
		}
	}

	/// <summary>
	/// Clears every PlayerPrefs key, including "firstAppStartDay", so DayTool treats the next
	/// launch as a first start.
	/// </summary>
	public void testDeletePlayerPrefs()
	{
		PlayerPrefs.DeleteAll();
	}

    void Start()
    {
		Texture2D myTexture;
		// Maps file names to timestamps; ordering by descending value puts the newest created page
		// first.
		Dictionary <string, System.DateTime> CleanFiles = Singleton<SaveLoad>.Instance.getCreatedColoringpageFileNames();		
		foreach (KeyValuePair<string, System.DateTime> kvp in CleanFiles.OrderByDescending(p => p.Value))
		{
			// For a key such as "page1_thumb.png", removing the last 10 characters ("_thumb.png")
			// leaves the sprite name "page1".
			if (kvp.Key.Contains("_thumb"))
			{
				myTexture = Singleton<SaveLoad>.Instance.GetTextureFromDisk(kvp.Key);
				listColoringPageResources.Add(Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), new Vector2(0.5f,0.5f)));
				listColoringPageResources[listColoringPageResources.Count-1].name = kvp.Key.Substring(0,kvp.Key.Length-10);
			}
		}
		
		Object[] objectsInResources;
		// LoadAll returns every asset in the folder, not just sprites, so the loops below check
		// the type.
		objectsInResources = Resources.LoadAll("ColoringPagesSheet/");
		
		coloringpagePanelHeight = ClearColoringpageLayoutGroup.transform.parent.parent.GetComponent<RectTransform>().sizeDelta.y;
		coloringpagePanelWidth = ClearColoringpageLayoutGroup.transform.parent.parent.GetComponent<RectTransform>().sizeDelta.x;

		savedPageThumbHeight = SavedDrawingsLayoutGroup.transform.parent.parent.GetComponent<RectTransform>().sizeDelta.y * 0.85f;

		// The outer loop over the sorted names fixes their order; the inner break takes the first
		// matching sprite, and names with no matching resource are skipped.
		for (int i=0; i< SettingsTheme.sortedColoringPages.Length; i++)
		{
			foreach(Object obj in objectsInResources)
			{
				if (obj.name == SettingsTheme.sortedColoringPages[i] && obj is Sprite && IsColoringPageSuitableForDevice(obj.name) )
				{
					listColoringPageResources.Add(obj as Sprite);
					break;
				}
			}
		}

		foreach(Object ColoringTexture in objectsInResources)
		{	
			// On screens shorter than smallScreenHeight, adding extra pages stops once the list
			// count equals maxColoringPagesOnSmallScreenHeight.
			if(listColoringPageResources.Count == SettingsTheme.maxColoringPagesOnSmallScreenHeight && SettingsTheme.smallScreenHeight > Screen.height)
			{
				break;
			}
			// The name check prevents duplicating sprites already added from disk or from the
			// sorted pass.
			if (ColoringTexture.GetType() == typeof(Sprite) && !listColoringPageResources.Exists(x => x.name == ColoringTexture.name) && IsColoringPageSuitableForDevice(ColoringTexture.name))
			{
				listColoringPageResources.Add(ColoringTexture as Sprite);
			}
		}

		// The prefab's child layout differs by theme: the image sits at child 0 and the new badge
		// at child 1, while the simple theme uses children 1 and 3.
		int coloringpageThumbIndex = 0;
		if (SettingsTheme.IsSimpleTheme == true)
		{
			coloringpageThumbIndex = 1;
		}

		int coloringpageNewNotifierIndex = 1;

		if (SettingsTheme.IsSimpleTheme == true)
		{
			coloringpageNewNotifierIndex = 3;
		}
		
		foreach (Sprite texture in listColoringPageResources)
		{
			// The indexer assignment replaces any earlier entry with the same name.
			ColoringThumbNails[texture.name] = Instantiate(ClearColoringpagePrefab);

			if(!isColoringPageStillBlocked(texture.name))
			{
				ColoringThumbNails[texture.name].transform.GetChild(coloringpageThumbIndex).gameObject.GetComponent<Image>().sprite = texture;
				
				ColoringThumbNails[texture.name].GetComponent<ColoringPageThumbnail>().ColoringPageName = texture.name;
				ColoringThumbNails[texture.name].transform.parent = ClearColoringpageLayoutGroup.transform;
				ColoringThumbNails[texture.name].SetActive(true);
				ColoringThumbNails[texture.name].GetComponent<RectTransform>().localScale = unitVector;	
				// Created mandalas are recognised by the name prefix
				// SubDirectoryCreatedMandalaCleanPage.
				ColoringThumbNails[texture.name].GetComponent<ColoringPageThumbnail>().IsCreatedMandala = texture.name.StartsWith(Singleton<SaveLoad>.Instance.SubDirectoryCreatedMandalaCleanPage);
				if(!SettingsTheme.IsSimpleTheme)
				{
					// Width follows the aspect ratio at panel height: an 800x600 sprite with a 300
					// panel height gets minWidth 400. The simple theme fixes the width at 350, so
					// the same sprite gets minHeight 262.5.
					ColoringThumbNails[texture.name].GetComponent<LayoutElement>().minWidth = texture.rect.width/texture.rect.height * coloringpagePanelHeight;
				}
				else
				{
				    ColoringThumbNails[texture.name].GetComponent<LayoutElement>().minWidth = 350f;
				   	ColoringThumbNails[texture.name].GetComponent<LayoutElement>().minHeight = texture.rect.height/texture.rect.width * 350f;
				}

				// Show new notifier only if a coloring page is in a certain batch and the release date has not reached the number of days to release. 
				// Also check from the days since the first app start for if the page has not reached the end of new days visible
				if (SettingsTheme.ColoringPagesInBatch.ContainsKey(texture.name) && isColoringPageNew(texture.name))
				{
					ColoringThumbNails[texture.name].transform.GetChild(coloringpageNewNotifierIndex).gameObject.SetActive(true);
				}

				// Lock state is set only when a store mode is active and premium is not bought;
				// otherwise IsLocked keeps the prefab's value. Pages in unlockedColoringPages and
				// created mandalas stay unlocked.
				if (Singleton<ColoringPageStore>.Instance.ActiveStoreMode != ColoringPageStore.StoreMode.None && !Singleton<ColoringPageStore>.Instance.IsPremiumBought)
				{
					if (System.Array.IndexOf(SettingsTheme.unlockedColoringPages, texture.name) == -1 && !ColoringThumbNails[texture.name].GetComponent<ColoringPageThumbnail>().IsCreatedMandala)
					{
						ColoringThumbNails[texture.name].GetComponent<ColoringPageThumbnail>().IsLocked = true;
					}
					else
					{
						ColoringThumbNails[texture.name].GetComponent<ColoringPageThumbnail>().IsLocked = false;
					}
				}
			}
		}
		// Called after all thumbnails are built, to check the save folders for any PNG.
		setStatusGalleryButton();
		
		// Frees loaded resource assets that the kept sprites no longer reference.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Adds one created-page thumbnail at runtime from naam+"_thumb.png", with the same sizing as
	/// Start. It always marks the page as a created mandala and skips the batch, new-badge and lock
	/// checks. The sprite is not added to listColoringPageResources.
	/// </summary>
	public void AdCreatedMandalaToIndex(string naam)
	{

		int coloringpageThumbIndex = 0;
		if (SettingsTheme.IsSimpleTheme == true)
		{
			coloringpageThumbIndex = 1;
		}

		Texture2D newTexture = Singleton<SaveLoad>.Instance.GetTextureFromDisk(naam+"_thumb.png");
		Sprite newSprite = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), new Vector2(0.5f,0.5f));
		ColoringThumbNails[naam] = Instantiate(ClearColoringpagePrefab);
		
		ColoringThumbNails[naam].transform.GetChild(coloringpageThumbIndex).gameObject.GetComponent<Image>().sprite = newSprite;
		
		ColoringThumbNails[naam].GetComponent<ColoringPageThumbnail>().ColoringPageName = naam;
		ColoringThumbNails[naam].transform.parent = ClearColoringpageLayoutGroup.transform;
		ColoringThumbNails[naam].SetActive(true);
		ColoringThumbNails[naam].GetComponent<RectTransform>().localScale = unitVector;
		ColoringThumbNails[naam].GetComponent<ColoringPageThumbnail>().IsCreatedMandala = true;
		
		if(!SettingsTheme.IsSimpleTheme)
		{
			ColoringThumbNails[naam].GetComponent<LayoutElement>().minWidth = newSprite.rect.width/newSprite.rect.height * coloringpagePanelHeight;
		}
		else
		{
			ColoringThumbNails[naam].GetComponent<LayoutElement>().minWidth = 350f;
			ColoringThumbNails[naam].GetComponent<LayoutElement>().minHeight = newSprite.rect.height / newSprite.rect.width * 350f;	
		}

		// plaats de thumb vooraan
		ColoringThumbNails[naam].transform.SetAsFirstSibling();

		// scroll naar de thumb zodat hij zichtbaar is
		CleanColoringPagesScrollRect.normalizedPosition = new Vector2(0f, 1f);
	}

	/// <summary>
	/// Covers every dictionary entry except names in unlockedColoringPages. Unlike Start, it
	/// neither exempts created mandalas nor checks the store mode.
	/// </summary>
	public void LockAllColoringPages(bool locked)
	{
		foreach(KeyValuePair<string, GameObject> ColoringPageInfo in ColoringThumbNails)
		{
			// Exclusion for the paid coloring pages is needed because they are in ColoringThumbNails but aren't on screen.
			if (System.Array.IndexOf(SettingsTheme.unlockedColoringPages, ColoringPageInfo.Key) == -1)
			{
				ColoringPageInfo.Value.GetComponent<ColoringPageThumbnail>().IsLocked = locked;
			}
		}
	}

	/// <summary>
	/// A page is blocked while its batch's release day is strictly greater than the days since
	/// first start. For example, with release day 7, it is blocked at 3.5 and shown from 7.0. Pages
	/// outside any batch are never blocked. The elapsed value is in seconds when DayTool's test
	/// flag is set.
	/// </summary>
	public bool isColoringPageStillBlocked(string name)
	{	
		// Show coloring page only if the release batch date has been reached.
		if (SettingsTheme.ColoringPagesInBatch.ContainsKey(name) && SettingsTheme.DaysBeforeReleaseBatchOffColoringPages[SettingsTheme.ColoringPagesInBatch[name]] > Singleton<DayTool>.Instance.NumberOfDaysSinceFirstStart)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A page counts as new while its release day plus DaysNewNotifierVisible is at least the
	/// elapsed days. With release day 7 and 3 visible days, that holds through day 10 inclusive.
	/// There is no lower bound here, so Start calls this only for unblocked pages.
	/// </summary>
	public bool isColoringPageNew(string name)
	{	
		// Show new notifier only if a coloring page is in a certain batch and the release batch date has been reached.
		// Also check from the days since the appstart for if the page has not reached the end of new days visible
		if (SettingsTheme.ColoringPagesInBatch.ContainsKey(name) 
			&& (SettingsTheme.DaysBeforeReleaseBatchOffColoringPages[SettingsTheme.ColoringPagesInBatch[name]] + SettingsTheme.DaysNewNotifierVisible) >= Singleton<DayTool>.Instance.NumberOfDaysSinceFirstStart)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A page is rejected only when the screen height is at most smallScreenHeight and its name
	/// appears in notSuitedForSmallScreensColoringPages.
	/// </summary>
	public bool IsColoringPageSuitableForDevice(string filenameColoringPage)
	{
		if (Screen.height <= SettingsTheme.smallScreenHeight && SettingsTheme.notSuitedForSmallScreensColoringPages.Length >= 1)
		{
			if (System.Array.IndexOf(SettingsTheme.notSuitedForSmallScreensColoringPages, filenameColoringPage)  != -1)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Loads all the saved thumbnails for display, if they have not been loaded yet.
	/// </summary>
	public void LoadSavedThumbsAfter()
	{
		// Once loading has completed, further calls do nothing.
		if (!savedDrawingsLoaded)
		{
			StartCoroutine(LoadSavedThumbs());
		}
	}

	/// <summary>
	/// Loads the saved thumbs. In the simple theme it first waits 1.2 sec.
	/// </summary>
	/// <returns>The saved thumbs.</returns>
	private IEnumerator LoadSavedThumbs()
	{
		// wait for the animation of the character in the simple theme
		if (SettingsTheme.IsSimpleTheme == true)
		{
			yield return new WaitForSeconds(1.2f);
		}

		// Each key loses a 10-character suffix, the length of "_total.png", which AdSavedThumb
		// then appends again; entries are added newest first.
		Dictionary <string, System.DateTime> CleanFiles = Singleton<SaveLoad>.Instance.getSavedDrawingFileNames();
		foreach (KeyValuePair<string, System.DateTime> kvp in CleanFiles.OrderByDescending(p => p.Value))
		{
			name = kvp.Key.Substring(0,kvp.Key.Length-10);
			AdSavedThumb(name, kvp.Key);
		}

		// The loading indicator is swapped for the scroll box only after every thumbnail has been
		// created.
		SavedDrawingsScrollBox.SetActive (true);
		LoadingIndicator.SetActive (false);

		if (SettingsTheme.IsSimpleTheme == true)
		{
			sliderSavedDrawings.SetActive (true); 
		}

		// Yielding a plain value waits one frame, so the scroll position is reset after the new
		// children have gone through a frame.
		yield return 1;
		SetScrollrectToBeginning();
		savedDrawingsLoaded = true;
	}



	/// <summary>
	/// Flags are set from independent name prefixes: any name not starting with "clear" is a
	/// coloring page, so a "mystery" drawing gets both IsColoringPage and IsMysteryColoringPage.
	/// </summary>
	public void AdSavedThumb(string naam, string filenaam)
	{		
		currentTexture = Singleton<SaveLoad>.Instance.GetTextureFromDisk(naam+"_total.png");
		currentSprite = Sprite.Create(currentTexture, new Rect(0, 0, currentTexture.width, currentTexture.height),new Vector2(0.5f,0.5f));
		SavedDrawingThumbnails[naam] = Instantiate(SavedDrawingPrefab);
	
		if (SettingsTheme.IsSimpleTheme == true)
		{
			// As with clean pages, the simple theme's image sits at child 1 rather than child 0.
			SavedDrawingThumbnails[naam].transform.GetChild(1).gameObject.GetComponent<Image>().sprite = currentSprite;
		}
		else
		{
			SavedDrawingThumbnails[naam].transform.GetChild(0).gameObject.GetComponent<Image>().sprite = currentSprite;
		}
		SavedDrawingThumbnails[naam].GetComponent<ColoringPageThumbnail>().ColoringPageName= naam;
		SavedDrawingThumbnails[naam].GetComponent<ColoringPageThumbnail>().IsSavedDrawing = true;
		if(!naam.StartsWith("clear"))
		{
			SavedDrawingThumbnails[naam].GetComponent<ColoringPageThumbnail>().IsColoringPage = true;
		}
		if(naam.StartsWith("mystery"))
		{
			SavedDrawingThumbnails[naam].GetComponent<ColoringPageThumbnail>().IsMysteryColoringPage = true;
		}
		if(naam.StartsWith("coloredMandala"))
		{
			SavedDrawingThumbnails[naam].GetComponent<ColoringPageThumbnail>().IsCreatedMandala = true;
		}

		SavedDrawingThumbnails[naam].transform.parent = SavedDrawingsLayoutGroup.transform;
		SavedDrawingThumbnails[naam].SetActive(true);
		SavedDrawingThumbnails[naam].GetComponent<RectTransform>().localScale = unitVector;
		if(SettingsTheme.IsSimpleTheme == true)
		{
			SavedDrawingThumbnails[naam].GetComponent<LayoutElement>().minWidth = 350f;
			// The float casts avoid integer division: for a 800x600 texture, 600/800 would give 0
			// as ints, but gives 0.75 here, so minHeight is 262.5.
			SavedDrawingThumbnails[naam].GetComponent<LayoutElement>().minHeight = (float)currentSprite.texture.height/(float)currentSprite.texture.width*350f;
		}
		else
		{
			// Width scales the texture's aspect ratio to savedPageThumbHeight.
			SavedDrawingThumbnails[naam].GetComponent<LayoutElement>().minWidth = (float)currentSprite.texture.width/(float)currentSprite.texture.height * savedPageThumbHeight;
		}
	
		//deactivate the share-button if there's no share-file available
		if(!UnifiedIO.File.Exists(naam+"_share.png"))
		{
			// The button is found by the child name "share".
			SavedDrawingThumbnails[naam].transform.Find("share").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Only reorders an existing entry; the dictionary indexer throws KeyNotFoundException if naam
	/// was never added.
	/// </summary>
	public void SetAsFirstInSavedScrollrect(string naam)
	{
		SavedDrawingThumbnails[naam].transform.SetAsFirstSibling();
	}

	/// <summary>
	/// Also resets the stored "ColoringScrollrectPosition" preference to 0.
	/// </summary>
	public void SetScrollrectToBeginning()
	{
		SavedDraweingsScrollRect.normalizedPosition = new Vector2(0f, 1f);
		PlayerPrefs.SetFloat("ColoringScrollrectPosition", 0f);
	}

	/// <summary>
	/// Acts on ColoringPageThumbnail.activeThumbnail. The empty catch swallows an exception from
	/// any of the three image deletions, which also skips the remaining ones. The .xml deletion is
	/// outside the try, so its failure propagates. The thumbnail is deactivated but stays in
	/// SavedDrawingThumbnails.
	/// </summary>
	public void DeleteSavedDrawingFromGallery()
	{
		string naam = ColoringPageThumbnail.activeThumbnail.ColoringPageName;
		try
		{
			UnifiedIO.File.Delete(naam+"_clean.png");
			UnifiedIO.File.Delete(naam+"_total.png");
			UnifiedIO.File.Delete(naam+"_share.png");
		}
		catch{}
		UnifiedIO.File.Delete(naam+".xml");
		
		ColoringPageThumbnail.activeThumbnail.gameObject.SetActive(false);
		
		setStatusGalleryButton();
		
		// Multiplying by 0.999 makes a tiny change, for example 0.5 becomes 0.4995, so a different
		// value is assigned.
		SavedDraweingsScrollRect.horizontalNormalizedPosition = SavedDraweingsScrollRect.horizontalNormalizedPosition* 0.999f; // Unity bug workaround
	}
	
	/// <summary>
	/// Checks three places in turn and stops at the first PNG: the save root, the created-mandala
	/// colored subdirectory, then the clear subdirectory together with "mystery". It can only
	/// switch the button off, never on. Directory.GetFileSystemEntries throws if a folder is
	/// missing.
	/// </summary>
	private static void setStatusGalleryButton()
	{
		bool Empty = true;

		// Entries include directories as well as files; the test compares the last three
		// characters case-insensitively, so "a.PNG" counts.
		string[] dirfiles =System.IO.Directory.GetFileSystemEntries(MonkeysPath.SavingDataPath);
		foreach(string file in dirfiles)
		{
			// Check if file has png extension.
			if (file.Substring(file.Length - 3).ToLower() == "png")
			{
				Empty = false;
				break;
			}
		}
		
		if (Empty)
		{
			dirfiles = System.IO.Directory.GetFileSystemEntries(MonkeysPath.SavingDataPath + "/" + Singleton<SaveLoad>.Instance.SubDirectoryCreatedMandalaColoredPage);
			
			foreach(string file in dirfiles){
				// Check if file has png extension.
				if (file.Substring(file.Length - 3).ToLower() == "png")
				{
					Empty = false;
					break;
				}
			}
		}
		
		if (Empty)
		{
			dirfiles =System.IO.Directory.GetFileSystemEntries(MonkeysPath.SavingDataPath + "/" + Singleton<SaveLoad>.Instance.SubDirectoryClear).Concat(System.IO.Directory.GetFileSystemEntries(MonkeysPath.SavingDataPath + "/mystery")).ToArray();
			
			foreach(string file in dirfiles){
				// Check if file has png extension.
				if (file.Substring(file.Length - 3).ToLower() == "png")
				{
					Empty = false;
					break;
				}
			}
		}


		if (Empty)
		{
			WindowManager.instance.MakeGalleryButtonActive(false);
		}
	}
}
