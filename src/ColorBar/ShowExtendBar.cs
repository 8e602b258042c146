/*
 * Drives the extend bar, which shows one of three selectors (stamp size, line style or color tint)
 * and moves through its Animator's "Up" and "UpFast" bools. isShown and currentMode record what is
 * open, so the toggle methods close the bar when the same mode is already open and otherwise
 * switch to it. The tint selector opens with "UpFast" and has no toggle; SetShown clears both
 * bools. The tint buttons are colored from one base color, light to dark in child order.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public enum ExtendBarModes{
	line, stamp, color
}


public class ShowExtendBar : Singleton<ShowExtendBar> {

	private bool isShown = false;
	/// <summary>
	/// Defaults to line, the first enum member, until a show call sets it.
	/// </summary>
	private ExtendBarModes currentMode;

	[SerializeField]
	private GameObject stampSizeSelector;
	[SerializeField]
	private GameObject lineStyleSelector;
	[SerializeField]
	private GameObject colorTintSelector;
	[SerializeField]
	private GameObject colorTintSelectorButtonContainer;
	[SerializeField]
	private Animator extendbarAnimator;

	private Color currentColorOfTintSelector;

	public bool IsShown{
		get{
			return isShown;
		}
		set{
			isShown = value;
		}
	}

	public Color CurrentColorOfTintSelector{
		get{
			return currentColorOfTintSelector;
		}
	}


	

	public void SetShown(bool Shown){ //meant to be _only_ for extendbarupdown, only to put it down
		extendbarAnimator.SetBool("Up", Shown);
		extendbarAnimator.SetBool("UpFast", Shown);
        IsShown = Shown;
	}

    public bool IsColorTintSelectorActive()
    {
        return colorTintSelector.activeSelf;
    }

	/// <summary>
	/// The false branch clears only "Up"; selectors, mode and "UpFast" stay as they are.
	/// </summary>
	public void ShowExtendBarLine(bool doShow){
		//Stamps canvas doshow = false
		//Lines canvas doshow = true

		if(doShow == true){
			stampSizeSelector.SetActive(false);
			lineStyleSelector.SetActive(true);
			colorTintSelector.SetActive(false);
			extendbarAnimator.SetBool("Up", true);
            IsShown = true;
            currentMode = ExtendBarModes.line;
		}else{
			extendbarAnimator.SetBool("Up", false);
            IsShown = false;
        }
	}

	public void ToggleExtendBarLine(){
		// Pressing the line toggle while the stamp or color mode is open switches to lines instead
		// of closing.
		if(isShown && currentMode == ExtendBarModes.line ){
			extendbarAnimator.SetBool("Up", false);
			IsShown = false;
		}else{
			stampSizeSelector.SetActive(false);
			lineStyleSelector.SetActive(true);
			colorTintSelector.SetActive(false);
			extendbarAnimator.SetBool("Up", true);
            IsShown = true;
            currentMode = ExtendBarModes.line;
        }
	}

    
    public void ShowExtendBarStamp(bool doShow) {
		//Stamps canvas doshow = true
		//Lines canvas doshow = false
		
		if(doShow == true){
			stampSizeSelector.SetActive(true);
			lineStyleSelector.SetActive(false);
			colorTintSelector.SetActive(false);
			extendbarAnimator.SetBool("Up", true);
            IsShown = true;
            currentMode = ExtendBarModes.stamp;
		}else{
		   	extendbarAnimator.SetBool("Up", false); 
            IsShown = false;
		}
	}

	public void ToggleExtendBarStamp(){
        // Same logic as the line toggle, keyed on stamp mode.
        if (isShown && currentMode == ExtendBarModes.stamp)
        {
			extendbarAnimator.SetBool("Up", false);
			IsShown = false;
        }else{
			stampSizeSelector.SetActive(true);
			lineStyleSelector.SetActive(false);
			colorTintSelector.SetActive(false);
			extendbarAnimator.SetBool("Up", true);
			IsShown = true;
			currentMode = ExtendBarModes.stamp;
		}
	}

	/// <summary>
	/// A false argument changes nothing; closing goes through SetShown or handleToolButton.
	/// </summary>
	public void ShowExtendBarColor(bool buttonActivated){
		if(buttonActivated){		
			stampSizeSelector.SetActive(false);
			lineStyleSelector.SetActive(false);
			colorTintSelector.SetActive(true);
			extendbarAnimator.SetBool("UpFast", true);
			IsShown = true;
			currentMode = ExtendBarModes.color;
			}
	}


	//placed on buttons for extendbar. function: make extendbar closed if button gets pressed
    public void handleToolButton(bool buttonActivated){
        if (buttonActivated)
        {
			SetShown(false);
        }
    }

    //retrieves colors
    public void SetColorsOfColorTintPicker(GameObject primaryColorObject)
    {
        // The color is stored before the tints are built so CurrentColorOfTintSelector matches
        // them.
        currentColorOfTintSelector = primaryColorObject.GetComponent<Image>().color;
        
        SetColorsOfColorTintPicker(primaryColorObject.GetComponent<Image>().color);
    }


    //called from setcolorofcolortintpicker, and also from changecolorbuttontints script
    public void SetColorsOfColorTintPicker(Color baseColor)
    {
        // lerpValue starts at 0.1 and grows by 0.15 per child: 0.1, 0.25, 0.4 and so on, so early
        // children blend from white toward the base color.
        float lerpValue = 0.1f;
        foreach (Transform child in colorTintSelectorButtonContainer.transform)
        {
            // set light tints of button
            if (lerpValue < 1)
            {
                // Pure grays (r, g and b exactly equal) make the first button white instead of a
                // faint gray.
                if (baseColor.r == baseColor.b && baseColor.r == baseColor.g && lerpValue == 0.1f){ // if gray, make color white
					child.gameObject.GetComponent<Image>().color = Color.white;
				}else{
                 child.gameObject.GetComponent<Image>().color = Color.Lerp(Color.white, baseColor, lerpValue);
				}
            }
            // set dark tint of button
            else if (lerpValue > 1)
            { // if gray, make color black
                if (baseColor.r == baseColor.b && baseColor.r == baseColor.g && lerpValue > 1.74f)
                {
                    child.gameObject.GetComponent<Image>().color = Color.black;

                }
                else
                {
                    // Past 1 the offset darkens: a value of 1.15 blends 0.2 of the way to black;
                    // Color.Lerp clamps, so values at or above 1.95 give black.
                    child.gameObject.GetComponent<Image>().color = Color.Lerp(baseColor, Color.black, lerpValue - 0.95f);
                }
            }else{ //lerpvalue = 1
                child.gameObject.GetComponent<Image>().color = baseColor;
            }

            lerpValue += 0.15f;

        }

    }

}
