using UnityEngine;
using UnityEngine.UI;

public class showDPI : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Screen.dpi is 0 when the platform cannot report it.
		gameObject.GetComponent<Text>().text = Screen.dpi+ " DPI";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
