/*
 * Draws each freehand stroke twice: once as drawn, and once mirrored across the axis that runs
 * from the zoom container's position through the stroke's first touch. Two freehand drawers do the
 * work, and every lifecycle call is forwarded to both. The mirrored drawer is registered as the
 * creator's mirror pencil, so its pixels share the normal stroke's undo slot. When a stroke ends,
 * the mirrored copy is replaced by an exact reflection of the normal stroke's spline points.
 */
using UnityEngine;
using Vectrosity;
using System.Collections.Generic;

public class MirroredMandalaDrawer : MasterMandalaDrawer,IDrawer
{
	

	
	FreehandMandalaDrawer normalDrawer;
	FreehandMandalaDrawer mirroredDrawer;

	public FreehandMandalaDrawer MirroredDrawer {
		get {
			return mirroredDrawer;
		}
	}
	
	
	
	/// <summary>
	/// Unit vector from the zoom center to the first touch, fixed for the whole stroke.
	/// </summary>
	Vector2 reflectionLine;
	
	public override void AppStart ()
	{
		normalDrawer=new FreehandMandalaDrawer();
		mirroredDrawer=new FreehandMandalaDrawer();

		Singleton<MandalaCreator>.Instance.MirrorPencil=mirroredDrawer;
		
		normalDrawer.AppStart("normalSymmetryLine");
		mirroredDrawer.AppStart("mirroredSymmetryLine");
		Singleton<MandalaCreator>.Instance.OnChangeNumberOfSegements+=HandleChangeInNumberOfSegments;
	}
	/// <summary>
	/// Reacts only when this tool is active; the inner drawers are never the active tool, so the
	/// change is forwarded to them explicitly.
	/// </summary>
	public void HandleChangeInNumberOfSegments(int number)
	{
		
		if (Singleton<MandalaCreator>.Instance.ActiveCreatorDrawingTool==this) {
			ChangeNumberOfSegments(number);
		}
	}
	
	public override void ChangeNumberOfSegments(int number)
	{
		normalDrawer.ChangeNumberOfSegments(number);
		
		mirroredDrawer.ChangeNumberOfSegments(number);
		
	
	}
	
	public override void InitDrawer ()
	{
		
		normalDrawer.InitDrawer();
		mirroredDrawer.InitDrawer();
		
		
	}
	public override void ClearObjects()
	{
		normalDrawer.ClearObjects();
		mirroredDrawer.ClearObjects();
	}
	public override void  InitObject() 
	{
		normalDrawer.InitObject();
		mirroredDrawer.InitObject();
	}
	public void DrawBegin(Vector3 touchPosition,int sortingOrder)
	{
		
		reflectionLine=touchPosition-Singleton<ZoomContainer>.Instance.transform.position;
		reflectionLine/=reflectionLine.magnitude;
		
		
		normalDrawer.DrawBegin(touchPosition,sortingOrder);
		
		
		mirroredDrawer.DrawBegin(touchPosition,sortingOrder);
		
	}
	

	
	public void DrawMove(Vector3 touchPosition)
	{
		normalDrawer.DrawMove(touchPosition);
		
		// Keeps the component of the offset along reflectionLine and flips the perpendicular one:
		// with the center at the origin and reflectionLine (1,0), a touch at (10,5) lands at
		// (10,-5).
		Vector2 reflectionPoint=Singleton<ZoomContainer>.Instance.transform.position-touchPosition;

		Vector2 convertedPoint2=Vector2.Reflect(reflectionPoint, reflectionLine);
		
		
	
	
		
		Vector3 converterPoint3=new Vector3(convertedPoint2.x,convertedPoint2.y,0);
		
		converterPoint3+=Singleton<ZoomContainer>.Instance.transform.position;
		
		
	    mirroredDrawer.DrawMove(converterPoint3);

		
	}
	
	public void DrawEnd()
	{
		normalDrawer.DrawEnd();
		mirroredDrawer.DrawEnd();
		
	 
		List<Vector3> lastLineOfNormalDrawer=normalDrawer.getSplinePointsOfLastLine();

		List<Vector3> reflectedLastLine=new List<Vector3>();
		for (int i=0;i<lastLineOfNormalDrawer.Count;i++) {
			// Reflecting and then negating mirrors across the same axis, mapping (10,5) to (10,-5)
			// when reflectionLine is (1,0).
			reflectedLastLine.Add(Vector3.Reflect(lastLineOfNormalDrawer[i],reflectionLine)*-1f);
		}
		
		mirroredDrawer.setSplinePointsDirectAndDrawOnLastLine(reflectedLastLine);
		
	}
	public void CancelCurrentDrawingAction()
	{
		normalDrawer.CancelCurrentDrawingAction();
		mirroredDrawer.CancelCurrentDrawingAction();
	}
}
