using UnityEngine;

public class StampScale : MonoBehaviour {


	/// <summary>
	/// Public so the Inspector can set it; this class never reads it.
	/// </summary>
	public float ScaleFactor;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		
	}
}
