using UnityEngine;

// The eraser is the pencil in the white of the canvas. It draws in the sorting layer of
// the fills and lines (DrawerMain: "Background") with the next order of that layer, so it
// covers earlier fills and lines and stays below the page's outline (layer "ColoringPage").
public class EraserDrawer : LineDrawer
{
	protected override string BaseLineName {
		get {
			return "EraserLine";
		}
	}

	protected override Color NextLineColor()
	{
		return Color.white;
	}
}
