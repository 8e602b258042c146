/*
 * Builds the stamp picker by loading every asset under the Theme and Common stamp folders,
 * widening the panel to fit them, and adding one button per sprite, cloned from a template.
 * Sprites named in Stamporder.sortedStamps come first, in that list's order; loadedStamps records
 * them so the second pass adds only the remaining sprites, in load order. Finally all four preview
 * images get the starting stamp and the drawer is given stamp2's object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InitStamps : MonoBehaviour {

	public GameObject StampsPanel;
	public GameObject StampButtonTemplate;
	public Image stamp1;
	public Image stamp2;
	public Image stamp3;
	public Image stamp4;
	public StampDrawer stampDrawer;


	public Sprite firstSelectedStamp;
	public Vector3 stampScale = new Vector3(0.8f, 0.8f, 0.8f);

	private System.Collections.Generic.Dictionary<string, bool> loadedStamps = new System.Collections.Generic.Dictionary<string, bool>();

	void Start() {

		// Theme assets are copied into the front of SpritesLoaded and Common assets after them, so
		// a Theme sprite is met before a Common one in both passes.
		Object[] SpritesTheme = Resources.LoadAll("Stampsheet/Theme");
		Object[] SpritesCommon = Resources.LoadAll("Stampsheet/Common");
		Object[] SpritesLoaded = new Object[SpritesCommon.Length+SpritesTheme.Length];

        for (int i = 0; i <= SpritesTheme.Length - 1; i++)
        {
			SpritesLoaded[i] = SpritesTheme[i];
        }
        for (int i = 0; i <= SpritesCommon.Length - 1; i++)
        {
			SpritesLoaded[i + SpritesTheme.Length] = SpritesCommon[i];
        }


		// Width is the Sprite count times 0.8 of the panel height, so 10 sprites on a 100-high
		// panel set the right offset to 800.
		StampsPanel.GetComponent<RectTransform>().offsetMax = new Vector2(System.Array.FindAll(SpritesLoaded, o => o is Sprite).Length * StampsPanel.GetComponent<RectTransform>().rect.height * 0.8f, StampsPanel.GetComponent<RectTransform>().rect.height);
		
		// Looping over sortedStamps on the outside makes sibling order follow the sorted list
		// rather than load order.
		for(int i = 0 ; i< Stamporder.sortedStamps.Length; i++){
			foreach (Object f in SpritesLoaded)
			{
				if (f.GetType() == typeof(Sprite) && f.name == Stamporder.sortedStamps[i]){
					GameObject newElement = Instantiate(StampButtonTemplate);
					newElement.name = f.name;
					Sprite selectedSprite = f as Sprite;
					newElement.GetComponent<Image>().sprite = selectedSprite;
					newElement.transform.parent = StampsPanel.transform;
					newElement.SetActive(true);
					newElement.GetComponent<RectTransform> ().localScale = stampScale;
                    // Dictionary.Add throws if the same name is added twice, for example a name
                    // listed twice in sortedStamps or a sprite name present in both folders.
                    loadedStamps.Add(selectedSprite.name,true);
				}
			}
		}

		// Any sprite whose name was not recorded above is appended after the sorted buttons.
		foreach (Object f in SpritesLoaded)
		{
				if (f.GetType() == typeof(Sprite) && !loadedStamps.ContainsKey(f.name)){
					GameObject newElement = Instantiate(StampButtonTemplate);
					newElement.name = f.name;
					Sprite selectedSprite = f as Sprite;
					newElement.GetComponent<Image>().sprite = selectedSprite;
					newElement.transform.parent = StampsPanel.transform;
					newElement.SetActive(true);
					newElement.GetComponent<RectTransform> ().localScale = stampScale;
				}
			} 

		stamp1.sprite = firstSelectedStamp;
		stamp2.sprite = firstSelectedStamp;
		stamp3.sprite = firstSelectedStamp;
		stamp4.sprite = firstSelectedStamp;
		// stamp2's object is handed to the drawer as StampMother.
		stampDrawer.StampMother = stamp2.gameObject;

	}

	private void Update() {
	}
}
