/*
 * Runs the simple color bar: a horizontal ScrollRect of color pencils plus an optional rainbow
 * pencil. ColorScrollPosition stores the scroll offset so rebuilds and rainbow show or hide can
 * restore it. Selecting a pencil goes through PushDown.doPush, which also lowers the previous one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class SimpleColorbar : Singleton<SimpleColorbar>
{
	[SerializeField]
	private GameObject BaseColorPencil;
	[SerializeField]
	private GameObject RainbowPencil;
	[SerializeField]
	private GameObject ColorPanelContent;
	[SerializeField]
	private ScrollRect ColorScrollRect;
	[SerializeField]
	private LineDrawer lineDrawer;

	private float ColorScrollPosition = 0;
	/// <summary>
	/// Normalized offset added when the rainbow pencil appears and subtracted when it is removed.
	/// </summary>
	public float verspringingScrollrectBijVerwijderingRainbow;
	private bool ColorScrollShown = false;

	//called from MainColorBarController
	public void RebuildColorBar(){
		// In line mode with rainbow on, the rainbow pencil is pushed and the bar scrolls to the
		// start instead of the saved position.
		if(lineDrawer.UseRainbow && DrawerMain.instance.ActiveDrawingMode == DrawingModes.line){
			RainbowPencil.GetComponent<PushDown>().doPush();
			ColorScrollRect.horizontalNormalizedPosition = 0;
		}
		else{
			foreach (Transform child in ColorPanelContent.transform){
				// Colors must match exactly; with no match nothing is pushed, and with several
				// matches the last one stays up.
				if (child.gameObject.GetComponent<Image>().color == DrawerMain.instance.CurColor && !lineDrawer.UseRainbow){
					child.gameObject.GetComponent<PushDown>().doPush();
				}
			}
			ColorScrollRect.horizontalNormalizedPosition = ColorScrollPosition;
		}
	}

	//called from PaintIn.cs
	public void RegisterColorScrollPosition(){
		ColorScrollPosition = ColorScrollRect.horizontalNormalizedPosition;
	}

	//called from ChangeColor.cs (also the name is correct, no Rainbow)
	public void ActivateRainbowTool(bool boolActive){
		// The saved offset is restored first so the adjustments below start from it.
		ColorScrollRect.horizontalNormalizedPosition = ColorScrollPosition;

		// Both branches act only on a real state change, so repeated calls never add or remove the
		// 53 units of width twice.
		if(boolActive && RainbowPencil.activeSelf == false ){
			RainbowPencil.SetActive(true);
			ColorPanelContent.GetComponent<RectTransform>().sizeDelta = new Vector2(ColorPanelContent.GetComponent<RectTransform>().sizeDelta.x + 53, ColorPanelContent.GetComponent<RectTransform>().sizeDelta.y);

			//only add the jump amount if there's currently an option to scroll to the left
			if(ColorScrollRect.normalizedPosition.x>0.01f){
				ColorScrollRect.normalizedPosition = new Vector2(ColorScrollRect.normalizedPosition.x + verspringingScrollrectBijVerwijderingRainbow, ColorScrollRect.normalizedPosition.y); //trucje om te compenseren voor beetje verspringing bij verwijderen Rainbowpencil
			}
		}else{
			if(!boolActive && RainbowPencil.activeSelf == true ){
			  ColorPanelContent.GetComponent<RectTransform>().sizeDelta = new Vector2(ColorPanelContent.GetComponent<RectTransform>().sizeDelta.x - 53, ColorPanelContent.GetComponent<RectTransform>().sizeDelta.y);
			  RainbowPencil.SetActive(false);

				lineDrawer.ChangeColor();

			  // Near the left edge the offset is pinned to 0 rather than made negative.
			  if(ColorScrollRect.normalizedPosition.x<0.01f){  //no scroll left option
					ColorScrollRect.normalizedPosition = new Vector2(0, ColorScrollRect.normalizedPosition.y);
			  }else{
					ColorScrollRect.normalizedPosition = new Vector2(ColorScrollRect.normalizedPosition.x - verspringingScrollrectBijVerwijderingRainbow, ColorScrollRect.normalizedPosition.y); //trucje om te compenseren voor beetje verspringing bij verwijderen Rainbowpencil
				}
			}
		}

		// The adjusted offset becomes the new saved position.
		RegisterColorScrollPosition();
	}

	//called from MainColorBarController
	public void ResetColorBar(){
		foreach (Transform child in ColorPanelContent.transform){
				// Only BaseColorPencil is selected; if it is not a direct child of
				// ColorPanelContent, only the saved position is reset.
				if ( child.gameObject != ColorPanelContent && child.gameObject == BaseColorPencil){
					DrawerMain.instance.ChangeCurColor(child.gameObject);
					child.gameObject.GetComponent<PushDown>().doPush();
				}
			}
			// The ScrollRect itself does not move until the next rebuild or rainbow change.
			ColorScrollPosition = 0;
	}

	//called from MainColorBarController
	public IEnumerator ShowColorScrollExample() {  //show scrollbar functionality to user by doing a scrollmotion
		// The flag is set only after the first wait, so calls within 0.3 s of each other both run
		// the motion.
		if(ColorScrollShown == false){
						 ColorScrollRect.normalizedPosition = new Vector2(0.4f,0);
						 // With 0.7, about 70 percent of velocity remains per second, so the 1400
						 // fling glides; 0.08 later makes stops quick.
						 ColorScrollRect.decelerationRate = 0.7f;
						 yield return new WaitForSeconds(0.3f);
						 ColorScrollRect.velocity = new Vector2(1400,0);
						 ColorScrollShown = true;
						 yield return new WaitForSeconds(2);
						 ColorScrollRect.decelerationRate = 0.08f;
				  	}
	}
}
