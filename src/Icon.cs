/*
 * Shows a downloaded ad icon on a UI button and watches whether it is on screen. RegisterIcon puts
 * one VMaxNativeAdComponent on the button and initializes it with VMaxIconParser. OnAdCached hands
 * the ad JSON to that parser, and its write to iconImage.url starts a download through the
 * VMaxNativeUtil coroutine host on the main camera. A successful download that brings ImageCount
 * to zero installs the click handler, raises AdViewDidCacheAd and starts the once-a-second
 * visibility checks in Update. A null url restores the button's sprite; both a null url and a
 * failed download clear the click listeners and raise AdViewDidFailedToCacheAd.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using SimpleJSON;
using UnityEngine.EventSystems;

#region ICON
/// <summary>
/// Binds an icon ad to a button and supplies the parser for the icon JSON.
/// </summary>
public class VMaxIcon
{
    /// <summary>
    /// Reuses the button's existing component, since DisallowMultipleComponent allows only one, and
    /// otherwise adds it. Either way Initialize runs, and the returned component is stored on the
    /// plugin.
    /// </summary>
    public static void RegisterIcon(VMAXPlugin nativeAd, Button iconButton)
    {
        if (iconButton.GetComponent<VMaxNativeAdComponent>() != null)
        {
            nativeAd.NativeAdComponent = iconButton.GetComponent<VMaxNativeAdComponent>().Initialize(nativeAd, iconButton, new VMaxIconParser());
        }
        else
        {
            nativeAd.NativeAdComponent = iconButton.gameObject.AddComponent<VMaxNativeAdComponent>().Initialize(nativeAd, iconButton, new VMaxIconParser());
        }
    }

    /// <summary>
    /// Reads imageIcon.imageurl, width and height. Assigning url first starts the download in the
    /// url setter before width and height are stored.
    /// </summary>
    public class VMaxIconParser : IResponseParser
    {
        public void OnResponseParse(VMAXPlugin context, VmaxNativeAd nativeAd, string response)
        {
            var N = JSON.Parse(response);
            nativeAd.iconImage.url = (string)N["imageIcon"]["imageurl"];
            nativeAd.iconImage.width = N["imageIcon"]["width"].AsInt;
            nativeAd.iconImage.height = N["imageIcon"]["height"].AsInt;
        }
    }
}
#endregion

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
[DisallowMultipleComponent]
public class VMaxNativeAdComponent : MonoBehaviour
{
    /// <summary>
    /// The icon counts as facing the viewer when the angle between its forward axis and the
    /// canvas's is under 60 degrees.
    /// </summary>
    private const float MIN_ROTATION_ANGLE = 60.0f;
    /// <summary>
    /// Seconds between two visibility checks in Update.
    /// </summary>
    private float IMPRESSION_INTERVAL = 1.0f;

    public const string imageIcon = "imageIcon";
    public const string imageurl = "imageurl";

    [HideInInspector]
    public Image iconImageSprite;

    [HideInInspector]
    public Button iconButton;

    [HideInInspector]
    public Sprite originalImageSprite;

    private Vector3 position;
    private Vector2 size;
    private RectTransform rectTransform;
    private Canvas canvas;
    private Camera renderingCamera;

    private VMaxNativeUtil vmaxNativeUtil;

    [HideInInspector]
    public VMAXPlugin adref;

    // Specific to Impression Tracking
    private bool canTrackImpression;
    /// <summary>
    /// The Time.time value after which the next check may run. It starts at 0, so the first Update
    /// after tracking starts checks at once.
    /// </summary>
    private float nextImpressionCheckInterval;

    private VmaxNativeAd nativeAd;

    private IResponseParser responseParser;

    /// <summary>
    /// Each event starts with an empty handler, so raising it needs no null test.
    /// </summary>
    public event EventHandler<EventArgs> AdViewDidCacheAd = (a, b) => { };
    public event EventHandler<EventArgs> AdViewDidFailedToCacheAd = (a, b) => { };

    /// <summary>
    /// Counts image downloads in flight. It goes up in DownloadImage and down on each finished
    /// download, and the click listener is attached only when it reaches 0 on a successful sprite.
    /// </summary>
    public int ImageCount;
    void OnEnable()
    {
        canvas = GetComponentInParent<Canvas>();
        rectTransform = GetComponent<RectTransform>();
    }

    void StartTrackingImpression()
    {
        canTrackImpression = true;
    }

    /// <summary>
    /// Check for impression
    /// </summary>
    void Update()
    {
        // Example: a check at Time.time 3.2 sets the next one for after 4.2.
        if (canTrackImpression && nextImpressionCheckInterval < Time.time)
        {
            nextImpressionCheckInterval = Time.time + IMPRESSION_INTERVAL;
            if (canvas == null)
            {
                canvas = GetComponentInParent<Canvas>();
                rectTransform = GetComponent<RectTransform>();
            }

            // In an overlay canvas the rect position is already in screen pixels; other modes
            // convert it through a camera.
            if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
            {
                ImpressionCheckForScreenSpaceOverlay();
            }
            else
            {
                // Camera.main is used when the canvas has no worldCamera of its own.
                if (canvas.worldCamera == null)
                {
                    renderingCamera = Camera.main;
                }
                else
                {
                    renderingCamera = canvas.worldCamera;
                }
                ImpressionCheckForScreenSpaceCamera(renderingCamera);
            }
        }
    }

    /// <summary>
    /// Initialize the native ad container
    /// </summary>
    /// <param name="adref"></param>
    /// <param name="iconButton"></param>
    /// <param name="responseParser"></param>
    public VMaxNativeAdComponent Initialize(VMAXPlugin adref, Button iconButton, IResponseParser responseParser)
    {
        // Must run before OnAdCached, because that uses the parser and the util set here. It needs
        // Camera.main, and a single VMaxNativeUtil on that camera's object serves every component.
        // It returns this so RegisterIcon can assign the result directly.
        this.iconButton = iconButton;
        this.adref = adref;

        Debug.Log("***" + adref);
        iconImageSprite = iconButton.image;

        // The original sprite is kept so a null url can restore it, and so the download code never
        // destroys it.
        if (iconImageSprite != null)
        {
            originalImageSprite = iconButton.image.sprite;
        }

        //Get Response Parser
        this.responseParser = responseParser;

        //Get Util
        vmaxNativeUtil = Camera.main.gameObject.GetComponent<VMaxNativeUtil>();
        if (vmaxNativeUtil == null)
        {
            vmaxNativeUtil = Camera.main.gameObject.AddComponent<VMaxNativeUtil>();
        }

        return this;
    }

    /// <summary>
    /// This is attached as the click listener only after the last pending download succeeds.
    /// </summary>
    void HandleClick()
    {
        Debug.Log("Clicked!!");
        adref._onIconClicked();
    }

    // USED TO HANDLE IMPRESSION FOR OVERLAY TYPE AD VIEW (NOT WORLDSPACE)            
    void OnPostRenderedScreenSpaceOverlay(Camera cam)
    {
        ImpressionCheckForScreenSpaceOverlay();
    }

    /// <summary>
    /// Treats the rect position as the icon's centre and tests two opposite corners. Example:
    /// position (100,100) and size (40,20) give (120,110) and (80,90). When both lie in the canvas
    /// pixel rect and the icon faces the viewer, tracking stops.
    /// </summary>
    private void ImpressionCheckForScreenSpaceOverlay()
    {
        position = rectTransform.position;
        size = rectTransform.rect.size;

        if (canvas.pixelRect.Contains(new Vector2(position.x + size.x / 2, position.y + size.y / 2)))
        {
            if (canvas.pixelRect.Contains(new Vector2(position.x - size.x / 2, position.y - size.y / 2)))
            {
                if (Vector3.Angle(transform.forward, canvas.transform.forward) < MIN_ROTATION_ANGLE)
                {
                    canTrackImpression = false;
                }
            }
        }
    }

    // USED TO HANDLE IMPRESSION FOR UNITY 4.6 NEW GUI                [DEFAULT FOR COMPATIBLE VERSION 4.6 AND ABOVE]
    void OnPostRenderedScreenSpaceCamera(Camera cam)
    {
        ImpressionCheckForScreenSpaceCamera(cam);
    }

    void ImpressionCheckForScreenSpaceCamera(Camera cam)
    {
        // Converts through renderingCamera, the camera chosen in Update, before the same
        // two-corner test.
        position = renderingCamera.WorldToScreenPoint(rectTransform.position);
        size = rectTransform.rect.size;

        if (canvas.pixelRect.Contains(new Vector2(position.x + size.x / 2, position.y + size.y / 2)))
        {
            if (canvas.pixelRect.Contains(new Vector2(position.x - size.x / 2, position.y - size.y / 2)))
            {
                if (Vector3.Angle(transform.forward, canvas.transform.forward) < MIN_ROTATION_ANGLE)
                {
                    canTrackImpression = false;
                }
            }
        }
    }

    /// <summary>
    /// OnAdCached
    /// </summary>
    /// <param name="nativeAdJson"></param>
    public void OnAdCached(VMAXPlugin adref, string nativeAdJson)
    {
        this.adref = adref;
        Debug.Log("***2" + adref);
        Debug.Log("nativeAdJson: " + nativeAdJson);
        responseParser.OnResponseParse(adref, new VmaxNativeAd(this), nativeAdJson);
    }

    /// <summary>
    /// Parses the same imageIcon fields as VMaxIconParser, but keeps the ad in the nativeAd field.
    /// </summary>
    void ParseJson(String json)
    {
        nativeAd = new VmaxNativeAd(this);
        var N = JSON.Parse(json);
        nativeAd.iconImage.url = (string)N[imageIcon][imageurl];
        nativeAd.iconImage.width = N[imageIcon]["width"].AsInt;
        nativeAd.iconImage.height = N[imageIcon]["height"].AsInt;
    }

    /// <summary>
    /// DownloadImage
    /// </summary>
    /// <param name="url"></param>
    /// <param name="image"></param>
    public void DownloadImage(string url, Image image)
    {
        Debug.Log("*** Downloading" + ++ImageCount);
        vmaxNativeUtil.downloadImg(this, url, image);
    }

    /// <summary>
    /// On Download Complete
    /// </summary>
    /// <param name="sprite"></param>
    public void OnDownLoadComplete(Sprite sprite)
    {
        // A failed image still lowers the pending count. Clearing the listeners leaves the button
        // inert, and the failure event fires once per failed image.
        if (sprite == null)
        {
            ImageCount--;
            iconButton.onClick.RemoveAllListeners();
            AdViewDidFailedToCacheAd(this, EventArgs.Empty);
        }
        else
        {
            // Example: with two images pending, the first success leaves 1 and does nothing; the
            // second reaches 0 and finishes setup.
            if (--ImageCount == 0)
            {
                StartTrackingImpression();

                Debug.Log("***3" + adref);
                iconButton.onClick.RemoveAllListeners();
                iconButton.onClick.AddListener(HandleClick);
                AdViewDidCacheAd(this, EventArgs.Empty);
            }
        }
    }
    public void ThrowFailedToLoadAd()
    {
        AdViewDidFailedToCacheAd(this, EventArgs.Empty);
    }
}

/// <summary>
/// An ad bound to its component. The private constructor forces every instance to have one.
/// </summary>
public class VmaxNativeAd
{

    private VMaxNativeAdComponent context;
    public VmaxNativeImage iconImage;

    private VmaxNativeAd()
    {
    }

    public VmaxNativeAd(VMaxNativeAdComponent context)
    {
        this.context = context;
        iconImage = new VmaxNativeImage(context);
    }
}

/// <summary>
/// Holds the icon's size and url. Setting url is what starts the download or the failure path.
/// </summary>
public class VmaxNativeImage
{
    private VMaxNativeAdComponent context;
    private string _url;
    public int width;
    public int height;

    private VmaxNativeImage()
    {
    }

    public VmaxNativeImage(VMaxNativeAdComponent context)
    {
        this.context = context;
    }

    /// <summary>
    /// A non-null url downloads into the button's Image only if the component found one; otherwise
    /// nothing happens. A null url restores the original sprite, removes the listeners and raises
    /// the failure event.
    /// </summary>
    public string url { get { return _url; } set { _url = value; if (_url != null) { if (context.iconImageSprite != null) { context.DownloadImage(value, context.iconImageSprite); } } else { context.iconButton.image.sprite = context.originalImageSprite; context.iconButton.onClick.RemoveAllListeners(); context.ThrowFailedToLoadAd(); } } }
}

/// <summary>
/// Hosts the download coroutines, since a component cannot run them unless it is a MonoBehaviour.
/// </summary>
public class VMaxNativeUtil : MonoBehaviour
{
    public void downloadImg(VMaxNativeAdComponent context, string url, Image spriteToReplace)
    {
        StartCoroutine(downloadImage(context, url, spriteToReplace));
    }

    IEnumerator downloadImage(VMaxNativeAdComponent context, string url, Image sprite)
    {
        // Starts at 1x1; LoadImageIntoTexture resizes it to the downloaded image.
        Texture2D texture = new Texture2D(1, 1);
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("Error Code : 900");
            // The unused texture is destroyed on each failure path, including before a retry that
            // makes its own.
            Destroy(texture);
            sprite = null;
            context.OnDownLoadComplete(null);
        }
        else
        {
            // An 8x8 reply is treated as unusable. The download is retried with the url cut at its
            // first '=', so "x?s=64" becomes "x?s"; a url with no '=' to cut fails.
            if (www.texture.width == 8 && www.texture.height == 8)
            {
                Debug.Log("Error Code : 901");
                Destroy(texture);
                if (url.Contains("="))
                {
                    url = url.Split('=')[0];
                    // The retry runs as a new coroutine and ImageCount is left alone, so the image
                    // stays pending until the retry completes.
                    StartCoroutine(downloadImage(context, url, sprite));
                }
                else
                {
                    context.OnDownLoadComplete(null);
                }
            }
            else
            {
                www.LoadImageIntoTexture(texture);
                // The sprite of an earlier ad is released; the button's own sprite is kept.
                if (sprite.sprite != context.originalImageSprite)
                {
                    Destroy(sprite.sprite.texture);
                    Destroy(sprite.sprite);
                }
                // The sprite covers the whole texture, with its pivot at the centre.
                sprite.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                context.OnDownLoadComplete(sprite.sprite);
            }
        }
        www.Dispose();



    }
}

/// <summary>
/// Turns the raw ad JSON into field writes on a VmaxNativeAd, which start the image downloads.
/// </summary>
public interface IResponseParser
{
    void OnResponseParse(VMAXPlugin adref, VmaxNativeAd nativeAd, string response);
}
