/*
 * Manages the pencil colour bar: choosing primary colours, the tint selector, a history of custom
 * colours, the rainbow pencil and the scroll positions, with behaviour split by
 * SettingsTheme.IsSimpleTheme. Custom colours are clones of motherHistoryPencil named CustomColor,
 * placed first in the history container. Each new one widens coloringPencilsContainer by 53 and
 * each removal narrows it by 53, and toggling the rainbow pencil does the same. Pencils are
 * pressed through pushUpOnNextFrame, which calls PushDown.doPush after a short delay.
 * SaveColorHistory and LoadColorHystory keep the custom colours per colouring page in PlayerPrefs
 * as comma-separated RGBA hex, and loading rebuilds them in the saved order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class ComplexColorbar : Singleton <ComplexColorbar>{
	[SerializeField]											GameObject rainbowPencil;
	[SerializeField]                                            GameObject coloringPencilsContainer;
	[SerializeField]                                            GameObject historyPencilsContainer;
	[SerializeField]                                            GameObject startColorPencil;
	[SerializeField]                                            GameObject motherHistoryPencil;
	[SerializeField]                                            Animator historyPrimaryColorsAnimator;
    [SerializeField]                                            LineDrawer lineDrawObject;
	[SerializeField]                                            ScrollRect pencilScrollRect;
	[SerializeField]                                            ScrollRect historyScrollRect;
	/// <summary>
	/// This offset is added to or subtracted from the normalized horizontal scroll position when
	/// the rainbow pencil appears or disappears, to make up for the 53-unit width change.
	/// </summary>
	[SerializeField]                                            float verspringingScrollrectBijVerwijderingRainbow;	//=-0.1 bij delta van 35, =-0.06 bij delta van 40, (0.1~ * deltaSize)
	/// <summary>
	/// Last recorded horizontal normalized position of pencilScrollRect, restored by
	/// RebuildColorBar and ActivateRainbowTool.
	/// </summary>
	public float ColorScrollPosition;
    /// <summary>
    /// Set once ShowColorScrollExample has run, so the demo scroll plays only once per instance.
    /// </summary>
    private bool ColorScrollShown;
    /// <summary>
    /// True once the current colour is in the history. It is cleared when a primary colour opens
    /// the tint picker, on reset, and on save in the simple theme.
    /// </summary>
    private bool colorAlreadyAddedToHistory;

	public bool ColorAlreadyAddedToHistory {
		get {return colorAlreadyAddedToHistory;}
	}

	/// <summary>
	/// In the simple theme a pencil opens the tint picker, unless the picker is already open with
	/// that pencil's colour; in that case the tap closes the bar. Other themes just switch the
	/// colour.
	/// </summary>
	public void SelectPrimaryColor(GameObject pencil) {
		if(SettingsTheme.IsSimpleTheme && (
			(Singleton<ShowExtendBar>.Instance.CurrentColorOfTintSelector != pencil.GetComponent<Image>().color) ||
			!Singleton<ShowExtendBar>.Instance.IsShown || (
				Singleton<ShowExtendBar>.Instance.IsShown && !Singleton<ShowExtendBar>.Instance.IsColorTintSelectorActive()))) {

			Singleton<ShowExtendBar>.Instance.SetColorsOfColorTintPicker(pencil);
			Singleton<ShowExtendBar>.Instance.ShowExtendBarColor(true);
			colorAlreadyAddedToHistory = false;
			DrawerMain.instance.ChangeCurColor (pencil);
		} else if(SettingsTheme.IsSimpleTheme) {
			Singleton<ShowExtendBar>.Instance.SetShown(false);
		} else {
			DrawerMain.instance.ChangeCurColor (pencil);
		}
	}

	/// <summary>
	/// Picking a tint sets the colour, closes the bar and records the colour in the history.
	/// </summary>
	public void SelectNewColorFromTintSelector(GameObject colorButton) {
		DrawerMain.instance.ChangeCurColor (colorButton);
		Singleton<ShowExtendBar>.Instance.SetShown (false);
		AddColorToHystory (colorButton.GetComponent<Image> ().color);
		colorAlreadyAddedToHistory = true;
    }

	public void SelectNewColorFromHistory(GameObject colorButton) {
		DrawerMain.instance.ChangeCurColor(colorButton);
	}

	public void AddColorToHystory(Color color) {
		bool colorExistsInHistory = false;
		colorAlreadyAddedToHistory = true;

		// Only an existing CustomColor pencil with an equal colour counts as a duplicate. The
		// first match is pressed and, in the simple theme, moved to the front instead of adding a
		// new pencil.
		foreach (var pencil in historyPencilsContainer.GetComponentsInChildren<PushDown>()) {
			if(color == pencil.gameObject.GetComponent<Image>().color && pencil.gameObject.name == "CustomColor") {
				StartCoroutine(pushUpOnNextFrame(pencil.gameObject));
				if(SettingsTheme.IsSimpleTheme) {
					pencil.transform.SetAsFirstSibling();
				}
				colorExistsInHistory = true;
				break;
			}
		}
		if (!colorExistsInHistory) {
			GameObject motherPencil = Instantiate(motherHistoryPencil);
			motherPencil.SetActive(true);
			motherPencil.name = "CustomColor";
			// Assigning transform.parent keeps the world scale, which is why localScale is reset
			// to 1 below.
			motherPencil.transform.parent = historyPencilsContainer.transform;
			motherPencil.transform.SetAsFirstSibling ();
			motherPencil.GetComponent<Image>().color = color;
			motherPencil.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
            StartCoroutine (pushUpOnNextFrame(motherPencil));

		    // Width grows by 53 for each new pencil; ResetColorBar shrinks it by the same amount
		    // for each removed pencil.
		    coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta = new Vector2 (coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta.x + 53, coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta.y);
		}

        // The first call records the position before the scroll reset and the second records it
        // after, so ColorScrollPosition ends at the new position.
        RegisterColorScrollPosition();
		if(!SettingsTheme.IsSimpleTheme) {
			pencilScrollRect.horizontalNormalizedPosition = 0f;
		} else
			historyScrollRect.horizontalNormalizedPosition = 0f;

		RegisterColorScrollPosition();
	}
	
	public void ResetColorBar() {
		if(SettingsTheme.IsSimpleTheme) {
			// Destroy takes effect at the end of the frame, so the loop still sees every pencil it
			// found.
			foreach (var pencil in historyPencilsContainer.GetComponentsInChildren<PushDown>()) {
				if(pencil.gameObject.name == "CustomColor") {
					Destroy(pencil.gameObject);
					coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta = new Vector2 (coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta.x - 53, coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta.y);
				}
			}
			colorAlreadyAddedToHistory = false;
		} else {
			foreach (var pencil in coloringPencilsContainer.GetComponentsInChildren<PushDown>()) {
				if(pencil.gameObject.name == "CustomColor") {
					Destroy(pencil.gameObject);
					coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta = new Vector2 (coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta.x - 53, coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta.y);
				}
			}
		}

		// Both themes fall back to startColorPencil, but only the non-simple theme presses it
		// visually.
		DrawerMain.instance.ChangeCurColor (startColorPencil);

		if(!SettingsTheme.IsSimpleTheme) {
			StartCoroutine (pushUpOnNextFrame(startColorPencil));
		}
		pencilScrollRect.horizontalNormalizedPosition = 0f;
        ColorScrollPosition = 0f;
	}
	
	public void RebuildColorBar() {
		coloringPencilsContainer.SetActive (true);
		if(!SettingsTheme.IsSimpleTheme)
			historyPrimaryColorsAnimator.SetBool ("showPrimary", false);
        // When the rainbow is in use in line mode, the rainbow pencil is pressed. In erase or
        // stamp mode no pencil is pressed. Otherwise every active pencil matching the current
        // colour is pressed and the stored scroll position is restored.
        if (lineDrawObject.UseRainbow && DrawerMain.instance.ActiveDrawingMode == DrawingModes.line) {
			StartCoroutine (pushUpOnNextFrame (rainbowPencil));
			pencilScrollRect.horizontalNormalizedPosition = 0f;
        } else if (DrawerMain.instance.ActiveDrawingMode != DrawingModes.erase && DrawerMain.instance.ActiveDrawingMode != DrawingModes.stamp) {
			foreach (var pencil in coloringPencilsContainer.GetComponentsInChildren<PushDown>()) {
				if (pencil.gameObject.GetComponent<Image>().color == DrawerMain.instance.CurColor && pencil.isActiveColor) {
					StartCoroutine (pushUpOnNextFrame (pencil.gameObject));
				}
			}
			if(!SettingsTheme.IsSimpleTheme) {
				pencilScrollRect.horizontalNormalizedPosition = ColorScrollPosition;
			}
        }
    }

	public void ToggleHistoryPrimaryColorbar() {
		if(!SettingsTheme.IsSimpleTheme) {
			historyPrimaryColorsAnimator.SetBool ("showPrimary", !historyPrimaryColorsAnimator.GetBool ("showPrimary"));
			Singleton<ShowExtendBar>.Instance.SetShown (false);
		}
    }

    public void RegisterColorScrollPosition() {
    	ColorScrollPosition = pencilScrollRect.horizontalNormalizedPosition;
    }

    /// <summary>
    /// Each CustomColor pencil becomes 8 hex digits in R, G, B, A order, in child order, so red
    /// then blue gives FF0000FF,0000FFFF once the trailing comma is removed.
    /// </summary>
    public void SaveColorHistory (string coloringPageName) {
        string colors = string.Empty;
        Color32 tempColor;
        if (SettingsTheme.IsSimpleTheme) {
	        foreach (var pencil in historyPencilsContainer.GetComponentsInChildren<PushDown>()) {
				if(pencil.gameObject.name == "CustomColor") {
		            tempColor = pencil.gameObject.GetComponent<Image>().color;
		            colors += tempColor.r.ToString("X2");
		            colors += tempColor.g.ToString("X2");
		            colors += tempColor.b.ToString("X2");
				    colors += tempColor.a.ToString("X2");
		            colors += ",";
				}
	        }
			colorAlreadyAddedToHistory = false;
	    } else {
	    	foreach (var pencil in coloringPencilsContainer.GetComponentsInChildren<PushDown>()) {
				if(pencil.gameObject.name == "CustomColor") {
		            tempColor = pencil.gameObject.GetComponent<Image>().color;
		            colors += tempColor.r.ToString("X2");
		            colors += tempColor.g.ToString("X2");
		            colors += tempColor.b.ToString("X2");
				    colors += tempColor.a.ToString("X2");
		            colors += ",";
				}
        	}
	    }
        // With no custom colours, the saved key is removed rather than left holding an old list.
        if (colors.Length < 1) {
            PlayerPrefs.DeleteKey(coloringPageName + "-colorhystory");
            return;
        }

        colors = colors.Substring(0, colors.Length - 1);
		if (colors.Length > 1)
            PlayerPrefs.SetString(coloringPageName + "-colorhystory", colors);
		Debug.Log ("Colors saved: " + PlayerPrefs.GetString(coloringPageName + "-colorhystory"));
    }

    public void LoadColorHystory(string coloringPageName) {
        if (PlayerPrefs.HasKey(coloringPageName + "-colorhystory")) {
            char[] delimiterChars = { ',' };
            string[] colors = PlayerPrefs.GetString(coloringPageName + "-colorhystory").Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
            // The saved order runs front to back, and AddColorToHystory puts each colour first.
            // Adding the last saved colour first therefore leaves the first saved colour at the
            // front: FF0000FF,0000FFFF adds blue, then red, and red ends up first.
            Array.Reverse(colors);// Reversed to make sure color history is correct.
            Color usedColor = Color.white;
            foreach (var color in colors) {
                // Each entry must hold at least 8 hex digits: a shorter entry makes Substring
                // throw, and non-hex text makes int.Parse throw.
                usedColor.r = int.Parse(color.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / 255.0f;
                usedColor.g = int.Parse(color.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / 255.0f;
                usedColor.b = int.Parse(color.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 255.0f;
                usedColor.a = int.Parse(color.Substring(6, 2), System.Globalization.NumberStyles.HexNumber) / 255.0f;
                AddColorToHystory(usedColor);
            }
            // The current colour becomes the last colour added, which is the first saved one.
            DrawerMain.instance.ChangeCurColor(usedColor);
        }
    }

    public void ActivateRainbowTool(bool boolActive) {
		if (SettingsTheme.IsSimpleTheme)
			return;
		
		// When the rainbow is not in use, the stored scroll position is restored before it is
		// measured below.
		if (!lineDrawObject.UseRainbow)
            pencilScrollRect.horizontalNormalizedPosition = ColorScrollPosition;

        // Measured before the width changes, so the removal branch knows whether the bar was
        // scrolled to its start.
        bool scrollIsAtSidebar = pencilScrollRect.normalizedPosition.x < 0.01f;
        // Each branch acts only on a real change of the rainbow pencil's active state, so repeated
        // calls never change the width twice.
        if (boolActive && !rainbowPencil.activeSelf) {
            rainbowPencil.SetActive(true);
			coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta = new Vector2 (coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta.x + 53, coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta.y);
            // At or below 0.02 the position is left where it is.
            if (pencilScrollRect.normalizedPosition.x > 0.02f) {
                pencilScrollRect.normalizedPosition = new Vector2(pencilScrollRect.normalizedPosition.x + verspringingScrollrectBijVerwijderingRainbow, pencilScrollRect.normalizedPosition.y);
		        RegisterColorScrollPosition();
			}
        } else if (!boolActive && rainbowPencil.activeSelf) {
            rainbowPencil.SetActive(false);
			coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta = new Vector2 (coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta.x - 53, coloringPencilsContainer.GetComponent<RectTransform> ().sizeDelta.y);
			if (scrollIsAtSidebar) {
                pencilScrollRect.normalizedPosition = new Vector2(0f, pencilScrollRect.normalizedPosition.y);
			} else {
                pencilScrollRect.normalizedPosition = new Vector2(pencilScrollRect.normalizedPosition.x - verspringingScrollrectBijVerwijderingRainbow, pencilScrollRect.normalizedPosition.y);
                RegisterColorScrollPosition();
			}
        }
    }

    /// <summary>
    /// Activates the container at once, then waits 0.2 seconds of scaled time before pressing; a
    /// pencil destroyed or hidden in the meantime is skipped.
    /// </summary>
    IEnumerator pushUpOnNextFrame(GameObject pencilPushed) {
	    coloringPencilsContainer.SetActive (true);
        yield return new WaitForSeconds(0.2f);
		if(pencilPushed != null && pencilPushed.activeSelf) {
			pencilPushed.GetComponent<PushDown>().doPush();
	    }
	}

    /// <summary>
    /// Coroutine that runs only the first time. It jumps the pencil bar to a theme-specific
    /// position and flings it with a horizontal velocity of 1400 under a temporary deceleration,
    /// then sets deceleration back to 0.08 two seconds later.
    /// </summary>
    public IEnumerator ShowColorScrollExample() {
		if (!ColorScrollShown) {
			if (SettingsTheme.IsSimpleTheme) {
				yield return new WaitForSeconds (0.2f);
				pencilScrollRect.normalizedPosition = new Vector2 (0.9f, 0f);
				pencilScrollRect.decelerationRate = 0.3f;
				yield return new WaitForSeconds (0.3f);
				pencilScrollRect.velocity = new Vector2 (1400f, 0f);
			} else {
				yield return new WaitForSeconds (0.1f);
				pencilScrollRect.normalizedPosition = new Vector2 (0.4f, 0f);
				pencilScrollRect.decelerationRate = 0.7f;
				yield return new WaitForSeconds (0.3f);
				pencilScrollRect.velocity = new Vector2 (1400f, 0f);
			}
			ColorScrollShown = true;
			yield return new WaitForSeconds (2f);
			pencilScrollRect.decelerationRate = 0.08f; // normal declerationValue
		}
    }
}
