/*
 * Base class for the creator's drawing tools. Each stroke is an entry in linePoints and
 * vectroLines at index lineCounter, and each stroke owns one VectorLine per symmetry segment, all
 * built on the same point list. AppStart caches the segment count, resets state and subscribes to
 * zoom and segment-count events, so it must run before any stroke is drawn. Subclasses create
 * strokes through InitObject and their own drawing methods.
 */
using UnityEngine;
using Vectrosity;
using System.Collections.Generic;
public class MasterMandalaDrawer : MonoBehaviour 
{

	protected int pointCounter;
	protected int lineCounter;
	protected string baseLineName;

	protected Texture2D lineCap;
	protected Texture2D lineTexture;

	protected Vector3 pointStartTouch;
	protected bool startLineDrawn;
	
	/// <summary>
	/// Base width times zoom scale, so lines keep the same on-screen width at any zoom.
	/// </summary>
	protected float LineThickness {
		get {
			return Singleton<MandalaCreator>.Instance.UnzoomedLineThickness*Singleton<ZoomContainer>.Instance.transform.localScale.x;
		}
	}
	public string SortingLayer{ get; set;  }
	
	
	
	protected GameObject[] currentLineGameObjects;
	
	protected List <List<Vector3>> linePoints= new List <List<Vector3>>();
	protected List <List<Vector3>> splinePoints= new List <List<Vector3>>();
	
	protected List <List<VectorLine>> vectroLines= new List <List<VectorLine>>();
	
	protected int numberOfSymmetrySegments;
	
	public virtual void AppStart()
	{
		numberOfSymmetrySegments=Singleton<MandalaCreator>.Instance.NumberOfSegments;
		InitDrawer();


		Singleton<ZoomContainer>.Instance.OnZoomChanged+=HandleonZoomChanged;
		Singleton<MandalaCreator>.Instance.OnChangeNumberOfSegements+=HandleChangeInNumberOfSegments;	
		
	}
	public void ActivateDrawer()
	{
	}
	public void HandleChangeInNumberOfSegments(int number)
	{

		if (Singleton<MandalaCreator>.Instance.ActiveCreatorDrawingTool==this) {
			ChangeNumberOfSegments(number);
		}
	}
	
	public virtual void ChangeNumberOfSegments(int number)
	{
		// Skips the rebuild when the drawer already matches the creator's count.
		if (numberOfSymmetrySegments== Singleton<MandalaCreator>.Instance.NumberOfSegments) {
			return;
		}
		
		// Destroys the current stroke's lines, then builds `number` new ones named
		// base-stroke-segment that all share the stroke's point list.
		for (int i=0;i<numberOfSymmetrySegments;i++) {
			VectorLine outline=vectroLines[lineCounter][i]; 
			VectorLine.Destroy(ref outline);
			
		}
		numberOfSymmetrySegments=number;
		vectroLines[lineCounter].Clear();
		for (int i=0;i<numberOfSymmetrySegments;i++) {
			vectroLines[lineCounter].Add(new VectorLine(baseLineName+"-"+lineCounter+"-"+i,linePoints[lineCounter], LineThickness, LineType.Continuous, Joins.Fill));
		}
		SetPropertiesOffCurrentLine();
	}
	public virtual void InitDrawer()
	{
		foreach(List<VectorLine> outlineL in vectroLines)
		 {
		foreach(VectorLine outline in outlineL)
		{
			VectorLine vl=outline; 
			VectorLine.Destroy(ref vl);
		}
		}
		linePoints.Clear();
		vectroLines.Clear();

		
		pointCounter=0;

		// A value of -1 means no stroke index has been used yet.
		lineCounter=-1;
		InitObject();
	}
	public virtual void InitObject()
	{
		
	}
	/// <summary>
	/// Only the current stroke is resized; earlier strokes keep their width.
	/// </summary>
	public void HandleonZoomChanged()
	{
		foreach(VectorLine vl in vectroLines[lineCounter])
		{
			vl.SetWidth(LineThickness);
		}
	}
	
	/// <summary>
	/// The end cap name must match the one registered in MandalaCreator.Start.
	/// </summary>
	public void SetPropertiesOffCurrentLine()
	{
		for (int i=0;i<numberOfSymmetrySegments;i++) {
			vectroLines[lineCounter][i].endCap="RoundedEnd_Creator";
			vectroLines[lineCounter][i].textureScale=1;
			vectroLines[lineCounter][i].color=Color.blue;
		}
	}
	
	public virtual void ClearObjects()
	{
		if (lineCounter==0) {
			return;
		}
		foreach(List<VectorLine> outlineL in vectroLines)
		 {
		foreach(VectorLine outline in outlineL)
		{
			VectorLine vl=outline; 
			VectorLine.Destroy(ref vl);
		}
		}
		InitDrawer();
		
	}
	
	public void ChangeColor()
	{
	}
		
	
	/// <summary>
	/// Reparents each line to the rotation center while keeping its world position, then zeroes the
	/// anchored position to center it there.
	/// </summary>
	public void setLinesToCorrectPosition()
	{
		foreach(GameObject go in currentLineGameObjects)
		{
			go.transform.SetParent(RotationCenter.Instance.transform,true);
			go.GetComponent<RectTransform>().anchoredPosition=new Vector3(0,0,0);
		}
	}
	
}
