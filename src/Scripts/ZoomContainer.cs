/*
 * Pans and pinch-zooms the object it sits on, holding the uniform scale between 1 and 6 and
 * keeping its edges beyond the screen width and the canvas height. A pinch needs
 * SetStartMultitouchValues at the start of the gesture, which records the scale, finger distance
 * and midpoint offset, and then Zoom calls, which act only while Zooming is true. A drag needs
 * SetStartDragingPosition, then HandleSingleFingerDraging. Y values are taken relative to
 * CanvasBackground's CanvasMinY, and every change raises OnZoomChanged.
 */
using UnityEngine;

public class ZoomContainer : Singleton<ZoomContainer>
{

    public delegate void onZoomChanged();

    /// <summary>
    /// World position recorded by ResetZoom; OffsetToStartPosition measures the current pan from
    /// it.
    /// </summary>
    private Vector3 startPosition;
    private Vector3 startZoomContainerScale;

    private Vector3 startAverageFingerPosition;
    private Vector3 startVectorFingersToZoomContainerPosition;

    private Vector3 startVectorSingleFingerToZoomContainerPosition;

    private float startDistanceBetweenFingers;
    private bool zooming = false;

    public Vector3 centerPosition;

    public onZoomChanged OnZoomChanged;

    public Vector3 StartPosition
    {
        get
        {
            return startPosition;
        }
    }

    public Vector3 OffsetToStartPosition
    {
        get
        {
            return transform.position - startPosition;
        }
    }

    public bool Zooming
    {
        get
        {
            return zooming;
        }
        set
        {
            zooming = value;
        }
    }

    public Vector3 CenterPosition
    {
        get
        {
            return centerPosition;
        }
    }

    void Start()
    {
        ResetZoom();
    }

    public void SetStartMultitouchValues(Vector3 Finger1, Vector3 Finger2)
    {
		startZoomContainerScale = transform.localScale;
        startDistanceBetweenFingers = Vector3.Distance(Finger1, Finger2);
		// Subtracting CanvasMinY puts the finger midpoint into the same y frame as the container's
		// local position.
		startAverageFingerPosition = Vector3.Lerp(Finger1, Finger2, 0.5f) - new Vector3(0f, CanvasBackground.Instance.CanvasMinY, 0f); 
        startVectorFingersToZoomContainerPosition = transform.localPosition - startAverageFingerPosition;
    }

	public void Zoom(Vector3 Finger1, Vector3 Finger2)
    {
		if (zooming) { 
		    // Example: start distance 200, current 300 gives a factor of 1.5, so a start scale of
		    // 2 becomes 3.
		    float scaleFactor = Vector3.Distance(Finger1, Finger2) / startDistanceBetweenFingers;	
		    transform.localScale = startZoomContainerScale * scaleFactor;

		    // kijk of hij niet te groot of te klein zijn
			if (transform.localScale.x < 1f) 
			{
				transform.localScale = new Vector3(1f, 1f, 1f);
			}
		    if (transform.localScale.x > 6f)
		    {
				transform.localScale = new Vector3(6f, 6f, 6f);
				// At the cap the gesture gets a new baseline, so bringing the fingers closer
				// shrinks the view from 6 at once.
				SetStartMultitouchValues(Finger1, Finger2); // "reset" multitouch values
		    }

		    // Recomputed from the clamped scale so the offset matches it; clamped to 1 from a
		    // start of 2, the factor is 0.5.
		    scaleFactor = transform.localScale.x / startZoomContainerScale.x;	
		    // Keeps the content point that was under the fingers' midpoint at the start still
		    // under it.
		    transform.localPosition = Vector3.Lerp(Finger1, Finger2, 0.5f) - new Vector3(0f, CanvasBackground.Instance.CanvasMinY, 0f) + startVectorFingersToZoomContainerPosition * scaleFactor;
		    KeepWithinScreenBorders();

		    if (OnZoomChanged != null)
		        OnZoomChanged();			    
        }
    }

    public void ResetZoom()
    {
        // Centres the container horizontally on the screen and vertically in the canvas height, at
        // scale 1.
        transform.localPosition = new Vector3(Screen.width / 2f, CanvasBackground.Instance.CanvasHeight / 2f, 0f);
        transform.localScale = new Vector3(1f, 1f, 1f);
        startPosition = transform.position;

        if (OnZoomChanged != null)
            OnZoomChanged();
    }

    public void SetStartDragingPosition(Vector3 FingerPosition)
    {
        startVectorSingleFingerToZoomContainerPosition = FingerPosition - transform.localPosition;
    }

    public void HandleSingleFingerDraging(Vector3 FingerPosition)
    {
        transform.localPosition = FingerPosition - startVectorSingleFingerToZoomContainerPosition;
        KeepWithinScreenBorders();

        if (OnZoomChanged != null)
            OnZoomChanged();
    }

    /// <summary>
    /// Treats the container as Screen.width by CanvasHeight times scale.x, centred on
    /// localPosition. Example with width 1000 and scale 2: the half-width is 1000, so x = 1100
    /// gives a left edge of 100 &gt; 0 and x snaps to 1000. At scale 1 the checks pin the container
    /// to the centre.
    /// </summary>
    private void KeepWithinScreenBorders()
    {
        if (zoomContainerMinX() > 0f)
        {
            transform.localPosition = new Vector3(transform.localScale.x * Screen.width/2f, transform.localPosition.y, transform.localPosition.z);
        }
        if (zoomContainerMinY() > 0f)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, CanvasBackground.Instance.CanvasHeight * transform.localScale.x / 2f, startPosition.z);
        } 
        if (zoomContainerMaxX() < Screen.width)
        {
            transform.localPosition = new Vector3(Screen.width - transform.localScale.x * Screen.width / 2f, transform.localPosition.y, transform.localPosition.z);
        }
        if (zoomContainerMaxY() < CanvasBackground.Instance.CanvasHeight)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, CanvasBackground.Instance.CanvasHeight - CanvasBackground.Instance.CanvasHeight * transform.localScale.x / 2f, startPosition.z);
        } 
    }

	/// <summary>
	/// The edge helpers use scale.x for both axes because the scale is always uniform.
	/// </summary>
	private float zoomContainerMinX()
	{
        return transform.localPosition.x - (Screen.width / 2f) * transform.localScale.x;
    }

	private float zoomContainerMinY()
	{
        return transform.localPosition.y - CanvasBackground.Instance.CanvasHeight * transform.localScale.x / 2f;
    }

	private float zoomContainerMaxX()
	{
        return transform.localPosition.x + (Screen.width / 2f) * transform.localScale.x;
    }

	private float zoomContainerMaxY()
	{
        return transform.localPosition.y + CanvasBackground.Instance.CanvasHeight * transform.localScale.x / 2f;
    }
}
