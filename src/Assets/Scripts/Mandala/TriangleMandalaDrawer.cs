/*
 * Draws an ellipse-shaped mandala stroke centred on the press point, with radii that follow the
 * drag, repeated once per symmetry segment. DrawBegin records the centre and snaps it to the zoom
 * container's origin when the press lands near it. The first DrawMove, or a DrawEnd with no
 * movement, calls DrawStartLine to find and rotate the segment GameObjects and record the undo
 * entry. Each move rebuilds the ellipse on the first segment's line and redraws every segment with
 * sorting order 2. DrawEnd colours the stroke black, lowers its order to 1, registers it with
 * MandalaCreator and prepares the next line index through InitObject.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;

public class TriangleMandalaDrawer : MasterMandalaDrawer, IDrawer {
    
	public override void AppStart() {
		baseLineName = "TriangleMandalaLine";
		
		base.AppStart();
	}
	
	public override void InitObject() {
		lineCounter++;
		// Capacity 4 only reserves room; the list starts empty, and all segment lines for this
		// index are built from it.
		linePoints.Add (new List<Vector3> (4));
		vectroLines.Add (new List<VectorLine> ());
		for (int i = 0; i < numberOfSymmetrySegments; i++) {
			vectroLines[lineCounter].Add (new VectorLine (baseLineName + "-" + lineCounter + "-" + i, linePoints[lineCounter], LineThickness, LineType.Continuous, Joins.Weld));           
		}
		// needed to only show the latest pencil color when picking a new color
		SetPropertiesOffCurrentLine ();
	}

	public void DrawBegin(Vector3 touchPosition, int sortingOrder) {
		//Let the user move the zoomcontainer after zooming into the drawing
		touchPosition -= Singleton<ZoomContainer>.Instance.transform.position;
		pointStartTouch = touchPosition;

		// Screen.height/25 is integer division, so a height of 1080 gives 43, and a press within
		// 43 units of the container origin starts the ellipse exactly at the centre.
		if (pointStartTouch.magnitude < Screen.height/25) {
			Debug.Log ("Unitytest: snap to centre");
			pointStartTouch = new Vector3(0,0,0);
		}

	}
	
	public void DrawMove (Vector3 touchPosition) {
		touchPosition -= Singleton<ZoomContainer>.Instance.transform.position;
		if (!startLineDrawn) {
			DrawStartLine();           
		}
		
		++pointCounter;
		// Only the first segment's line is reshaped. The x radius is 1.2 times the horizontal drag
		// and the y radius twice the vertical drag, so a drag of (50, 30) from the centre gives
		// radii 60 and 60, which is a circle.
		vectroLines[lineCounter][0].MakeEllipse(pointStartTouch, (touchPosition.x - pointStartTouch.x) * 1.2f, (touchPosition.y - pointStartTouch.y)*2 );
		for (int i = 0; i < numberOfSymmetrySegments; i++) {
			vectroLines [lineCounter] [i].Draw3D ();
        }
        
		setLinesToCorrectPosition ();
		
		foreach (var verticalLinePart in currentLineGameObjects) {
			verticalLinePart.GetComponent<MeshRenderer>().sortingLayerName = "ColoringPage";
			verticalLinePart.GetComponent<MeshRenderer>().sortingOrder = 2;
		}
		
	}
	
	public void DrawEnd() {
		if (!startLineDrawn) {
			DrawStartLine();  
		}

		//draws a line if user clicked instead of dragged, by putting the last 2 points of the curve at a small distance of each other
		if (pointCounter <= 1) {
			// Reached only when no DrawMove happened: a 1-unit horizontal dash is drawn at the
			// press point instead of an ellipse.
			linePoints [lineCounter] [0] = pointStartTouch + new Vector3 (0, 0, 0);
			linePoints [lineCounter] [1] = pointStartTouch + new Vector3 (1, 0, 0);
			for (int i = 0; i < numberOfSymmetrySegments; i++) {
				vectroLines [lineCounter] [i].drawEnd = 1;
				vectroLines [lineCounter] [i].SetColor (Color.black);
				vectroLines [lineCounter] [i].Draw3D ();
			}
			
			foreach (var verticalLinePart in currentLineGameObjects) {
				verticalLinePart.GetComponent<MeshRenderer>().sortingLayerName = "ColoringPage";
				verticalLinePart.GetComponent<MeshRenderer>().sortingOrder = 1;
				verticalLinePart.layer = LayerMask.NameToLayer("CreatedColoringPage");
			}
		}  else {
			// Unlike the straight-line drawer, nothing is snapped on release; the ellipse from the
			// last move is kept as it is.
			for (int i = 0; i < numberOfSymmetrySegments; i++) {
				vectroLines [lineCounter] [i].SetColor (Color.black);
				vectroLines [lineCounter] [i].Draw3D ();
			}
			foreach (var verticalLinePart in currentLineGameObjects) {
				verticalLinePart.GetComponent<MeshRenderer>().sortingOrder = 1;
				verticalLinePart.layer = LayerMask.NameToLayer("CreatedColoringPage");
			}

			// Only dragged strokes hand their points to MandalaCreator.
			Singleton<MandalaCreator>.Instance.adLinePoints(linePoints[lineCounter]);
		}
		
		setLinesToCorrectPosition ();
		
		pointCounter = 0;
		startLineDrawn = false;

		Singleton<MandalaCreator>.Instance.registerNewMandalaLines (vectroLines [lineCounter]);
		// lineCounter moves on, so the finished lines are left untouched by later moves or a
		// cancel.
		InitObject ();
		Singleton<MandalaCreator>.Instance.SetOkButtonStatus (true);
	}
	
	
	private void DrawStartLine() {
		//sets array to the right mandala line gameobject.	Gameobject and vectrolines are not directly in the array, because it causes some nasty excpetions while memsaving
		currentLineGameObjects = new GameObject[numberOfSymmetrySegments];
		for (int i = 0; i < numberOfSymmetrySegments; i++) {
			currentLineGameObjects[i] = GameObject.Find(baseLineName + "-" + lineCounter + "-" + i);
			currentLineGameObjects[i].GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
			currentLineGameObjects[i].GetComponent<RectTransform>().Rotate(new Vector3(0,0, i*360f/numberOfSymmetrySegments));																								
		}
		setLinesToCorrectPosition ();

		// Sets pointCounter to 1, so DrawEnd treats any value above 1 as a drag. Unlike the
		// straight-line drawer, no start point is written here.
		++pointCounter;

		Singleton<MandalaCreator>.Instance.addLineToUndoStackBeforeAddingPoints (baseLineName + "-" + lineCounter + "-", numberOfSymmetrySegments);

		
		startLineDrawn = true;
	}

	public void CancelCurrentDrawingAction () {
		for (int i = 0; i < numberOfSymmetrySegments; i++) {
			VectorLine tempLine = vectroLines [lineCounter][i];
			VectorLine.Destroy (ref tempLine);
		}
		// Rebuilds the current index empty with the same line names and leaves lineCounter
		// unchanged.
		linePoints [lineCounter] = new List<Vector3> (4);
		startLineDrawn = false;
		pointCounter = 0;
		vectroLines [lineCounter].Clear();
		for (int i = 0; i < numberOfSymmetrySegments; i++) {
			vectroLines[lineCounter].Add (new VectorLine (baseLineName + "-" + lineCounter + "-" + i, linePoints[lineCounter], LineThickness, LineType.Continuous, Joins.Weld));           
		}

		SetPropertiesOffCurrentLine ();
	}
}
