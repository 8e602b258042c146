using UnityEngine;
using UnityEngine.UI;

public class SetSliderFromScrollRect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetValue(Vector2 ScrollRectPosition) {
		// Simple theme drives the slider from the vertical scroll position, other themes from the
		// horizontal one.
		if (SettingsTheme.IsSimpleTheme)
			gameObject.GetComponent<Slider> ().value = ScrollRectPosition.y;
		else
			gameObject.GetComponent<Slider> ().value = ScrollRectPosition.x;
	}

}
