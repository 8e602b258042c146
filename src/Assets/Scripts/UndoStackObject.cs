/*
 * Holds one undo record: the affected GameObject and UndoAction, plus whichever previous color,
 * previous position, or line-name prefix with line count applies. Each constructor assigns every
 * field, as a C# struct constructor must, defaulting to white, a zero vector, an empty name, zero
 * counts and not mirrored.
 */
using UnityEngine;

public struct UndoStackObject
{
	public GameObject undoObject;
	public UndoAction action;
	public Color prevColor;
	public Vector3 prevPosition;
	public string firstPartOfLineName;
	public int numberOffLines;
	public int mandalaPointsUndoCounter;
    public bool isMirrorPencil;

    public UndoStackObject(GameObject undoObject, UndoAction action)
	{
		this.undoObject = undoObject;
		this.action = action;
		this.prevColor = Color.white;
		this.prevPosition = new Vector3(0f, 0f, 0f);
		this.firstPartOfLineName = string.Empty;
		this.numberOffLines =0;
		this.mandalaPointsUndoCounter = 0;
	    this.isMirrorPencil = false;

    }

    public UndoStackObject(GameObject undoObject, UndoAction action, Vector3 prevPosition)
	{
		this.undoObject = undoObject;
		this.action = action;
		this.prevPosition = prevPosition;
		this.prevColor = Color.white;
		this.firstPartOfLineName = string.Empty;
		this.numberOffLines =0;
		this.mandalaPointsUndoCounter = 0;
	    this.isMirrorPencil = false;
    }

    public UndoStackObject(GameObject undoObject, UndoAction action, Color prevColor)
	{
		this.undoObject = undoObject;
		this.action = action;
		this.prevColor = prevColor;
		this.prevPosition = new Vector3(0f, 0f, 0f);
		this.firstPartOfLineName = string.Empty;
		this.numberOffLines =0;
		this.mandalaPointsUndoCounter = 0;
	    this.isMirrorPencil = false;
    }
	
	/// <summary>
	/// This form has no GameObject and identifies lines by the name prefix and count, along with
	/// the mandala undo counter and mirror flag.
	/// </summary>
	public UndoStackObject(UndoAction action, string firstPartOfName, int numberOffLines, int mandalaPointsUndoCounter, bool isMirrored)
	{
		this.undoObject = null;
		this.action = action;
		this.prevColor = Color.white;
		this.prevPosition = new Vector3(0f, 0f, 0f);
		this.firstPartOfLineName = firstPartOfName;
		this.numberOffLines = numberOffLines;
		this.mandalaPointsUndoCounter = mandalaPointsUndoCounter;
	    this.isMirrorPencil = isMirrored;
    }
}
