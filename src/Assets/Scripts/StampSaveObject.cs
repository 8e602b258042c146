/*
 * Holds one stamp's position, size, sprite name and sorting order as a serializable record, with a
 * parameterless constructor for creating an empty instance.
 */
using UnityEngine;

[System.Serializable]
public class StampSaveObject  {

	public float posX;
	public float posY;
	public float width;
	public float height;
	public string spriteName;
	public int sortingOrder;

	public StampSaveObject(float posX, float posY, float width, float height, string spriteName, int sortingOrder)
	{
		this.posX = posX;
		this.width = width;
		this.posY = posY;
		this.height = height;
		this.spriteName = spriteName;
		this.sortingOrder = sortingOrder;
		
	}

	public StampSaveObject()
	{
	}
}
