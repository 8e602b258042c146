/*
 * Copies a button's sprite onto a preview image and manages its tint: choosing "rainbow" forces
 * white and remembers the last non-white tint, and choosing any other source restores that tint if
 * the preview is white.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetExampleLineTexture : MonoBehaviour
{

	private Color prevColor;

	void Start() {
		
	}

	void Update() {

	}

	public void setLineWidth(float width) {
		// Only the height changes; the current width is kept.
		gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, width);
	}

	public void setTexture(GameObject srcObject) {
		gameObject.GetComponent<Image>().sprite = srcObject.GetComponent<Image>().sprite;

		// prevColor to get back last used color from color, other than white
		if (srcObject.name == "rainbow") {
			// A white tint is not stored, so switching rainbow twice keeps the earlier color.
			if (gameObject.GetComponent<Image>().color != Color.white) {
				prevColor = gameObject.GetComponent<Image>().color;
			}
			gameObject.GetComponent<Image>().color = Color.white;
		}
		else {
			if (gameObject.GetComponent<Image>().color == Color.white) {
				// If no tint was ever stored, prevColor is the default (0,0,0,0), so the preview
				// turns fully transparent.
				gameObject.GetComponent<Image>().color = prevColor;

			}
		}
	}
}
