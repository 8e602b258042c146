using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills the region of non-line pixels under a tap. Each fill is its own sprite, built from the
/// outline scan Coloring.boolReadingColor.
/// </summary>
public class FillDrawer : Singleton<FillDrawer>, IDrawer
{
	private int canvasWidth, canvasHeight;
	// number of the fill that took each canvas pixel (no clearing between fills)
	private int[] fillMarks;
	/// <summary>
	/// Raised for every fill, so marks left by earlier fills count as free again without clearing
	/// fillMarks.
	/// </summary>
	private int fillNumber = 0;
	/// <summary>
	/// Reused as a stack of pixel indices.
	/// </summary>
	private List<int> seeds = new List<int>();
	private List<GameObject> fillObjects = new List<GameObject>();

	private Vector3 touchPosition;
	private int touchSortingOrder;
	private bool touchBegun = false;

	public string SortingLayer { get; set; }

	public void AppStart()
	{
	}

	public void ActivateDrawer()
	{
	}

	public void ChangeColor()
	{
	}

	/* ========================================================
	Called from CanvasBackground when the canvas gets its size
	=======================================================*/
	public void handleCanvasSizeChange()
	{
		canvasWidth = Screen.width;
		canvasHeight = CanvasBackground.Instance.CanvasHeight;
		// One mark per canvas pixel; a size change drops all marks.
		fillMarks = new int[canvasWidth * canvasHeight];
		fillNumber = 0;
	}

	public void DrawBegin(Vector3 touchPosition, int sortingOrder)
	{
		this.touchPosition = touchPosition;
		touchSortingOrder = sortingOrder;
		touchBegun = true;
	}

	public void DrawMove(Vector3 touchPosition)
	{
	}

	//a fill is a tap: fill where the touch began
	public void DrawEnd()
	{
		// DrawEnd without DrawBegin does nothing.
		if (!touchBegun)
			return;
		touchBegun = false;

		int x, y;
		if (!touchToCanvasPixel(touchPosition, out x, out y))
			return;
		GameObject fillObject = fillRegion(x, y, touchSortingOrder);
		if (fillObject != null)
			DrawerMain.instance.addToUndoStack(new UndoStackObject(fillObject, UndoAction.createfillobject));
	}

	public void CancelCurrentDrawingAction()
	{
		touchBegun = false;
	}

	public void ClearObjects()
	{
		touchBegun = false;
		foreach (GameObject fillObject in fillObjects)
		{
			if (fillObject != null)
			{
				// The texture and sprite are created at runtime and are not destroyed with the
				// GameObject. Undo only hides fills, so they stay in this list until cleared.
				Destroy(fillObject.GetComponent<SpriteRenderer>().sprite.texture);
				Destroy(fillObject.GetComponent<SpriteRenderer>().sprite);
				Destroy(fillObject);
			}
		}
		fillObjects.Clear();
	}

	/* ========================================================
	The outline was scanned (Coloring.boolReadingColor) at zoom 1,
	where a point p under the ZoomContainer is on the screen at
	StartPosition + p, and canvas pixel (x, y) is screen pixel
	(x, y + CanvasMinY). So a touch goes back through the current
	position and scale of the ZoomContainer.
	=======================================================*/
	private bool touchToCanvasPixel(Vector3 touch, out int x, out int y)
	{
		Transform zoomTransform = ZoomContainer.Instance.transform;
		// Undoes the zoom, using scale x as uniform. For example, position (100, 300), scale 2 and
		// touch (500, 700) give local (200, 200). With StartPosition (0, 200) and CanvasMinY 200,
		// that is canvas pixel (200, 200).
		Vector3 local = (touch - zoomTransform.position) / zoomTransform.localScale.x;
		Vector3 start = ZoomContainer.Instance.StartPosition;
		x = Mathf.FloorToInt(start.x + local.x);
		y = Mathf.FloorToInt(start.y + local.y) - CanvasBackground.Instance.CanvasMinY;
		return fillMarks != null && touch.y >= CanvasBackground.Instance.CanvasMinY && x >= 0 && x < canvasWidth && y >= 0 && y < canvasHeight;
	}

