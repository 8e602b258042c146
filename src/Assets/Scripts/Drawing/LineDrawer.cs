/*
 * Draws freehand strokes as Vectrosity lines parented to the ZoomContainer, so they pan and zoom
 * with the page. DrawBegin creates a line with a point buffer and the caller's sorting order, and
 * DrawMove appends points. DrawEnd finishes the stroke, turning a tap into a dot, and pushes it
 * onto DrawerMain's undo stack. A new DrawBegin or CancelCurrentDrawingAction destroys an
 * unfinished stroke, and finished lines are listed so ClearObjects can destroy them.
 */
using UnityEngine;
using Vectrosity;
using System.Collections.Generic;

public class LineDrawer : MonoBehaviour, IDrawer
{
	private static Color[] rainbowColors = {
		new Color(0.9f, 0.1f, 0.1f), new Color(1f, 0.55f, 0f), new Color(1f, 0.9f, 0f), new Color(0.2f, 0.75f, 0.2f),
		new Color(0f, 0.6f, 1f), new Color(0.2f, 0.2f, 0.8f), new Color(0.6f, 0.2f, 0.8f)
	};
	private int rainbowIndex = 0;

	private float lineThicknessFactorOfScreenHeight = 0.008f;
	private int startNumberOfPoints = 256;
	private int lineCounter = 0;

	private VectorLine currentLine;
	private GameObject currentLineGameObject;
	private List<Vector3> linePoints;
	private int pointCounter;
	private List<GameObject> lineGameObjects = new List<GameObject>();

	public string SortingLayer { get; set; }

	// set from WindowManager's line size buttons
	public int LineThicknessRelativePercentage { get; set; } = 100;

	// set by the rainbow pencil, turned off when a colour is picked
	public bool UseRainbow { get; set; }

	// width in canvas pixels (units under the ZoomContainer)
	protected float LineThickness {
		get {
			// Example: at 1080 px screen height, 0.008 × 1080 = 8.64 px, and at 50% the width is
			// 4.32. Below 375 px height the 3 px floor applies before the percentage.
			return Mathf.Max(lineThicknessFactorOfScreenHeight * Screen.height, 3f) * LineThicknessRelativePercentage / 100f;
		}
	}

	protected virtual string BaseLineName {
		get {
			return "PencilLine";
		}
	}

	//colour of a new stroke: each stroke takes the next rainbow colour while the rainbow is on
	protected virtual Color NextLineColor()
	{
		if (!UseRainbow)
			return DrawerMain.instance.CurColor;
		Color rainbowColor = rainbowColors[rainbowIndex];
		// Wraps after the seventh colour, so successive strokes cycle through the seven in order.
		rainbowIndex = (rainbowIndex + 1) % rainbowColors.Length;
		return rainbowColor;
	}

	public void AppStart()
	{
	}

	public void ActivateDrawer()
	{
	}

	public void ChangeColor()
	{
		UseRainbow = false;
	}

	public void DrawBegin(Vector3 touchPosition, int sortingOrder)
	{
		if (currentLine != null)
			CancelCurrentDrawingAction();

		lineCounter++;
		string lineName = BaseLineName + "-" + lineCounter;
		// The list starts filled with 256 zero points; drawEnd, not the list length, decides how
		// many points are drawn.
		linePoints = new List<Vector3>(new Vector3[startNumberOfPoints]);
		currentLine = new VectorLine(lineName, linePoints, LineThickness, LineType.Continuous, Joins.Fill);
		currentLine.color = NextLineColor();

		// The line's object is looked up by its name, which the counter keeps unique within this
		// drawer.
		currentLineGameObject = GameObject.Find(lineName);
		currentLineGameObject.transform.SetParent(ZoomContainer.Instance.transform, false);
		// Reset after SetParent so the points, given in the ZoomContainer's local space, land
		// where toZoomContainer computed them.
		currentLineGameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		currentLineGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		currentLineGameObject.GetComponent<MeshRenderer>().sortingLayerName = SortingLayer;
		currentLineGameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;

		linePoints[0] = toZoomContainer(touchPosition);
		pointCounter = 1;
	}

	public void DrawMove(Vector3 touchPosition)
	{
		if (currentLine == null)
			return;

		Vector3 point = toZoomContainer(touchPosition);
		// Skips points closer than a quarter of the width, with a minimum of 1 unit: with an 8 px
		// line, moves under 2 units add nothing.
		if ((point - linePoints[pointCounter - 1]).magnitude < Mathf.Max(LineThickness / 4f, 1f))
			return;

		// Buffer full: it doubles (256, 512, 1024…) and the line gets the new list, so appends
		// stay cheap.
		if (pointCounter == linePoints.Count)
		{
			linePoints.AddRange(new Vector3[linePoints.Count]);
			currentLine.points3 = linePoints;
		}
		linePoints[pointCounter] = point;
		pointCounter++;
		// drawEnd is the index of the last point, one below the count.
		currentLine.drawEnd = pointCounter - 1;
		currentLine.Draw3D();
	}

	public void DrawEnd()
	{
		if (currentLine == null)
			return;

		//a tap draws a dot: a piece of line as long as it is wide
		if (pointCounter == 1)
		{
			// Example: width 8 moves the single point to x−4 and puts a second at x+4, a segment
			// as long as the line is wide. Index 1 exists because the buffer is preallocated.
			Vector3 halfDot = new Vector3(LineThickness / 2f, 0f, 0f);
			linePoints[1] = linePoints[0] + halfDot;
			linePoints[0] -= halfDot;
			currentLine.drawEnd = 1;
		}
		currentLine.Draw3D();

		lineGameObjects.Add(currentLineGameObject);
		// Only finished strokes reach the undo stack; a cancelled one is destroyed instead.
		DrawerMain.instance.addToUndoStack(new UndoStackObject(currentLineGameObject, UndoAction.createobject));
		currentLine = null;
		currentLineGameObject = null;
	}

	public void CancelCurrentDrawingAction()
	{
		if (currentLine == null)
			return;
		VectorLine.Destroy(ref currentLine);
		currentLine = null;
		currentLineGameObject = null;
	}

	public void ClearObjects()
	{
		CancelCurrentDrawingAction();
		foreach (GameObject lineGameObject in lineGameObjects)
		{
			if (lineGameObject != null)
				Destroy(lineGameObject);
		}
		lineGameObjects.Clear();
	}

	//lines live under the ZoomContainer: points in its unscaled space
	private Vector3 toZoomContainer(Vector3 touchPosition)
	{
		Transform zoomTransform = ZoomContainer.Instance.transform;
		// The x scale is used for both axes; z is zeroed so every point lies in the container's
		// plane.
		Vector3 point = (touchPosition - zoomTransform.position) / zoomTransform.localScale.x;
		point.z = 0f;
		return point;
	}
}
