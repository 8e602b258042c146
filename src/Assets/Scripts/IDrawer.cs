using UnityEngine;

/// <summary>
/// Common surface for a drawing tool: DrawBegin starts an action, DrawMove extends it, DrawEnd or
/// CancelCurrentDrawingAction closes it.
/// </summary>
public interface IDrawer
{
	string SortingLayer { get; set; }
	void AppStart();
	void ActivateDrawer();
	void ChangeColor();
	void ClearObjects();
	void DrawBegin(Vector3 touchPosition, int sortingOrder);
	void DrawMove(Vector3 touchPosition);
	void DrawEnd();
	void CancelCurrentDrawingAction();
}
