using UnityEngine;

// A thumbnail in the colouring page list or in the gallery; its buttons call the public On..Click methods.
public class ColoringPageThumbnail : MonoBehaviour
{
	// the thumbnail whose share, delete or puzzle button was pressed last
	public static ColoringPageThumbnail activeThumbnail;

	public string ColoringPageName;
	public bool IsColoringPage = false;
	public bool IsSavedDrawing = false;
	public bool IsCreatedMandala = false;
	public bool IsMysteryColoringPage = false;

	[SerializeField] private GameObject lockImage;
	private bool isLocked = false;

	public bool IsLocked
	{
		get { return isLocked; }
		set
		{
			isLocked = value;
			if (lockImage != null)
			{
				lockImage.SetActive(value);
			}
		}
	}

	// click feedback while the page loads
	public void ShowClick()
	{
		transform.localScale = new Vector3(0.9f, 0.9f, 1f);
	}

	public void ResetClick()
	{
		transform.localScale = Vector3.one;
	}

	public void OnClick()
	{
		if (IsSavedDrawing)
		{
			Singleton<Coloring>.Instance.loadKleurplaatFromImage(this);
		}
		else
		{
			Singleton<ColoringPageStore>.Instance.TryLoadingColoringPage(this);
		}
	}

	// mode: all, face, mail, twit, whatsapp
	public void OnShareClick(string mode)
	{
		activeThumbnail = this;
#if UNITY_ANDROID
		SocialManager.instance.ShareImageFromGallery(mode);
#endif
	}

	public void OnDeleteClick()
	{
		activeThumbnail = this;
		InitColoringpageIndex.instance.DeleteSavedDrawingFromGallery();
	}

	public void OnPuzzleClick()
	{
		activeThumbnail = this;
		FindObjectOfType<Puzzle>().puzzleFromGallery(this);
	}
}
