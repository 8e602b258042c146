/*
 * Shows a float in a Text using the float's default ToString format.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderToText : MonoBehaviour {
	
	[SerializeField]
	private Text textComponent;
	
	public void SetText(float text)
    {
		textComponent.text = text.ToString();
    }
	
    
}
