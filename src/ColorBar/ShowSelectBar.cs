/*
 * Keeps at most one of the color bar and stamp bar up through two Animator bools, starting with
 * the color bar raised.
 */
using UnityEngine;

public class ShowSelectBar : MonoBehaviour {
    

	// Use this for initialization
	void Start () {
		this.gameObject.GetComponent<Animator>().SetBool("ColorBarUp", true);
		this.gameObject.GetComponent<Animator>().SetBool("StampBarUp", false);
	}

	/// <summary>
	/// Matching is exact and case sensitive; any other string leaves both bools unchanged.
	/// </summary>
	public void DoShowBar(string bar)
    {
		if (bar == "colorbar") { 
		this.gameObject.GetComponent<Animator>().SetBool("ColorBarUp", true);
		this.gameObject.GetComponent<Animator>().SetBool("StampBarUp", false);
		}
		if (bar == "stampbar")
		{
		this.gameObject.GetComponent<Animator>().SetBool("StampBarUp", true);
		this.gameObject.GetComponent<Animator>().SetBool("ColorBarUp", false);
		}
		// "alldown" lowers both bars.
		if (bar == "alldown")
		{
		this.gameObject.GetComponent<Animator>().SetBool("ColorBarUp", false);
		this.gameObject.GetComponent<Animator>().SetBool("StampBarUp", false);
		}
		    
    }

    
	
}
