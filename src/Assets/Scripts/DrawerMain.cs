using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;
 
 
/// <summary>
/// Routes touch and mouse input over the canvas to the active drawer, to ZoomContainer (two-finger
/// zoom, one-finger canvas drag) or to a stamp drag, and keeps the undo stack. A touch that begins
/// below CanvasBackground.CanvasMinY never starts a drawing.
/// </summary>
public class DrawerMain : MonoBehaviour
{
    private static DrawerMain _instance; 
	public GameObject selectBar = null;
    
	public GameObject floodfillButton = null;
    public EventSystem eventSystem = null;
    public StampWastebasket stampWasteBasket = null;
    public GameObject bottomBar = null;
    private bool boolCanvasClear = true;
    /// <summary>
    /// Next sorting order per sorting layer, raised after every DrawBegin and every stamp drop so
    /// newer items draw on top. The keys must match the drawers' SortingLayer values set in Awake,
    /// or the indexer throws KeyNotFoundException. Both reset to 0 in ClearObjects.
    /// </summary>
    public Dictionary<string, int> sortingOrder = new Dictionary<string, int>(){{"Background", 0}, {"Stamps", 0}};
    private IDrawer activeDrawer, prevDrawer, drawerSolidLine, drawerStampLine, drawerFloodfill, drawerEraserLine;
	private DrawingModes activeDrawingMode;
    private Vector3 touchPosition;
    private Color curColor;
    public Image[] coloredImages = new Image[12];
	private Stack<UndoStackObject> undoStack = new Stack<UndoStackObject>();
    
    [SerializeField]
	private GameObject loadedDrawingGameObject;
	
	private bool drawingEnabled = false, boolSaveNecessary = false, alreadyVibrated = false;
    private Color realCurColor;
	private bool boolDrawing = false;
	private bool boolDragging = false;
	private bool boolBeginFired = false;
	private bool boolBeginDrawn = false;
	private bool boolBeginOverGui = false;
	private bool boolWiggleShown = false;
	
	private bool handlingSingleFingerDrawing = false;
	private bool handlingMultipleFingerInput = false;
	private bool handlingSingleFingerDrag = false;
	
	private GameObject dragTarget;
	private bool stampMotherTouched = false;
	
	private Vector3 touchBeganPosition, dragBeginPosition;
	
	private float timeStartTouch = 0f, timeSinceStartTouch = 0f, distance, momentFirstTouch;
	/// <summary>
	/// Seconds. A second finger within this time of the first touch turns the touch into a zoom,
	/// and stamp moves are ignored for this long after touch down.
	/// </summary>
	private float tresholdMultiTouch = 0.3f;

