using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// This class solves the issue of the EventSystem having a pixeldragtreshold of 2
// This does not work well for 'fat' fingers, solution is to set it to a factor dpi/30
public class SetDragTreshold : MonoBehaviour 
{
    public Text message; //only for testing on device
	// Use this for initialization
	void Start () 
	{
		// Screen.dpi is 0 when unknown, which keeps the default threshold; 300 dpi gives 10
		// pixels.
		if (Screen.dpi > 0)
        	gameObject.GetComponent<EventSystem>().pixelDragThreshold 
            = Mathf.RoundToInt(Screen.dpi/30);
	
	}

	void Update(){
	}
}
