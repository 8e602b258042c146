/*
 * Shows a wastebasket strip in place of the bottom bars and fits it to the free area at the
 * screen's bottom. ShowWasteBasket(false) restores the bars only after a prior show, tracked by
 * isShown. SetActive only recolours the basket icon.
 */
using UnityEngine;


public class StampWastebasket : MonoBehaviour {

	public GameObject extendedBar;
	public GameObject selectBarBackground;
	public GameObject selectBarForeground;
	public GameObject bottomBar;
	public GameObject bottomBarFill;
	public GameObject basket;
	public SpriteRenderer basketRenderer;
	public Color baseBasketColor;
	public Color activeColor;

	private bool isShown;
    public Animator SelectbarAnimator;

	// Use this for initialization
	void Start () {
	
	}

	void Update()
	{

	}
	
	public void ShowWasteBasket(bool doShow)
	{
		if (doShow)
		{
			extendedBar.SetActive(false);
			selectBarForeground.SetActive(false);
			if(SettingsTheme.IsSimpleTheme)
			{
				selectBarBackground.SetActive(false);
			}

			bottomBar.SetActive(false);
			bottomBarFill.SetActive(false);

			gameObject.SetActive(true);
			isShown = true;
		}
		else if (isShown)
		{
			extendedBar.SetActive(true);
			selectBarForeground.SetActive(true);
			if(SettingsTheme.IsSimpleTheme)
			{
				selectBarBackground.SetActive(true);
			}
			bottomBar.SetActive(true);
			bottomBarFill.SetActive(true);

			gameObject.SetActive(false);
			isShown = false;
		}
	}
	
	public void InitWasteBasketBackground(int bottomPixelsFree, int bannerHeight)
	{
		int visible = bottomPixelsFree - bannerHeight;
		transform.localPosition = new Vector3(Screen.width/2,bottomPixelsFree/2,0);
		transform.localScale = new Vector3(1, 1, 1);
		basket.transform.localScale = new Vector3(1, 1, 1);
		// Scales were reset to 1 just above so that bounds give the sprite's base size; for
		// example, a screen width of 1080 over a bounds width of 540 gives an x scale of 2.1.
		transform.localScale = new Vector3(1.05f*Screen.width/GetComponent<SpriteRenderer>().bounds.size.x,  bottomPixelsFree/GetComponent<SpriteRenderer>().bounds.size.y * 1.01f, 1);
	
		// The offset is divided by the parent's y scale because local offsets are multiplied by
		// it, so the basket rises by half the banner height.
		basket.transform.localPosition = new Vector3(0,(bannerHeight * 0.5f)  / this.transform.localScale.y,0);
		
		
		// The basket's height becomes 80% of the area above the banner, and xScale cancels the
		// parent's unequal x and y scaling so the icon keeps its proportions.
		float sizeInPixels = (visible * 0.8f)/this.basket.GetComponent<SpriteRenderer>().bounds.size.y;
		float xScale = sizeInPixels * this.transform.localScale.y / this.transform.localScale.x;
		
		basket.transform.localScale = new Vector3(xScale,sizeInPixels,1);
	}
	
	public void SetActive(bool active)
	{
		if(active)
		{
			basketRenderer.color = activeColor;
		}
		else
		{
			basketRenderer.color = baseBasketColor;
		}
	}
}