    /// <summary>
    /// Gets the instance of the class.
    /// </summary>
    public static DrawerMain instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DrawerMain>();
            }
 
            return _instance;
        }
    }

	public Color CurColor {
		get {
			return curColor;
		}
	}
	
	public bool DrawingEnabled {
		set {
			drawingEnabled = value;
		}
	}
	
	/// <summary>
	/// Used to check wether the canvas needs to be cleared 
	/// even if there's no line on it
	/// </summary>
	public bool BoolCanvasClear {
		get {
			return boolCanvasClear;
		}
		set {
			boolCanvasClear = value;
		}
	}
    
    public bool BoolSaveNecessary {
        get {
            return boolSaveNecessary;
        }
        set {
            boolSaveNecessary = value;
        }
    }
	
	/// <summary>
	/// Gets or sets the drag object (drag stamps)
	/// </summary>
	/// <value>
	/// The drag target.
	/// </value>
	public GameObject DragTarget {
		get {
			return dragTarget;
		}
		set {
			dragTarget = value;
		}
	}
	
	public bool StampMotherTouched {
		set {
			stampMotherTouched = value;
		}
	}
	
	public DrawingModes ActiveDrawingMode {
		get {
			return activeDrawingMode;
		}
	}

    void Awake()
    {
//		add script manually because inheritors can't be added easily via drag an drop
		drawerSolidLine = GameObject.Find("lineDrawerObject").GetComponent<LineDrawer>();
		// Drawers are found by GameObject name. Each SortingLayer has to be a key of sortingOrder.
		drawerSolidLine.SortingLayer = "Background";
		drawerStampLine = GameObject.Find("stampDrawerObject").GetComponent<StampDrawer>();
		drawerStampLine.SortingLayer = "Stamps";
		drawerFloodfill = GameObject.Find("fillDrawerObject").GetComponent<FillDrawer>();
		drawerFloodfill.SortingLayer = "Background";
        drawerEraserLine = GameObject.Find("eraserDrawerObject").GetComponent<EraserDrawer>();
        drawerEraserLine.SortingLayer = "Background";
    }
	
	private void Start()
	{
		activeDrawer = drawerSolidLine;
		activeDrawingMode = DrawingModes.line;
        drawerFloodfill.AppStart();
        drawerStampLine.AppStart();
        drawerSolidLine.AppStart();
        drawerEraserLine.AppStart();
    }

    // Update is called once per frame
    void Update ()
    {
        // only handle a touch if it ended not on the GUI
		if(Input.mousePosition.y < CanvasBackground.Instance.CanvasMinY && handlingSingleFingerDrag)
		{	
			//end touch when it ends on the canvas
			if(Input.touchCount == 0 && !Input.GetMouseButton(0))
				handleEndTouch();

			return;
		}

        // && binds tighter than ||: input is skipped when drawing is disabled, or when the pointer
        // is below the canvas and no touch is in progress. A stroke begun on the canvas therefore
        // keeps running below CanvasMinY.
        if(!drawingEnabled || Input.mousePosition.y < CanvasBackground.Instance.CanvasMinY && !handlingSingleFingerDrawing && !handlingMultipleFingerInput)
            return;
        
        //zoom container is running
		if(Input.touchCount > 1 && !handlingSingleFingerDrawing && !handlingSingleFingerDrag)
		{
			// The first two-finger frame only records the start positions; later frames zoom
			// relative to them.
			if(!handlingMultipleFingerInput){
				ZoomContainer.Instance.Zooming = true;
				ZoomContainer.Instance.SetStartMultitouchValues(Input.touches[0].position, Input.touches[1].position);
			}else
			{
				ZoomContainer.Instance.Zoom(Input.touches[0].position, Input.touches[1].position);
			}
			handlingMultipleFingerInput = true;
		}else
		{
			//recover from (bad) persisted draw touch if second finger is released too late
			if(Input.touchCount > 1 && (handlingSingleFingerDrawing || handlingSingleFingerDrag) && Time.realtimeSinceStartup - momentFirstTouch < tresholdMultiTouch)
			{
				// A second finger arrived soon enough after the first: the single-finger stroke or
				// stamp drag is undone and the gesture becomes a zoom.
				ZoomContainer.Instance.Zooming = true;
				ZoomContainer.Instance.SetStartMultitouchValues(Input.touches[0].position, Input.touches[1].position);
				ZoomContainer.Instance.Zoom(Input.touches[0].position, Input.touches[1].position);
				if(handlingSingleFingerDrawing)
				{
					if(boolBeginDrawn)
						cancelCurrentDrawingAction();
					else
					if(boolDragging)
						cancelCurrentDraggingAction();
				}
				handlingMultipleFingerInput = true;
				handlingSingleFingerDrawing = false;
				handlingSingleFingerDrag = false;
			}else
			//zoom container not running and the canvas is dragged with one finger
			if((Input.touchCount == 1 || Input.GetMouseButton(0)) && !handlingMultipleFingerInput && activeDrawer == drawerFloodfill && distance > Screen.height/80 ||
				activeDrawer == drawerSolidLine && distance < Screen.height/80 && timeSinceStartTouch > 0.3f ||
				activeDrawer == drawerStampLine && distance > Screen.height/80 && !boolDragging && !stampMotherTouched)
			{
				// One-finger canvas drag. Only the first clause checks touch count and
				// multi-touch. Fill drags after moving more than Screen.height/80 (integer
				// division: 1920/80 = 24 px). Line drags when held over 0.3 s without moving that
				// far. Stamp drags after that distance when neither a stamp nor the stamp mother
				// is touched.
				if(!handlingSingleFingerDrag)
				{
					// A touch position when there are touches, otherwise the mouse (desktop and
					// editor).
					if( Input.touchCount >= 1)
					{
						ZoomContainer.Instance.SetStartDragingPosition(Input.touches[0].position);
					}else
					{
						ZoomContainer.Instance.SetStartDragingPosition(Input.mousePosition);
					}
				}
				//zoom container not running and dragging is possible
				if( Input.touchCount >= 1)
				{
					ZoomContainer.Instance.HandleSingleFingerDraging(Input.touches[0].position);
				}else
				{
					ZoomContainer.Instance.HandleSingleFingerDraging(Input.mousePosition);
				}
				// Switching to a canvas drag must cancel what the finger had started drawing or
				// dragging.
				if(handlingSingleFingerDrawing)
				{
					if(boolBeginDrawn)
						cancelCurrentDrawingAction();
					else
					if(boolDragging)
						cancelCurrentDraggingAction();
					handlingSingleFingerDrawing = false;
				}
				handlingMultipleFingerInput = false;
				handlingSingleFingerDrawing = false;
				handlingSingleFingerDrag = true;
				// Refreshed on every drag frame, so a second finger during a canvas drag normally
				// falls inside tresholdMultiTouch and switches to zooming.
				momentFirstTouch = Time.realtimeSinceStartup;
			}else
			//only draw with one finger when
			//- no second finger in range
			//- not too fast moving drag stamps
			if((Input.touchCount == 1 || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) && !handlingMultipleFingerInput && !handlingSingleFingerDrag)
			{

				// The mouse button flags are passed for touches too; this relies on Unity
				// mirroring the first touch onto mouse button 0. GetMouseButtonUp is included so
				// the release frame still reaches handleDrawingAction.
				if( Input.touchCount >= 1)
				{
					handleDrawingAction(Input.touches[0].position, Input.GetMouseButtonDown(0), Input.GetMouseButton(0), Input.GetMouseButtonUp(0));
				}else
				{
					handleDrawingAction(Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButton(0), Input.GetMouseButtonUp(0));
				}
				// Set only on the first drawing frame, so the multi-touch window counts from touch
				// down.
				if(!handlingSingleFingerDrawing)
					momentFirstTouch = Time.realtimeSinceStartup;
				handlingSingleFingerDrawing = true;
				handlingMultipleFingerInput = false;
			}
		}

        //check if all fingers are up
		if((handlingSingleFingerDrag || handlingSingleFingerDrawing || handlingMultipleFingerInput) && Input.touchCount == 0 && !Input.GetMouseButton(0))
		{
			// Runs after handleDrawingAction in the same frame, so the MouseUp commit has already
			// happened.
			handleEndTouch();
		}
	}

	/// <summary>
	/// Resets gesture state only; the stamp drag state is cleared by the MouseUp branch of
	/// handleDrawingAction or by the cancel methods.
	/// </summary>
	private void handleEndTouch()
	{
		handlingSingleFingerDrawing = false;
		handlingMultipleFingerInput = false;
		handlingSingleFingerDrag = false;
		
		boolDrawing = false;
		boolBeginFired = false;
		
		distance = 0f;
		timeSinceStartTouch = 0f; 
		timeStartTouch = 0f;
		
		ZoomContainer.Instance.Zooming = false;
	}

    /// <summary>
    /// Phases: down records the start, the first move past a threshold decides between stamp drag,
    /// new stamp and drawing, later moves draw or drag, and up commits.
    /// </summary>
    private void handleDrawingAction(Vector3 touchPosition, bool mouseDown, bool mouseMoved, bool MouseUp)
    {
        if (!mouseDown && !mouseMoved && !MouseUp)
            return;
		
        // The decision runs only between touch down and the first decision.
        if (boolBeginFired && !boolDrawing && !boolDragging)
        {
            distance = (touchBeganPosition - touchPosition).magnitude;
            timeSinceStartTouch = Time.realtimeSinceStartup - timeStartTouch;
			//start drag and drop when stamps are activated
			//set drag target sorting order
			if(dragTarget != null && !boolBeginOverGui && activeDrawer == drawerStampLine && distance > Screen.height/80)
			{
				boolDragging = true;
                stampWasteBasket.ShowWasteBasket(true);
                
                // 1002 keeps the dragged stamp above the others while it moves.
                dragTarget.GetComponent<SpriteRenderer>().sortingOrder = 1002;
				// Saved before z changes, so an undo restores the old z and, from it, the old
				// sorting order.
				dragBeginPosition = dragTarget.GetComponent<Transform>().localPosition;
				// z encodes the sorting order as -order/100, e.g. order 37 gives z -0.37.
				// UndoLastDraw reverses this.
				dragTarget.GetComponent<Transform>().localPosition = new Vector3(dragTarget.GetComponent<Transform>().localPosition.x, dragTarget.GetComponent<Transform>().localPosition.y, sortingOrder[drawerStampLine.SortingLayer]/-100f);
			}else
			if(stampMotherTouched && activeDrawer == drawerStampLine && distance > Screen.height/30)
			{
				// A new stamp from the stamp mother needs a longer move, Screen.height/30 (1920/30
				// = 64 px). It is placed at the current position, not at touch down.
				activeDrawer.DrawBegin(touchPosition, sortingOrder[activeDrawer.SortingLayer]);
				sortingOrder[activeDrawer.SortingLayer]++;
				boolBeginDrawn = true;
				boolDrawing = true;
				boolBeginOverGui = false;
			}else
			if(distance > Screen.height / 80 && !boolBeginOverGui)
			{
				//all other tools draw
				boolDrawing = true;
				boolBeginOverGui = false;
			}
        }

		
		//save that a touch began but wait to listen until first move -- must be same element as touch begin
        if (mouseDown && touchPosition.y > CanvasBackground.Instance.CanvasMinY)
        {
            // Touches below the canvas never set boolBeginFired, so nothing is drawn for them.
            timeStartTouch = Time.realtimeSinceStartup;
			boolBeginFired = true;

			touchBeganPosition = touchPosition;
            // Tests Input.mousePosition, not touchPosition.
            boolBeginOverGui = RaycastGameUI();

            if (!boolBeginOverGui || stampMotherTouched)
                ShowExtendBar.Instance.SetShown(false);
        }
		
		//listen to moves
        if (mouseMoved)
        {
			//if stamp is touched dont draw in first moment
			if(activeDrawer == drawerStampLine && Time.realtimeSinceStartup - timeStartTouch < tresholdMultiTouch)
				return;
			
			if (boolDragging)
			{
				//add animtion if not already done
				if (!boolWiggleShown)
				{
					dragTarget.GetComponent<Animator>().SetBool("wiggle", true);
					boolWiggleShown = true;
				}
                //move stamps
                dragTarget.GetComponent<Transform>().position = new Vector3(touchPosition.x, touchPosition.y, dragTarget.transform.localPosition.z );
                // A stamp over the area below the canvas highlights the waste basket; dropping it
                // there removes the stamp.
                if (touchPosition.y < CanvasBackground.Instance.CanvasMinY)
                {
                    stampWasteBasket.SetActive(true);
                }
                else
                {
                    stampWasteBasket.SetActive(false);
                }
			}
			
			if (boolDrawing)
			{
				if(!boolBeginDrawn)
				{
					// The stroke starts where the finger went down, not where the threshold was
					// crossed.
					activeDrawer.DrawBegin(touchBeganPosition, sortingOrder[activeDrawer.SortingLayer]);
					sortingOrder[activeDrawer.SortingLayer]++;
					boolBeginDrawn = true;
				}
				activeDrawer.DrawMove(touchPosition);
			}
        }
		
		//handle touch up
        if (MouseUp)
        {
			/* EVALUATE dragging ACTION */
            if (boolDragging)
            {
                // delete target on bottom
                if (boolDragging && dragTarget.GetComponent<Transform>().position.y < CanvasBackground.Instance.CanvasMinY)
                {       
                    // Only deactivated, so the removestamp undo can bring it back.
                    dragTarget.SetActive(false);
                    addToUndoStack(new UndoStackObject(dragTarget, UndoAction.removestamp, dragBeginPosition));
                } else
                {
                    addToUndoStack(new UndoStackObject(dragTarget, UndoAction.move, dragBeginPosition));
                    //get new sorting order for dragged objects
					dragTarget.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder[drawerStampLine.SortingLayer];
					sortingOrder[drawerStampLine.SortingLayer]++;
                }

                stampWasteBasket.ShowWasteBasket(false);
            }else
			/* EVALUATE draw ACTION */
            if (boolBeginFired && !boolBeginOverGui)
            {
				// A tap without movement still gets DrawBegin and DrawEnd at the touch-down point;
				// the fill tool works only this way.
				if(!boolBeginDrawn)
				{
					activeDrawer.DrawBegin(touchBeganPosition, sortingOrder[activeDrawer.SortingLayer]);
					sortingOrder[activeDrawer.SortingLayer]++;
				}
				activeDrawer.DrawEnd();
				// Marks the canvas as not empty, so askClear asks before clearing and a save is
				// needed.
				boolCanvasClear = false;
				boolSaveNecessary = true;
            }
			/* clean up variables */
			boolDrawing = false;
			boolBeginFired = false;
			boolDragging = false;
			boolBeginDrawn = false;
			stampMotherTouched = false;
			boolWiggleShown = false;
			dragTarget = null;
            stampWasteBasket.SetActive(false);
            stampWasteBasket.ShowWasteBasket(false);

			if(!boolBeginOverGui)
                MainColorBarController.Instance.RebuildColorBar();

            // Only canvas touches with a colour tool add the colour to the history, and only once
            // per colour.
            if (SettingsTheme.IsSimpleTheme && !ComplexColorbar.Instance.ColorAlreadyAddedToHistory && !boolBeginOverGui && activeDrawer != drawerStampLine)
            {
                ComplexColorbar.Instance.AddColorToHystory(curColor);
			}
        }
    }
	
	//check if touch is held over ui and so doesnt belong to canvas
	private bool RaycastGameUI()
	{
		// Set up the new Pointer Event
		PointerEventData pointerData = new PointerEventData(EventSystem.current);
		// Uses the mouse position, which Unity mirrors from the first touch.
		pointerData.position = Input.mousePosition;

		// Create a list of Raycast Results
		List<RaycastResult> results = new List<RaycastResult>();
	 
		// Raycast using the Graphics Raycaster and mouse click position
		EventSystem.current.RaycastAll(pointerData, results);
		
		if(results.Count > 0)
		{
			// Only the top-most hit counts, and only if it is on the "UI" layer.
			if(results[0].gameObject.layer == LayerMask.NameToLayer("UI"))
			{
				results.Clear();
				return true;
			}
		}
		return false;
	}
	
	private void cancelCurrentDrawingAction()
	{
		activeDrawer.CancelCurrentDrawingAction();
		
		boolDrawing = false;
		boolBeginFired = false;
		boolDragging = false;
		boolBeginDrawn = false;
		stampMotherTouched = false;
		dragTarget = null;
        stampWasteBasket.SetActive(false);
        stampWasteBasket.ShowWasteBasket(false);
	}
	
	private void cancelCurrentDraggingAction()
	{
		// The stamp returns to its start but still takes the next sorting order; no undo entry is
		// made.
		dragTarget.GetComponent<Transform>().localPosition = dragBeginPosition;
		dragTarget.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder[drawerStampLine.SortingLayer];
		sortingOrder[drawerStampLine.SortingLayer]++;
		boolWiggleShown = false;
		boolBeginFired = false;
		boolDragging = false;
		stampMotherTouched = false;
		dragTarget = null;
        stampWasteBasket.SetActive(false);
        stampWasteBasket.ShowWasteBasket(false);
	}
	
	/// <summary>
	/// Sets the target for the stamp drag and drop
	/// </summary>
	public void SetDragTarget(GameObject target)
	{
        dragTarget = target;
    }
	

	/* ========================================================
	Called from windowManager's clear Button
	=======================================================*/	
	public void askClear() {
		// An empty canvas is not cleared and shows no popup.
		if (!boolCanvasClear)
            PopupManager.instance.ShowClearPopup(true);
    }
	
	public void ClearCanvas()
	{
		ClearObjects();
		loadedDrawingGameObject.SetActive(false);
		
		/* Reset Zoom to default */
		ZoomContainer.Instance.ResetZoom();
		
		/* Reset colorbar to default*/
		if(SettingsTheme.IsSimpleTheme)
		{
			MainColorBarController.Instance.ResetColorBar();
		}
	}

    /* ========================================================
    Clears every filling from every drawer
    =======================================================*/
    private void ClearObjects()
    {               
        drawerFloodfill.ClearObjects();
        drawerSolidLine.ClearObjects();
        drawerStampLine.ClearObjects();
        drawerEraserLine.ClearObjects();
		MandalaCreator.Instance.ClearObjects();
		
		// Undo entries refer to objects the drawers just cleared.
		clearUndoStack();
		sortingOrder["Background"] = 0;
		sortingOrder["Stamps"] = 0;
				
        // reset bools
        boolCanvasClear = true;
        boolSaveNecessary = false;
        // Deferred one frame because Unity's Destroy takes effect only at the end of the current
        // frame; unloading earlier would keep those assets alive.
        StartCoroutine(GarbageCollectOnNextFrame());
    }
	
	IEnumerator GarbageCollectOnNextFrame()
	{
		yield return 1;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	public void SetFloodfillEnabled(bool status) 
	{
		if(status) {
			floodfillButton.SetActive(true);
		} else
		{
			floodfillButton.SetActive(false);
			// The fill tool cannot stay active once its button is hidden.
			if(activeDrawer == drawerFloodfill)
				WindowManager.instance.ActivateDrawingToolButton("Line", false);
			ShowExtendBar.Instance.SetShown(false);
		}
	}

    /* ========================================================
    Called from WindowManagers "fill" button
    =======================================================*/
    public void ChangeDrawingModeToFill(bool on)
    {
		// Only the "on" call of the toggle acts; "off" is ignored. prevDrawer is what a colour
		// change returns to from the eraser.
		if(on)
		{
	        activeDrawingMode = DrawingModes.fill;
	        activeDrawer = drawerFloodfill;
            activeDrawer.ActivateDrawer();
            prevDrawer = drawerFloodfill;
			MainColorBarController.Instance.ActivateRainbowTool(false);
            ShowExtendBar.Instance.SetShown(false);
            System.GC.Collect();
			MainColorBarController.Instance.RebuildColorBar();
		}
    }

    /* ========================================================
    Called from WindowManagers "stamp" button
    =======================================================*/
    public void ChangeDrawingModeToStamp(bool on)
    {
		if(on)
		{
	        activeDrawingMode = DrawingModes.stamp;
	        activeDrawer = drawerStampLine;
            activeDrawer.ActivateDrawer();
			
			//Showing StampAnimation
            StartCoroutine(WindowManager.instance.ShowStampScrollExample());
            System.GC.Collect();
		}
    }

    /* ========================================================
    Called from WindowManagers "line" button
    =======================================================*/
    public void ChangeDrawingModeToLine(bool on)
    {
		if(on)
		{
			activeDrawingMode = DrawingModes.line;
	        activeDrawer = drawerSolidLine;
            activeDrawer.ActivateDrawer();
            prevDrawer = drawerSolidLine;
            MainColorBarController.Instance.RebuildColorBar();
			MainColorBarController.Instance.ActivateRainbowTool(true);
            System.GC.Collect();
		}
    }
	
	/* ========================================================
   Called from WindowManagers "rubber" button
   =======================================================*/
    public void ChangeDrawingModeToEraser(bool on)
    {
        if(on)
		{
			activeDrawingMode = DrawingModes.erase;
	        activeDrawer = drawerEraserLine;
	        activeDrawer.ActivateDrawer();
            ShowExtendBar.Instance.SetShown(false);
            System.GC.Collect();
		}
    }
	
	/* ========================================================
    Called from WindowManagers "mandala creator"-button
    =======================================================*/
    public void ChangeDrawingModeToMandalaCreator(bool on)
    {
		if(on)
		{
            activeDrawingMode = DrawingModes.erase;
			activeDrawer = MandalaCreator.Instance.ActiveCreatorDrawingTool;
			activeDrawer.ActivateDrawer();
            ShowExtendBar.Instance.SetShown(false);
            System.GC.Collect();
		}
    }

    /* ========================================================
    Called from colorchange-gameobject by using the 
    color object
    =======================================================*/
    public void ChangeCurColor(Color newColor)
    {
		curColor = newColor;
		changeColorFollowUp();
    }
	
	/* ========================================================
    Called from the shorttouch extendbar
    =======================================================*/
    public void ChangeCurColor(GameObject newColorObject)
    {
        curColor = newColorObject.GetComponent<Image>().color;
        changeColorFollowUp();
    }
	
	/* ========================================================
    Called from every color change method
    =======================================================*/
	private void changeColorFollowUp()
	{
		MainColorBarController.Instance.RegisterColorScrollPosition();
		activeDrawer.ChangeColor();
        // change some colored images that are not under control of a colorbar
        foreach (Image tmpImageColored in coloredImages)
        {
            if (tmpImageColored == null)
                continue;
            tmpImageColored.color = curColor;
        }
        // Near-white colours (grayscale above 0.9) switch the button backgrounds.
        WindowManager.instance.SetButtonbackgroundsOnWhiteColor(curColor.grayscale > 0.9f);
		
		//deactivate rubber when color change
		if(activeDrawer == drawerEraserLine)
		{
			// Picking a colour while erasing returns to the line or fill tool used last; if
			// neither was used, the eraser stays.
			if(prevDrawer == drawerSolidLine)
			{
				WindowManager.instance.ActivateDrawingToolButton("Line", false);
			}else
			if(prevDrawer == drawerFloodfill)
			{
				WindowManager.instance.ActivateDrawingToolButton("Fill", false);
			}
		}

		MainColorBarController.Instance.RebuildColorBar();
	}
	
	public void ActivateRainbow()
	{
		if(activeDrawer == drawerEraserLine)
		{
			WindowManager.instance.ActivateDrawingToolButton("Line", false);
		}
	}

    /* =====================================================
    Called from Rubberbuttons to be able to undo the last 
    undo-able command. The method checks if the stack is
    empty and if not tries to find out what command has to
    be reseted manually and then removes it from the stack.
    ====================================================== */
    public void UndoLastDraw()
    {
  		// An empty stack means nothing is left to save.
  		if (undoStack.Count == 0)
        {
            boolCanvasClear = true;
            boolSaveNecessary = false;
            return;
        }
		
        UndoStackObject l_tmpUndoStackObject = undoStack.Pop();

        // if the stack is empty now, we known that the we don't need to save the canvas
        if (undoStack.Count == 0)
        {
            boolCanvasClear = true;
        }

        // in case the object has just been created we remove it
        if (l_tmpUndoStackObject.action == UndoAction.createobject)
            Destroy(l_tmpUndoStackObject.undoObject);

        // remove the fill object
        if (l_tmpUndoStackObject.action == UndoAction.createfillobject)
            l_tmpUndoStackObject.undoObject.SetActive(false);

        // changes color
        if (l_tmpUndoStackObject.action == UndoAction.changecolor)
            l_tmpUndoStackObject.undoObject.GetComponent<SpriteRenderer>().color = l_tmpUndoStackObject.prevColor;

        // change position and sorting layer back to before
        if (l_tmpUndoStackObject.action == UndoAction.move)
        {
            l_tmpUndoStackObject.undoObject.transform.localPosition = l_tmpUndoStackObject.prevPosition;
            // Sorting order recovered from z, e.g. z -0.37 gives 37.
            l_tmpUndoStackObject.undoObject.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(l_tmpUndoStackObject.prevPosition.z * -100);
        }

        // reset the thrown away position
        if (l_tmpUndoStackObject.action == UndoAction.removestamp)
        {
            l_tmpUndoStackObject.undoObject.SetActive(true);
            l_tmpUndoStackObject.undoObject.transform.localPosition = l_tmpUndoStackObject.prevPosition;
        }
		
		if(l_tmpUndoStackObject.action == UndoAction.removesymmetrylines)
		{
			// Symmetry lines are named firstPartOfLineName plus 0 to numberOffLines-1.
			for(int i = 0; i < l_tmpUndoStackObject.numberOffLines; i++)
			{
				GameObject.Find(l_tmpUndoStackObject.firstPartOfLineName + i).SetActive(false);
			}
			
			// A mirror pencil pops the next entry too, because its line points were pushed with
			// the draw action.
			if(l_tmpUndoStackObject.isMirrorPencil)
			{
				/* undo last line point too because they are algorithmically created when drawline action is done*/
				UndoLastDraw();
			}else
			{
				/* undo lastpoints that were counted in counter (because it can differ)*/
				MandalaCreator.Instance.undoLastLinePoints(l_tmpUndoStackObject.mandalaPointsUndoCounter);
			}
		}

        // Checked again because a recursive undo may have emptied the stack.
        if (undoStack.Count == 0)
        {
            boolCanvasClear = true;
            boolSaveNecessary = false;
			MandalaCreator.Instance.SetOkButtonStatus(false);
            return;
        }
    }

    /* =====================================================
    Called every time someting on screen changes. It saves 
    a reference to the changed object in case the user 
    wants to undo it. The undo action serves as parameter 
    for the object + original values like color or position 
    that need to be loaded to undo the action.
    ====================================================== */
    public void addToUndoStack(UndoStackObject action)
    {
       // No size limit; entries hold their objects until clearUndoStack.
       undoStack.Push(action);
    }
	
	public void clearUndoStack(){
		undoStack.Clear();
	}
}
