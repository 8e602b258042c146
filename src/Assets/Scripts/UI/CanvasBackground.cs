/*
 * Computes the canvas area from the banner height and a free bottom share, and moves this object
 * to the canvas bottom. After each recompute it tells the other size-dependent components to
 * resize, so they read the new CanvasHeight.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasBackground : Singleton<CanvasBackground>
{
   

    [SerializeField] private GameObject whiteBackground;
    
    private int bannerHeightPixels;
    public int BannerHeightPixels
    {
        get { return bannerHeightPixels; }
    }
    private int canvasMinY;
    public int CanvasMinY
    {
        get { return canvasMinY; }
    }
    private int canvasHeight;
    public int CanvasHeight
    {
        get
        {
            return canvasHeight;
        }

    }
    public float bottomPercentageFree;
    public StampWastebasket stampWastebasket;
    private int lastScreenHieghtUsed;
    [SerializeField] private CameraControl cameraControl;
    void Awake()
    {
        Screen.fullScreen = false;
        setCanvasSizes();
    }

    public void setCanvasSizes()
    {
        Debug.Log("Screentest height: " + Screen.height);
       
        lastScreenHieghtUsed = Screen.height;
		
		whiteBackground.transform.localScale = new Vector3 (100000, 100000, 0.1f);
        // GetBannerHeight is taken as thousandths of screen height. With 80 on a 1000-pixel
        // screen, the banner is 80 pixels.
        this.bannerHeightPixels = Mathf.RoundToInt(AdvertisingManager.Instance.GetBannerHeight() / 1000f * Screen.height) ;
        // With bottomPercentageFree 10, canvasMinY = 80 + round(920 × 0.1) = 172, and canvasHeight
        // = 828.
        this.canvasMinY = this.bannerHeightPixels + Mathf.RoundToInt((Screen.height - this.bannerHeightPixels) * this.bottomPercentageFree / 100);
        this.canvasHeight = Screen.height - this.canvasMinY;

        gameObject.transform.position = new Vector3(0, this.canvasMinY, 0);

        stampWastebasket.InitWasteBasketBackground(this.canvasMinY, this.BannerHeightPixels);
        Coloring.Instance.handleCanvasSizeChange();
        MandalaCreator.Instance.changeCanvasSize();
        FillDrawer.Instance.handleCanvasSizeChange();
        SaveLoad.Instance.handleCanvasSizeChange();
        AdvertisingManager.Instance.setGUIContainerForBannerHeight();
        ZoomContainer.Instance.ResetZoom();
        this.cameraControl.setCamera();
        RotationCenter.Instance.setInitialPosition(this.CanvasHeight);
    }

    /// <summary>
    /// Recomputes the sizes only when the height changed and the canvas page is not showing.
    /// </summary>
    public void checkChangedScreenHieght()
    {
        if(Screen.height!=this.lastScreenHieghtUsed && WindowManager.instance.ActivePage!="canvas")
        {
            Debug.Log("Canvasheight changed");
            setCanvasSizes();
        }
    }
}
