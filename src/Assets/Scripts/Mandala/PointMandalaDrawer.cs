using UnityEngine;
using System.Collections.Generic;
using Vectrosity;

/// <summary>
/// Stamps dots: every DrawMove draws a one-unit line at the touch point and then opens a fresh
/// line, so a drag leaves a trail of separate marks rather than one stroke.
/// </summary>
public class PointMandalaDrawer : MasterMandalaDrawer, IDrawer {

	public Color curColor;
	public string baseName;
	public int sortingID;
	[SerializeField]                                    private int numberOfSegmentsBetweenPoints;
	[SerializeField]                                    private int noOfPointsForSplineCalculation = 3;
	[SerializeField]                                    private float minLineSegmentLengthAsFactorOfThickness;
	private Vector3 prevPoint;
	private int splineStartIndex = 1;
	private int endIndex;

	public override void AppStart() {
		baseLineName = baseName;
		base.AppStart();
		// Set after base.AppStart so any count the base assigns is replaced; each dot is a single
		// unrotated line.
		numberOfSymmetrySegments = 1;
	}

	//overrides ordinary mandala value with 1 because we need to extend this Pointlist instead
	public override void ChangeNumberOfSegments(int number) {
		numberOfSymmetrySegments = 1;
	}

	public override void InitDrawer() {
		splinePoints.Clear ();
		base.InitDrawer ();
	}
	
	public override void InitObject() {
		lineCounter++;
		linePoints.Add (new List<Vector3> ());
		splinePoints.Add (new List<Vector3> (2));
		vectroLines.Add (new List<VectorLine> ());
		for (int i = 0; i < numberOfSymmetrySegments; i++) {
			// The name format baseLineName-lineCounter-i must match the one DrawStartLine passes
			// to GameObject.Find, or the lookup finds nothing.
			vectroLines [lineCounter].Add (new VectorLine (baseLineName + "-" + lineCounter + "-" + i, splinePoints[lineCounter], LineThickness, LineType.Continuous, Joins.Weld));           
		}
		// needed to only show the latest pencil color when picking a new color
		SetPropertiesOffCurrentLine ();
	}

	public void DrawBegin(Vector3 touchPosition, int sortingOrder) {
	}

	public void DrawMove (Vector3 touchPosition) {
		// Moves the touch into the zoom container's frame so dots stay under the finger after the
		// container is panned.
		touchPosition -= Singleton<ZoomContainer>.Instance.transform.position;

		pointStartTouch = touchPosition;
		
		DrawStartLine ();

		//projects it into the gameobject. In editor a 1 will be a 1,28 gameobject. If inside a 1 is inside a standard sized piece of canvas
		splinePoints [lineCounter] [0] = touchPosition;
		// The second point one unit to the right gives the line a nonzero length, so a dot is
		// visible; drawEnd = 1 limits drawing to that one segment.
		splinePoints [lineCounter] [1] = touchPosition + new Vector3 (1, 0, 0);

		for (int i = 0; i < numberOfSymmetrySegments; i++) {
			vectroLines [lineCounter] [i].drawEnd = 1;
			vectroLines [lineCounter] [i].SetColor (curColor);
			vectroLines [lineCounter] [i].Draw3D ();
		}
		
		// Sorting order 5 keeps dots above straight and ellipse lines, which use 2 while dragging
		// and 1 when finished.
		foreach (var verticalLinePart in currentLineGameObjects) {
			verticalLinePart.GetComponent<MeshRenderer>().sortingLayerName = "ColoringPage";
			verticalLinePart.GetComponent<MeshRenderer>().sortingOrder = 5;
			verticalLinePart.layer = LayerMask.NameToLayer("CreatedColoringPage");
		}

		setLinesToCorrectPosition ();
		
		// Counters are reset and a new line is opened so the next move event starts a new dot
		// instead of extending this one.
		pointCounter = 0;
		splineStartIndex = 1;
		endIndex = 0;
		InitObject ();
	}
	
	public void DrawEnd() {

	}

	public void CancelCurrentDrawingAction () {
		for (int i = 0; i < numberOfSymmetrySegments; i++) {
			VectorLine tempLine = vectroLines [lineCounter][i];
			VectorLine.Destroy (ref tempLine);
		}
		vectroLines [lineCounter].Clear ();
		// RemoveAt followed by Add keeps the count unchanged; the new list lands at lineCounter
		// only while lineCounter is the last index.
		splinePoints.RemoveAt (lineCounter);
		splinePoints.Add (new List<Vector3> (600));
		linePoints [lineCounter].Clear ();
		startLineDrawn = false;
		pointCounter = 0;
		splineStartIndex = 1;
		endIndex = 0;
		for (int i = 0; i < numberOfSymmetrySegments; i++) {
			vectroLines[lineCounter].Add (new VectorLine (baseLineName + "-" + lineCounter + "-" + i, splinePoints [lineCounter], LineThickness, LineType.Continuous, Joins.Weld));           
		}
		SetPropertiesOffCurrentLine ();
	}

	private void DrawStartLine() {
		//sets array to the right mandala line gameobject.	Gameobject and vectrolines are not directly in the array, because it causes some nasty excpetions while memsaving
		currentLineGameObjects = new GameObject[numberOfSymmetrySegments];
		for (int i = 0; i < numberOfSymmetrySegments; i++) {
			currentLineGameObjects[i] = GameObject.Find(baseLineName + "-" + lineCounter + "-" + i);
			currentLineGameObjects[i].GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
			// While the count is held at 1, i is 0 and no rotation is applied.
			currentLineGameObjects[i].GetComponent<RectTransform>().Rotate(new Vector3(0,0, i*360f/numberOfSymmetrySegments));																								
		}
		setLinesToCorrectPosition ();

		splinePoints [lineCounter].Add (pointStartTouch);
		pointCounter++; //to make sure the 0 being (0,0,0) gets covered
		prevPoint = pointStartTouch;


		// Registered for undo under the same name prefix InitObject uses, before any points are
		// added.
		Singleton<MandalaCreator>.Instance.addLineToUndoStackBeforeAddingPoints (baseLineName + "-" + lineCounter + "-", numberOfSymmetrySegments);
		
		startLineDrawn = true;
	}
}
