/*
 * Manages the symmetric mandala editor. It owns the segment count, the rotated helper lines, the
 * drawing tools and which one is active, and a pixel mask of every point that drawn strokes cover.
 * Drawers report stroke points through adLinePoints, which rasterizes each segment's rotated copy
 * into the mask and records the newly set pixels under the current undo slot, so
 * undoLastLinePoints can clear exactly those pixels. The snapping queries read the same mask to
 * pull a touch onto an existing line. Segment changes reach drawers through
 * OnChangeNumberOfSegements. The mask is only allocated by ClearObjects or changeCanvasSize, so
 * one of them must run before points are added or queried.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Vectrosity;

public class MandalaCreator : Singleton<MandalaCreator> 
{
	[SerializeField]GameObject helperLineMaster;
	[SerializeField]GameObject helperLinesParent;
	[SerializeField]GameObject activeOkButton;
	[SerializeField]GameObject inactiveOkButton;

	/// <summary>
	/// Mirrors the OK button state and is changed only through SetOkButtonStatus.
	/// </summary>
	bool isMandalaAvailableForColoring=false;
	
	public float UnzoomedLineThickness {
		get {
			return unzoomedLineThickness;
		}
	}
	
	/// <summary>
	/// Line width as a fraction of screen height; Start raises the result to at least 3 pixels.
	/// </summary>
	private float lineThicknessFactorOfScreenHieght=0.0035f;
	
	public bool IsMandalaAvailableForColoring {
		get{ return isMandalaAvailableForColoring;}
	}
	/// <summary>
	/// Base stroke width at zoom 1; drawers multiply it by the current zoom scale.
	/// </summary>
	float unzoomedLineThickness;
	
	Texture2D lineCap;
	Texture2D lineTexture;
	
	/// <summary>
	/// Holds one rotated helper line per segment and is rebuilt whenever NumberOfSegments is
	/// assigned.
	/// </summary>
	List<GameObject> helperLines=new List<GameObject>();
	[SerializeField] UnityEngine.UI.Slider segmentSlider;
	
	[SerializeField] IDrawer freehandMandalaDrawer;
	[SerializeField] IDrawer straightLineMandalaDrawer;
	[SerializeField] IDrawer ellipseMandalaDrawer;
	[SerializeField] IDrawer squareMandalaDrawer;
	[SerializeField] IDrawer triangleMandalaDrawer;
	[SerializeField] IDrawer diamondMandalaDrawer;
	[SerializeField] IDrawer mirroredMandalaDrawer;
	
	[SerializeField] Color higlightedHelperlineColor;
	[SerializeField] Color passiveHelperLineColor;
	
	/// <summary>
	/// Pixel mask in canvas space, indexed [x, y] and sized screen width by canvas height; true
	/// marks a pixel crossed by a stroke.
	/// </summary>
	bool[,] allPointsInLines;
	/// <summary>
	/// Maps an undo slot number to the pixels that slot newly set in allPointsInLines, so undo
	/// clears only what that stroke added.
	/// </summary>
	Dictionary<int,List<Vector2>> undoLinepointerPoints= new Dictionary<int, List<Vector2>>();
	/// <summary>
	/// Current undo slot; adLinePoints writes into the list under this key, so a slot must be
	/// opened before points are added.
	/// </summary>
	int undoCounterForPointsInLines=0;

	
	public IDrawer ActiveCreatorDrawingTool {
		get {
			return activeCreatorDrawingTool;
		}
	}
	
	private IDrawer activeCreatorDrawingTool;
	
	/// <summary>
	/// Pencil of the mirrored drawer; its strokes share the undo slot of the stroke they mirror.
	/// </summary>
	FreehandMandalaDrawer mirrorPencil;
	public FreehandMandalaDrawer MirrorPencil {
		set {
			mirrorPencil=value;
		}
	}
	
	int numberOfSegments;
	public int NumberOfSegments {
		get {
			return numberOfSegments;
		}
		// Syncs the slider only when its rounded value differs, so the slider is not reassigned
		// the value it already shows, then rebuilds the helper lines for the new count.
		set {
			numberOfSegments=value;
			if (Mathf.RoundToInt(segmentSlider.value)!=value) {
				segmentSlider.value=value;
			}
			
			setHelperLines();
		}
	}
	/// <summary>
	/// Snap search radius in pixels, set in Start to 0.8% of screen height; a 1000-pixel screen
	/// gives 8, so searches test offsets 1 through 7.
	/// </summary>
	int distanceForLineSnap;
	
	public int DistanceForLineSnap {
		get {
			return distanceForLineSnap;
		}
	}
	/// <summary>
	/// Every registered mandala line with the width it had when registered, used to shrink widths
	/// and later restore them.
	/// </summary>
	Dictionary<VectorLine, float> allMandalaLines=new Dictionary<VectorLine,float>();
	// Use this for initialization
	void Start () 
	{
		// Set before any drawer's AppStart because the base drawer reads NumberOfSegments there;
		// assigning through the property also builds the 16 helper lines and syncs the slider.
		NumberOfSegments=16;
		highlightHelperlines(false);
		// On a 1080-pixel screen this gives 0.0035 × 1080 = 3.78; a 600-pixel screen gives 2.1,
		// which is raised to 3.
		unzoomedLineThickness=Mathf.Max(lineThicknessFactorOfScreenHieght*Screen.height,3);
		
		lineTexture=Resources.Load("LineTextures/Thickline") as Texture2D;
		lineCap=Resources.Load("LinecapTextures/Thickline")as Texture2D;
		
		
		// Registers the end cap under the name that drawers assign to their lines, so this must
		// run before any line is styled.
		VectorLine.SetEndCap("RoundedEnd_Creator",EndCap.Mirror,lineTexture,lineCap)	;
		freehandMandalaDrawer=GameObject.Find("FreehandMandalaDrawer").GetComponent<FreehandMandalaDrawer>();
		straightLineMandalaDrawer=GameObject.Find("StraightLineMandalaDrawer").GetComponent<StraightLineMandalaDrawer>();
		ellipseMandalaDrawer=GameObject.Find("EllipseMandalaDrawer").GetComponent<EllipseMandalaDrawer>();
		triangleMandalaDrawer=GameObject.Find("TriangleMandalaDrawer").GetComponent<TriangleMandalaDrawer>();
		diamondMandalaDrawer=GameObject.Find("DiamondMandalaDrawer").GetComponent<DiamondMandalaDrawer>();
		mirroredMandalaDrawer=GameObject.Find("MirroredDrawer").GetComponent<MirroredMandalaDrawer>();
		
		activeCreatorDrawingTool=mirroredMandalaDrawer;
		
		
		// Each AppStart subscribes the drawer to zoom and segment-count events, and the Background
		// sorting layer applies to all creator lines.
		freehandMandalaDrawer.AppStart();
		freehandMandalaDrawer.SortingLayer="Background";
		
		straightLineMandalaDrawer.AppStart();
		straightLineMandalaDrawer.SortingLayer="Background";
		
		ellipseMandalaDrawer.AppStart();
		ellipseMandalaDrawer.SortingLayer="Background";
		
		triangleMandalaDrawer.AppStart();
		triangleMandalaDrawer.SortingLayer="Background";
		
		
		diamondMandalaDrawer.AppStart();
		diamondMandalaDrawer.SortingLayer="Background";
		
		mirroredMandalaDrawer.AppStart();
		mirroredMandalaDrawer.SortingLayer="Background";

		distanceForLineSnap=Mathf.RoundToInt(Screen.height*0.008f);
		
	}
	/// <summary>
	/// Destroys the previous helper lines and builds NumberOfSegments new ones under the parent,
	/// centered, unscaled and rotated by i × 360/N degrees. With 16 segments they sit 22.5° apart;
	/// a count of 0 or 1 builds none.
	/// </summary>
	private void setHelperLines()
	{
		foreach(GameObject go in helperLines)
		{
			Destroy(go);
		}
		helperLines.Clear();
		if (NumberOfSegments>1) {
			for (int i=0;i<NumberOfSegments;i++) {
				helperLines.Add(Instantiate(helperLineMaster));
				helperLines[i].transform.parent=helperLinesParent.transform;
				helperLines[i].GetComponent<RectTransform>().anchoredPosition=new Vector3(0,0,0);
				helperLines[i].GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
				helperLines[i].GetComponent<RectTransform>().Rotate(new Vector3(0,0,i*360f/NumberOfSegments));
				helperLines[i].SetActive(true);
			}
		}
	}
	
	public void ShowHelperLines(bool doshow){
		helperLinesParent.SetActive(doshow);
	}
	/// <summary>
	/// Returns early below two segments because setHelperLines then builds no lines to recolor.
	/// </summary>
	private void highlightHelperlines(bool highlighted)
	{
		if (numberOfSegments<2) {
			return;
		}
		for (int i=0;i<NumberOfSegments;i++) {
			if (highlighted) {
				helperLines[i].GetComponent<UnityEngine.UI.Image>().color=higlightedHelperlineColor;
			} else {
				helperLines[i].GetComponent<UnityEngine.UI.Image>().color=passiveHelperLineColor;
			}
		}
	}
	/// <summary>
	/// Called while the slider moves: it updates the count and helper lines live and highlights
	/// them, but does not notify drawers.
	/// </summary>
	public void SetNumberOfSegmentsFromSlider(float number)
	{
		NumberOfSegments=Mathf.RoundToInt(number);
		highlightHelperlines(true);
	}
	/// <summary>
	/// Called when the drag ends: drawers are notified only now, so the active drawer rebuilds its
	/// lines once per drag rather than once per slider step.
	/// </summary>
	public void SetNumberOfSegmentsFromSliderEndDrag()
	{
		if (OnChangeNumberOfSegements!=null) {
			OnChangeNumberOfSegements(NumberOfSegments);
		}
		highlightHelperlines(false);
		Tracking.instance.logMandalaCreator("Change number of segments to: "+NumberOfSegments);
		
	}
	public delegate void onChangeNumberOfSegments(int numberOfSegments);
	public onChangeNumberOfSegments OnChangeNumberOfSegements;

	/// <summary>
	/// Overload with no caller; once MirrorPencil is set, a null caller opens a new undo slot.
	/// </summary>
	public void addLineToUndoStackBeforeAddingPoints(string baseLineName,int numberOffSymSegments)
	{
		addLineToUndoStackBeforeAddingPoints(baseLineName,numberOffSymSegments,null);
	}
	/// <summary>
	/// Opens a new undo slot unless the caller is the mirror pencil, whose pixels then land in the
	/// slot opened for the normal stroke just before. The pushed undo entry carries the slot number
	/// and whether it came from the mirror pencil.
	/// </summary>
	public void addLineToUndoStackBeforeAddingPoints(string baseLineName,int numberOffSymSegments,object caller)
	{
		if (caller!=mirrorPencil) {
			undoCounterForPointsInLines++;
			undoLinepointerPoints[undoCounterForPointsInLines]=new List<Vector2>();
		}
		
		DrawerMain.instance.addToUndoStack(new UndoStackObject(UndoAction.removesymmetrylines,baseLineName, numberOffSymSegments,undoCounterForPointsInLines,caller==mirrorPencil));
	}
	

	
	
	/// <summary>
	/// Keeps the flag and the two OK button variants in step, so exactly one button is shown.
	/// </summary>
	public void SetOkButtonStatus(bool active)
	{
		isMandalaAvailableForColoring=active;
		activeOkButton.SetActive(active);
		inactiveOkButton.SetActive(!active);
	}
	
	/// <summary>
	/// Does nothing while the canvas page is active. Otherwise it resets every drawer, allocates an
	/// empty mask for the current screen width and canvas height, drops registered lines and all
	/// undo slots, and disables OK.
	/// </summary>
	public void ClearObjects()
	{
		if (WindowManager.instance.ActivePage=="canvas"){
			return;
		}
		freehandMandalaDrawer.ClearObjects();
		straightLineMandalaDrawer.ClearObjects();
		ellipseMandalaDrawer.ClearObjects();
		diamondMandalaDrawer.ClearObjects();
		triangleMandalaDrawer.ClearObjects();
		mirroredMandalaDrawer.ClearObjects();
		allPointsInLines=new bool[Screen.width,CanvasBackground.Instance.CanvasHeight];
		allMandalaLines.Clear();
		undoLinepointerPoints.Clear();
		undoCounterForPointsInLines=0;
		SetOkButtonStatus(false);
		


	}

	/// <summary>
	/// Stores each line's current width as its default; registering the same line again overwrites
	/// its stored width.
	/// </summary>
	public void registerNewMandalaLines(List<VectorLine> inputList)
	{
		foreach(VectorLine vl in inputList)
		{
			allMandalaLines[vl]=vl.lineWidth;
		}
	}
	
	/// <summary>
	/// Reallocates the mask for the new size, which discards every marked pixel but leaves the undo
	/// slots as they are.
	/// </summary>
	public void changeCanvasSize()
	{

	
		allPointsInLines=new bool[Screen.width,CanvasBackground.Instance.CanvasHeight];

	}
	

	
	public void adLinePoints(List<Vector3> linePoints)
	{
		adLinePoints(linePoints,0,linePoints.Count);
	}
	
	
	/// <summary>
	/// Walks consecutive point pairs from startIndex up to endIndex - 1. Each pair is rotated into
	/// every symmetry segment, divided by the zoom scale to get unzoomed coordinates, shifted into
	/// canvas space and stepped pixel by pixel. Each newly set pixel is appended to the current
	/// undo slot.
	/// </summary>
	public void adLinePoints(List<Vector3> linePoints,int startIndex,int endIndex)
	{

		int x;
		int y;
		int xOld=0;
		int yOld=0;
		
		for(int p=startIndex;p<endIndex-1;p++)
		{
			// A next point of exactly (0,0) ends the walk.
			if (linePoints[p+1].x==0) {
				if (linePoints[p+1].y==0) {
					break;
				}
			}
			for (int s=0; s<NumberOfSegments; s++) {
				
				// Rotating about the origin copies the pair into segment s; with 4 segments, s = 1
				// turns (10,0) into (0,10).
				Vector3 dirPoint=Quaternion.Euler(0,0,(float)s/NumberOfSegments*360)* linePoints[p];
				
				Vector3 maxPoint=Quaternion.Euler(0,0,(float)s/NumberOfSegments*360)* linePoints[p+1];				
				
				// At zoom scale 2 that (0,10) becomes (0,5), so the mask stays in unzoomed pixels.
				dirPoint/=Singleton<ZoomContainer>.Instance.transform.localScale.x;
				maxPoint/=Singleton<ZoomContainer>.Instance.transform.localScale.x;
				
				float dx=maxPoint.x-dirPoint.x;
				float dy=maxPoint.y- dirPoint.y;
				
				// The step count is the larger axis distance, which gives about one sample per
				// pixel along the longer axis.
				int steps=Mathf.RoundToInt(Mathf.Max(Mathf.Abs(dx),Mathf.Abs(dy)));
				
				// Shifts the center to (width/2, canvas height/2): with width 800 and canvas
				// height 600, (0,5) maps to (400,305).
				Vector3 start=RotationToCanvasSpace(dirPoint);
				for (int i=0;i<=steps;i++) {
					
					x=Mathf.RoundToInt(start.x+(float)i/steps*dx);
					y=Mathf.RoundToInt(start.y+(float)i/steps*dy);
					
					// Column 0, row 0 and everything past the far edges are skipped. Pixels that
					// are already set are not recorded again, so undo clears only this stroke's
					// own pixels.
					if (x>0 && x<Screen.width && y>0 && y < CanvasBackground.Instance.CanvasHeight) {
						if (!allPointsInLines[x,y]) {
							allPointsInLines[x,y]=true;
							undoLinepointerPoints[undoCounterForPointsInLines].Add(new Vector2(x,y));
						}
					}
					if (x!=xOld && y!=yOld&&xOld!=0 &&yOld !=0) {
						if (!allPointsInLines[x,yOld]) {
							allPointsInLines[x,yOld]=true;
							undoLinepointerPoints[undoCounterForPointsInLines].Add(new Vector2(x,yOld));
						}
						if (!allPointsInLines[xOld,y]) {
							allPointsInLines[xOld,y]=true;
							undoLinepointerPoints[undoCounterForPointsInLines].Add(new Vector2(xOld,y));
						}
						
					}
					
					
					
					
				}
			}
			
		}
	}

/// <summary>
/// Snaps a point to the mask. It returns the point unchanged if its own pixel is set. Otherwise it
/// tests rings j = 1 to distanceForLineSnap - 1 in the order up, down, right, left, then the four
/// diagonals, and returns the first hit as an offset in the input space. The search stops at the
/// first ring that would leave the mask; with no hit the input comes back unchanged. The starting
/// pixel must lie inside the mask.
/// </summary>
public Vector3 NearestLinePoint(Vector3 pointInRotationSpace)
{

	
		Vector3 mouseOnCanvas=RotationToCanvasSpace(pointInRotationSpace);


		int xpos=Mathf.RoundToInt(mouseOnCanvas.x);
		int ypos=Mathf.RoundToInt(mouseOnCanvas.y);
		if (allPointsInLines[xpos,ypos]==true) {
			return pointInRotationSpace;
		}
		for (int j=1; j<distanceForLineSnap; j+=1) {
			
			if (xpos+j>=Screen.width) {
				break;
			}
			if(ypos+j>=CanvasBackground.Instance.CanvasHeight)
			{
				break;
			}
			if (xpos-j<=0) {
				break;
			}
			
			if (ypos-j<=0) {
				break;
			}
			
			if (allPointsInLines[xpos+0,ypos+j]==true) {
				return pointInRotationSpace+new Vector3(0,j,0);
			}
			if (allPointsInLines[xpos+0,ypos-j]==true) {
				return pointInRotationSpace+new Vector3(0,-j,0);
			}
			if (allPointsInLines[xpos+j,ypos+0]==true) {
				return pointInRotationSpace+new Vector3(j,0,0);
			}
			if (allPointsInLines[xpos-j,ypos+0]==true) {
				return pointInRotationSpace+new Vector3(-j,0,0);
			}
			if (allPointsInLines[xpos+j,ypos+j]==true) {
				return pointInRotationSpace+new Vector3(j,j,0);
			}
			if (allPointsInLines[xpos+j,ypos-j]==true) {
				return pointInRotationSpace+new Vector3(j,-j,0);
			}
			if (allPointsInLines[xpos-j,ypos+j]==true) {
				return pointInRotationSpace+new Vector3(-j,j,0);
			}
			if (allPointsInLines[xpos-j,ypos-j]==true) {
				return pointInRotationSpace+new Vector3(-j,-j,0);
			}
		
		}

		return pointInRotationSpace;
	}

/// <summary>
/// Searches along a direction instead of in rings. The source is unzoomed and moved to canvas
/// space. For s = 1 to distanceForLineSnap - 1 it tests the point s pixels ahead and the point s
/// pixels behind, each together with its right and upper neighbors. A hit is mapped back to
/// rotation space and rezoomed; with no hit the source is returned unchanged.
/// </summary>
public Vector3 NearestLinePointInDirection(Vector3 sourcePointinRotationSpace, Vector3 direction)
{
	Vector3 canvasSourcePoint=sourcePointinRotationSpace/Singleton<ZoomContainer>.Instance.transform.localScale.x;
	
	Vector3 sourceOnCanvas=RotationToCanvasSpace(canvasSourcePoint);
	
	// Normalizing makes each step of s move one pixel along the direction.
	Vector3 directionNormed=direction/direction.magnitude;
	
	Vector3 checkpoint;
	
	
	
	for (int s=1;s<distanceForLineSnap;s++)
	{
		
		checkpoint=new Vector3(sourceOnCanvas.x+s*directionNormed.x,sourceOnCanvas.y+s*directionNormed.y,0) ;
		
		// Staying 1.5 pixels away from the far edges lets the +1 neighbors still round to valid
		// indices.
		if (checkpoint.x<Screen.width-1.5f && checkpoint.y<CanvasBackground.Instance.CanvasHeight-1.5f && checkpoint.x>1 && checkpoint.y>1) {
			
			if (allPointsInLines[Mathf.RoundToInt(checkpoint.x),Mathf.RoundToInt(checkpoint.y)]==true) {
				return CanvasToRotationSpace(checkpoint)*Singleton<ZoomContainer>.Instance.transform.localScale.x;
			}
			if (allPointsInLines[Mathf.RoundToInt(checkpoint.x+1),Mathf.RoundToInt(checkpoint.y)]==true) {
				return CanvasToRotationSpace(checkpoint+ new Vector3(1,0,0))*Singleton<ZoomContainer>.Instance.transform.localScale.x;
			}
			if (allPointsInLines[Mathf.RoundToInt(checkpoint.x),Mathf.RoundToInt(checkpoint.y+1)]==true) {
				return CanvasToRotationSpace(checkpoint+ new Vector3(0,1,0))*Singleton<ZoomContainer>.Instance.transform.localScale.x;
			}
			
			
		}	
		// The backward probe rounds each offset before subtracting it, unlike the forward probe.
		checkpoint=new Vector3(sourceOnCanvas.x-Mathf.RoundToInt(s*directionNormed.x),sourceOnCanvas.y-Mathf.RoundToInt(s*directionNormed.y),0) ;
		
		if (checkpoint.x<Screen.width-1.5f && checkpoint.y<CanvasBackground.Instance.CanvasHeight-1.5f && checkpoint.x>1 && checkpoint.y>1) {
			
			if (allPointsInLines[Mathf.RoundToInt(checkpoint.x),Mathf.RoundToInt(checkpoint.y)]==true) {
				return CanvasToRotationSpace(checkpoint)*Singleton<ZoomContainer>.Instance.transform.localScale.x;
			}
			if (allPointsInLines[Mathf.RoundToInt(checkpoint.x+1),Mathf.RoundToInt(checkpoint.y)]==true) {
				return CanvasToRotationSpace(checkpoint+ new Vector3(1,0,0))*Singleton<ZoomContainer>.Instance.transform.localScale.x;
			}
			if (allPointsInLines[Mathf.RoundToInt(checkpoint.x),Mathf.RoundToInt(checkpoint.y+1)]==true) {
				return CanvasToRotationSpace(checkpoint+ new Vector3(0,1,0))*Singleton<ZoomContainer>.Instance.transform.localScale.x;
			}
			
			
		}		
			
		
	}
	
	return sourcePointinRotationSpace;
	}

/// <summary>
/// Clears every pixel recorded under the slot and then deletes the slot; the slot must still exist.
/// </summary>
public void undoLastLinePoints(int undoPointer)
{
		foreach( Vector2 point in undoLinepointerPoints[undoPointer])
		{
			allPointsInLines[Mathf.RoundToInt(point.x),Mathf.RoundToInt(point.y)]=false;
		}
		undoLinepointerPoints.Remove(undoPointer);
	}
/// <summary>
/// Rotation space is centered on the middle of the canvas: with width 800 and canvas height 600,
/// (0,0) becomes (400,300). CanvasToRotationSpace is the inverse.
/// </summary>
public Vector3 RotationToCanvasSpace(Vector3 pointInRotationSpace)
{
	return pointInRotationSpace+new Vector3(Screen.width/2f,CanvasBackground.Instance.CanvasHeight/2f,0);
}
public Vector3 CanvasToRotationSpace(Vector3 pointInCanvasSpace)
{
	return pointInCanvasSpace-new Vector3(Screen.width/2f,CanvasBackground.Instance.CanvasHeight/2f,0);
	
}
/// <summary>
/// Each tool selector acts only when its toggle turns on. It then fires the segment event so the
/// newly active drawer, the only one that reacts, matches the current count, and it switches the
/// main drawer into creator mode.
/// </summary>
public void setDrawerToStraight(bool toggleOn)
{
	if (toggleOn) {
		activeCreatorDrawingTool=straightLineMandalaDrawer;
		if (OnChangeNumberOfSegements!=null) {
			OnChangeNumberOfSegements(NumberOfSegments);
		}
		DrawerMain.instance.ChangeDrawingModeToMandalaCreator(true);
		Tracking.instance.logMandalaCreator("Select tool: straight lines");
		
	}
}
public void setDrawerToFreehand(bool toggleOn)
{
	if (toggleOn) {
		activeCreatorDrawingTool=freehandMandalaDrawer;
		if (OnChangeNumberOfSegements!=null) {
			OnChangeNumberOfSegements(NumberOfSegments);
		}
		DrawerMain.instance.ChangeDrawingModeToMandalaCreator(true);
		Tracking.instance.logMandalaCreator("Select tool: freehand");
	}
}

public void setDrawerToEllipse(bool toggleOn)
{
	if (toggleOn) {
		activeCreatorDrawingTool=ellipseMandalaDrawer;
		if (OnChangeNumberOfSegements!=null) {
			OnChangeNumberOfSegements(NumberOfSegments);
		}
		DrawerMain.instance.ChangeDrawingModeToMandalaCreator(true);
		Tracking.instance.logMandalaCreator("Select tool: ellipse");
	}
}
/// <summary>
/// The square selector activates the diamond drawer.
/// </summary>
public void setDrawerToSquare(bool toggleOn)
{
	if (toggleOn) {
		activeCreatorDrawingTool=diamondMandalaDrawer;
		if (OnChangeNumberOfSegements!=null) {
			OnChangeNumberOfSegements(NumberOfSegments);
		}
		DrawerMain.instance.ChangeDrawingModeToMandalaCreator(true);
		Tracking.instance.logMandalaCreator("Select tool: square");
	}
}

public void setDrawerToTriangle(bool toggleOn)
{
	if (toggleOn) {
		activeCreatorDrawingTool=triangleMandalaDrawer;
		if (OnChangeNumberOfSegements!=null) {
			OnChangeNumberOfSegements(NumberOfSegments);
		}
		DrawerMain.instance.ChangeDrawingModeToMandalaCreator(true);
		Tracking.instance.logMandalaCreator("Select tool: triangle");
	}
}
public void setDrawerToSymmetry(bool toggleOn)
{
	if (toggleOn) {
		activeCreatorDrawingTool=mirroredMandalaDrawer;
		if (OnChangeNumberOfSegements!=null) {
			OnChangeNumberOfSegements(NumberOfSegments);
		}
		DrawerMain.instance.ChangeDrawingModeToMandalaCreator(true);
		Tracking.instance.logMandalaCreator("Select tool: symmetry");
	}
}


	
	
	/// <summary>
	/// Zoom is reset first; the coloring page opens only when the OK button is showing.
	/// </summary>
	public void CreateColoringPage()
	{
		Singleton<ZoomContainer>.Instance.ResetZoom();
		if (activeOkButton.activeSelf) {
			Singleton<Coloring>.Instance.ShowColoringPageFromCreator();
		}
	}

	
	/// <summary>
	/// Width becomes the larger of 2.2 × (stored width / base width) and 0.6 × stored width. With
	/// base 3.78 and stored 7.56 (zoom 2) that is max(4.4, 4.536) = 4.536. Draw3D then redraws each
	/// line.
	/// </summary>
	public void setAllLinesToSmallerWidth()
	{
		foreach(var mandalaLine in allMandalaLines)
		{
			mandalaLine.Key.SetWidth(Mathf.Max(2.2f*(mandalaLine.Value/UnzoomedLineThickness),0.6f*mandalaLine.Value));
			mandalaLine.Key.Draw3D();
		}
	}
	
	/// <summary>
	/// Restores each line to the width stored at registration.
	/// </summary>
	public void setAllLinesToDefaultWidth()
	{
		foreach(var mandalaLine in allMandalaLines)
		{
			mandalaLine.Key.SetWidth(mandalaLine.Value);
			mandalaLine.Key.Draw3D();
		}
	}

	/// <summary>
	/// Leaves directly when the canvas is clear; otherwise it asks whether to save first.
	/// </summary>
	public void handleHomeButtonWhenCreating()
	{
		if (DrawerMain.instance.BoolCanvasClear) {
			WindowManager.instance.SwitchToPage("index");	
		} else {
			PopupManager.instance.OpenPopup(PopupType.SaveMandalaGoingHome);
		}
	}
	
	/// <summary>
	/// Saves, leaves, and clears the save-needed flag.
	/// </summary>
	public void handleYesButtonOnSavePopup()
	{
		PopupManager.instance.CloseAllPopups();
		Singleton<SaveLoad>.Instance.SaveTotalDrawing();
		WindowManager.instance.SwitchToPage("index");	
		DrawerMain.instance.BoolSaveNecessary=false;
	}
	
	public void handleNoButtonOnSavePopup()
	{
		PopupManager.instance.CloseAllPopups();
		WindowManager.instance.SwitchToPage("index");	
	}
    	
}