	private bool isFree(bool[] lines, int index)
	{
		// Free means not a line and not taken by the current fill.
		return !lines[index] && fillMarks[index] != fillNumber;
	}

	//push the first pixel of every free run in [from, to] of one row
	private void pushRuns(bool[] lines, int from, int to)
	{
		for (int i = from; i <= to; i++)
		{
			// One seed per free run: its first pixel.
			if (isFree(lines, i) && (i == from || !isFree(lines, i - 1)))
				seeds.Add(i);
		}
	}

	/* ========================================================
	Scanline flood fill (4-connected) of the pixels that are no
	line, made into a sprite under the ZoomContainer that covers
	exactly these pixels
	=======================================================*/
	private GameObject fillRegion(int seedX, int seedY, int sortingOrder)
	{
		bool[] lines = Coloring.Instance.boolReadingColor;
		int w = canvasWidth;
		// The outline scan must cover the canvas; a tap on a line pixel fills nothing.
		if (lines == null || lines.Length < fillMarks.Length || lines[seedY * w + seedX])
			return null;

		fillNumber++;
		int minX = seedX, maxX = seedX, minY = seedY, maxY = seedY;
		seeds.Clear();
		seeds.Add(seedY * w + seedX);
		while (seeds.Count > 0)
		{
			int i = seeds[seeds.Count - 1];
			seeds.RemoveAt(seeds.Count - 1);
			// A seed may already have been filled by a run from another seed.
			if (fillMarks[i] == fillNumber)
				continue;

			// The run is limited to its own row, so the index never wraps into a neighbouring row.
			int rowStart = i - i % w;
			int left = i, right = i;
			while (left > rowStart && isFree(lines, left - 1))
				left--;
			while (right < rowStart + w - 1 && isFree(lines, right + 1))
				right++;
			for (int j = left; j <= right; j++)
				fillMarks[j] = fillNumber;

			int y = i / w;
			minX = Mathf.Min(minX, left - rowStart);
			maxX = Mathf.Max(maxX, right - rowStart);
			minY = Mathf.Min(minY, y);
			maxY = Mathf.Max(maxY, y);
			if (y > 0)
				pushRuns(lines, left - w, right - w);
			if (y < canvasHeight - 1)
				pushRuns(lines, left + w, right + w);
		}

		// The texture covers the region's bounding box; box pixels outside the region stay
		// transparent.
		int width = maxX - minX + 1, height = maxY - minY + 1;
		Color32 fillColor = DrawerMain.instance.CurColor;
		Color32 clearColor = new Color32(0, 0, 0, 0);
		Color32[] pixels = new Color32[width * height];
		for (int y = 0; y < height; y++)
		{
			int canvasIndex = (y + minY) * w + minX;
			for (int x = 0; x < width; x++)
				pixels[y * width + x] = fillMarks[canvasIndex + x] == fillNumber ? fillColor : clearColor;
		}

		// Point filtering keeps fill edges from blurring over the lines.
		Texture2D fillTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
		fillTexture.filterMode = FilterMode.Point;
		fillTexture.wrapMode = TextureWrapMode.Clamp;
		fillTexture.SetPixels32(pixels);
		fillTexture.Apply();

		GameObject fillObject = new GameObject("FillObject-" + fillNumber);
		SpriteRenderer fillRenderer = fillObject.AddComponent<SpriteRenderer>();
		// Bottom-left pivot at 1 pixel per unit: one texel covers one canvas pixel at zoom 1.
		fillRenderer.sprite = Sprite.Create(fillTexture, new Rect(0, 0, width, height), new Vector2(0f, 0f), 1f);
		fillRenderer.sortingLayerName = SortingLayer;
		fillRenderer.sortingOrder = sortingOrder;

		Vector3 start = ZoomContainer.Instance.StartPosition;
		fillObject.transform.SetParent(ZoomContainer.Instance.transform, false);
		fillObject.transform.localScale = new Vector3(1f, 1f, 1f);
		// Inverse of touchToCanvasPixel, so the sprite lines up with the pixels it fills.
		fillObject.transform.localPosition = new Vector3(minX - start.x, minY + CanvasBackground.Instance.CanvasMinY - start.y, 0f);

		fillObjects.Add(fillObject);
		return fillObject;
	}
}
