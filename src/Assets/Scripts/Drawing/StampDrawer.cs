/*
 * Places sprite stamps on the canvas under the ZoomContainer. DrawBegin copies StampMother's
 * sprite into a new SpriteRenderer object sized to a share of the canvas height, and DrawMove
 * moves it with the finger. DrawEnd leaves it in place and pushes it onto DrawerMain's undo stack.
 * DrawFromObject rebuilds saved stamps by sprite name and lifts DrawerMain's sorting order for
 * this layer above them. Every stamp created is tracked in stampObjects for ClearObjects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StampDrawer : MonoBehaviour, IDrawer
{
	/// <summary>
	/// The longest side of a stamp at ScaleFactor 1 is 15% of the canvas height.
	/// </summary>
	private float stampSizeFactorOfCanvasHeight = 0.15f;
	private GameObject currentStamp;
	private List<GameObject> stampObjects = new List<GameObject>();
	private Dictionary<string, Sprite> stampSprites;

	public string SortingLayer { get; set; }

	// the stamp image of the stamp bar that is dragged onto the canvas (set by InitStamps)
	public GameObject StampMother { get; set; }

	public void AppStart()
	{
	}

	public void ActivateDrawer()
	{
	}

	public void ChangeColor()
	{
	}

	public void DrawBegin(Vector3 touchPosition, int sortingOrder)
	{
		if (currentStamp != null)
			CancelCurrentDrawingAction();
		// With nothing to copy, the touch is ignored and no stamp is made.
		if (StampMother == null || StampMother.GetComponent<Image>().sprite == null)
			return;

		Sprite sprite = StampMother.GetComponent<Image>().sprite;
		float scaleFactor = 1f;
		StampScale stampScale = StampMother.GetComponent<StampScale>();
		// A missing StampScale, or a factor of zero or less, falls back to 1.
		if (stampScale != null && stampScale.ScaleFactor > 0f)
			scaleFactor = stampScale.ScaleFactor;

		//the longest side of the stamp is a part of the canvas height on the screen
		float spriteSize = Mathf.Max(sprite.rect.width, sprite.rect.height) / sprite.pixelsPerUnit;
		// Example: canvas height 1000, a 200 px sprite at 100 px per unit (size 2), factor 1, zoom
		// 2 gives 1000 × 0.15 / 2 / 2 = 37.5. Dividing by the zoom keeps the on-screen size at 150
		// px at any zoom.
		float scale = CanvasBackground.Instance.CanvasHeight * stampSizeFactorOfCanvasHeight * scaleFactor / spriteSize / ZoomContainer.Instance.transform.localScale.x;
		currentStamp = createStamp(sprite, sortingOrder, new Vector3(scale, scale, 1f));
		// Puts the new stamp under the finger at once, not at the container's origin.
		DrawMove(touchPosition);
	}

	public void DrawMove(Vector3 touchPosition)
	{
		if (currentStamp != null)
			placeStamp(currentStamp, touchPosition.x, touchPosition.y);
	}

	public void DrawEnd()
	{
		if (currentStamp == null)
			return;

		DrawerMain.instance.addToUndoStack(new UndoStackObject(currentStamp, UndoAction.createobject));
		// The stamp stays in stampObjects so ClearObjects still removes it.
		currentStamp = null;
	}

	public void CancelCurrentDrawingAction()
	{
		if (currentStamp == null)
			return;
		stampObjects.Remove(currentStamp);
		Destroy(currentStamp);
		currentStamp = null;
	}

	public void ClearObjects()
	{
		// An unfinished stamp is still in stampObjects, so the loop below destroys it too.
		currentStamp = null;
		foreach (GameObject stamp in stampObjects)
		{
			if (stamp != null)
				Destroy(stamp);
		}
		stampObjects.Clear();
	}

	/* ========================================================
	Called from SaveLoad for every saved stamp of a drawing
	=======================================================*/
	public void DrawFromObject(StampSaveObject stampSaveObject)
	{
		Sprite sprite = findStampSprite(stampSaveObject.spriteName);
		if (sprite == null)
			return;

		// The saved width and height are used directly as the local scale. Afterwards the layer's
		// sorting order is raised past the loaded stamp's order: a stamp at 12 with the counter at
		// 5 sets it to 13.
		GameObject stamp = createStamp(sprite, stampSaveObject.sortingOrder, new Vector3(stampSaveObject.width, stampSaveObject.height, 1f));
		placeStamp(stamp, stampSaveObject.posX, stampSaveObject.posY);

		//new stamps go on top of the loaded ones
		if (DrawerMain.instance.sortingOrder[SortingLayer] <= stampSaveObject.sortingOrder)
			DrawerMain.instance.sortingOrder[SortingLayer] = stampSaveObject.sortingOrder + 1;
	}

	private GameObject createStamp(Sprite sprite, int sortingOrder, Vector3 scale)
	{
		GameObject stamp = new GameObject(sprite.name);
		stamp.tag = "StampObject";
		stamp.layer = LayerMask.NameToLayer("Stamps");

		stamp.transform.SetParent(ZoomContainer.Instance.transform, false);
		// The scale is local, under the container's zoom.
		stamp.transform.localScale = scale;
		//z holds the sorting order (DrawerMain's undo of a move reads it back)
		stamp.transform.localPosition = new Vector3(0f, 0f, sortingOrder / -100f);

		SpriteRenderer stampRenderer = stamp.AddComponent<SpriteRenderer>();
		stampRenderer.sprite = sprite;
		stampRenderer.sortingLayerName = SortingLayer;
		stampRenderer.sortingOrder = sortingOrder;

		//collider for OnMouseDown of DragObject, Animator for the "wiggle" while dragged
		stamp.AddComponent<BoxCollider2D>().size = new Vector2(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit);
		stamp.AddComponent<DragObject>();
		stamp.AddComponent<Animator>();

		// Listed for ClearObjects, including stamps rebuilt from a save.
		stampObjects.Add(stamp);
		return stamp;
	}

	//world position x, y; keeps the local z
	private void placeStamp(GameObject stamp, float x, float y)
	{
		// Setting the world position also changes the local z, so the local z, which holds the
		// sorting order, is read first and put back.
		float z = stamp.transform.localPosition.z;
		stamp.transform.position = new Vector3(x, y, stamp.transform.position.z);
		stamp.transform.localPosition = new Vector3(stamp.transform.localPosition.x, stamp.transform.localPosition.y, z);
	}

	private Sprite findStampSprite(string spriteName)
	{
		// Built on the first lookup and kept for later loads.
		if (stampSprites == null)
		{
			stampSprites = new Dictionary<string, Sprite>();
			// Theme folder first: when a name is in both folders, the theme sprite wins because
			// duplicates are skipped.
			foreach (string folder in new string[] { "Stampsheet/Theme", "Stampsheet/Common" })
			{
				foreach (Object f in Resources.LoadAll(folder))
				{
					if (f is Sprite && !stampSprites.ContainsKey(f.name))
						stampSprites.Add(f.name, f as Sprite);
				}
			}
		}
		Sprite sprite;
		// An unknown name leaves the sprite null, and DrawFromObject skips that stamp.
		stampSprites.TryGetValue(spriteName, out sprite);
		return sprite;
	}
}
