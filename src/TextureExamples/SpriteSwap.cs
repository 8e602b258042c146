/*
 * Switches an Image between an active and an inactive sprite and color. SetActive can ask for a
 * revert when the app loses focus, and SetActiveSomeFrames shows the active look for a set number
 * of frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteSwap : MonoBehaviour {
	
	[SerializeField]
	private Sprite inActiveSprite;
	
	[SerializeField]
	private Sprite activeSprite;
	
	[SerializeField]
	private Color inactiveColor;
	
	[SerializeField]
	private Color activeColor;
    
    /// <summary>
    /// Once set, this stays set after SetInActive; only a later SetActive(false) clears it.
    /// </summary>
    bool setInactiveOnLoseFocus = false;
    void OnApplicationFocus(bool focusStatus)
    {
        if (setInactiveOnLoseFocus && !focusStatus)
        {
           SetInActive();
        }
    }

	public void SetActive(bool setInactiveOnFocusLose){
		gameObject.GetComponent<Image>().sprite = activeSprite;
		gameObject.GetComponent<Image>().color = activeColor;
        setInactiveOnLoseFocus = setInactiveOnFocusLose;

    }

	public void SetInActive() {
		gameObject.GetComponent<Image>().sprite = inActiveSprite;
		gameObject.GetComponent<Image>().color = inactiveColor;
	}

    public System.Collections.IEnumerator SetActiveSomeFrames(int noOfFrames)
    {
        SetActive(true);
        yield return null;
        // The first yield plus noOfFrames - 1 more give noOfFrames frames: 3 gives three, while 0
        // or 1 gives one.
        for (int i = 1; i < noOfFrames; i++)
        {
            yield return null;
        }
        SetInActive();
    }

}
