/*
 * Builds an on-screen test panel with Unity's immediate-mode GUI that drives one VMAXPlugin and
 * one WalletElement. Start creates both and gives each this GameObject's name as callback handler
 * name. OnGUI then redraws the controls on every call, maps the chosen ad type to a UX type, zone
 * and request code, and forwards button presses to the plugin or wallet. The Reward Video and
 * Offerwall buttons replace vmaxPlugin with a newly configured instance, so later buttons act on
 * that new object. Public one-string methods serve as callbacks: most only log, while
 * adViewDidCacheAd positions banners and hands native results to NativeAdComponent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using SimpleJSON;

public class AndroidVMAXUnitySampleApp : MonoBehaviour
{	WalletElement walletElement1;
	/// <summary>
	/// The Reward Video and Offerwall buttons reassign this field, so buttons and callbacks that
	/// read it reach the most recent instance.
	/// </summary>
	VMAXPlugin vmaxPlugin;    
    /// <summary>
    /// The zones start empty and are edited through OnGUI's text fields; Interstitial and Frame
    /// share BILLBOARD_ZONE, and the Reward Video and Offerwall buttons also build their plugin
    /// from it.
    /// </summary>
    public static string BILLBOARD_ZONE = string.Empty;
    public static string BANNER_ZONE = string.Empty;
    public static string NATIVE_ZONE = string.Empty;

    private static int type = -1;
    /// <summary>
    /// Raw text from the Currency field, passed unparsed to the spend and award calls.
    /// </summary>
    public static string currency = string.Empty;
    private String walletElementName = "Gold Coins";


    public GUIStyle myLabelStyle;
    public GUIStyle myButtonStyle;
    public GUIStyle myToggleStyle;
    public GUIStyle myTextfieldStyle;
    public GUIStyle compileLabelStyle;
    /// <summary>
    /// Initialized from BILLBOARD_ZONE while it is still empty; OnGUI reassigns it on each call
    /// from the zone that matches the selected ad type.
    /// </summary>
    public string adSpotId =BILLBOARD_ZONE;
    /// <summary>
    /// Bound to native ads through VMaxIcon.RegisterIcon; a null value is only logged.
    /// </summary>
    public Button mNativeIcon;

    /// <summary>
    /// Index into orientationOptions: 0 None, 1 Portrait, 2 Landscape.
    /// </summary>
    private int orientationTypeSelected = 0;
    private int pluginTypeSelected = 0;
    /// <summary>
    /// Index into adOptions; starting at 1 makes Interstitial the preselected type.
    /// </summary>
    private int adTypeSelected = 1;

    /// <summary>
    /// Type of the ad
    /// </summary>
    private static string[] adOptions = new string[]
	{
	"Banner", "Interstitial", "Frame", "Native"
	};

    /// <summary>
    /// Type of the orientation
    /// </summary>
    private static string[] orientationOptions = new string[]
	{
	"None", "Portrait", "Landscape"
	};

    private bool orientationNone = true, orientationChanged = false, orientationPortrait = false, orientationLandscape = false;
    public bool isFrameAd = false;

    private bool toggleBoolIncent = false;
    private bool toggleBoolNonIncent = false;
    private bool orientation = false;
    private bool isSetUXforBanner = false;
    private bool isSetUXforInterstitial = false;
    private bool isSetUXforFrame = false;
    /// <summary>
    /// UX constant that the cache callbacks branch on; Frame sets it to UX_INTERSTITIAL, so frame
    /// ads follow the full-screen path there.
    /// </summary>
    private int adType = 0;
    private int fontSize = 20;
    /// <summary>
    /// Banner placement code, passed to setPosition on Load Ad and again on each banner cache
    /// callback.
    /// </summary>
    private int position = 8;
    public int ro = -1;

    private bool isBannerAd = false;

    /// <summary>
    /// Pushes the spot id and UX type to whatever instance vmaxPlugin holds at call time; the Load,
    /// Cache, Reward Video and Offerwall buttons each call it first.
    /// </summary>
    private void InitializeVservAd (string adSpotId,int type)
    {	
        vmaxPlugin.setAdSpotId(adSpotId);
        vmaxPlugin.setUxType(type);
    }



    public void Start() 
		{
		// Both objects receive gameObject.name as callback handler name; the public one-string
		// methods below have the shape of those callbacks.
		walletElement1 = new WalletElement(walletElementName);
        walletElement1.setCallbackHandlerName(gameObject.name);
        walletElement1.setWalletListener();
        walletElement1.setCurrencyIcon("coin");

        // Default plugin: interstitial on BILLBOARD_ZONE with request code 1, the same setup the
        // Reward Video button builds again later.
        vmaxPlugin = new VMAXPlugin (BILLBOARD_ZONE, VMAXPlugin.UX_INTERSTITIAL, false);
        vmaxPlugin.setAppOrientation (VMAXPlugin.ORIENTATION_AUTO);
        vmaxPlugin.setCallbackHandlerName (gameObject.name);
        vmaxPlugin.setRequestCode (1);
        vmaxPlugin.setAdListener ();

        if (vmaxPlugin == null) {
            Debug.Log ("vmaxPlugin is null = " + vmaxPlugin);
		}

	}

    // Update is called once per frame

    void Update ()
	{
        // Unity reports the Android back key as KeyCode.Escape, so pressing back quits the app.
        if (Input.GetKeyUp (KeyCode.Escape)) {
            Application.Quit ();
        }
	}




    void Awake ()
	{ 		
        // Keeps the GameObject whose name was registered as callback handler alive across scene
        // loads.
        DontDestroyOnLoad (this);	
    }

    void OnGUI ()
	{
        if (mNativeIcon == null) {
            Debug.Log ("mNativeIcon is null");
		}

        // Styles are rebuilt on every OnGUI call, which Unity may make several times per frame;
        // GUI.skin can only be read inside OnGUI.
        compileLabelStyle = new GUIStyle (GUI.skin.label);
        compileLabelStyle.fontSize = 20;

        myLabelStyle = new GUIStyle (GUI.skin.label);
        myLabelStyle.fontSize = 30;

        myButtonStyle = new GUIStyle (GUI.skin.button);
        myButtonStyle.fontSize = 30;

        myToggleStyle = new GUIStyle (GUI.skin.toggle);
        myToggleStyle.fontSize = 30;
		
        myTextfieldStyle = new GUIStyle (GUI.skin.textField);
        myTextfieldStyle.fontSize = 30;

        // SelectionGrid returns the clicked index, or the previous one when nothing was clicked,
        // so storing the result keeps the selection.
        adTypeSelected = GUILayout.SelectionGrid (adTypeSelected, adOptions, adOptions.Length, myButtonStyle);

        // Each case sets the UX type on the plugin at once and copies the zone into adSpotId
        // before drawing its text field, so text typed in this call reaches adSpotId only on the
        // next OnGUI call.
        switch (adTypeSelected)
		{
		case 0:
                vmaxPlugin.setUxType (VMAXPlugin.UX_BANNER);
                adType = VMAXPlugin.UX_BANNER;
                adSpotId = BANNER_ZONE;
                BANNER_ZONE = GUI.TextField (new Rect (250, 100, 200, 50), BANNER_ZONE, myTextfieldStyle);
			break;
		case 1:
                vmaxPlugin.setUxType (VMAXPlugin.UX_INTERSTITIAL);
                adType = VMAXPlugin.UX_INTERSTITIAL;
                adSpotId = BILLBOARD_ZONE;
                BILLBOARD_ZONE = GUI.TextField (new Rect (250, 100, 200, 50), BILLBOARD_ZONE, myTextfieldStyle);
			break;
		case 2:
                vmaxPlugin.setUxType (VMAXPlugin.UX_FRAME);
              	// Frame keeps adType at UX_INTERSTITIAL while the plugin gets UX_FRAME.
              	adType = VMAXPlugin.UX_INTERSTITIAL;
                adSpotId = BILLBOARD_ZONE;
			BILLBOARD_ZONE = GUI.TextField (new Rect (250, 100, 200, 50), BILLBOARD_ZONE, myTextfieldStyle);
			break;
            case 3:
                vmaxPlugin.setUxType (VMAXPlugin.UX_NATIVE);
                adType = VMAXPlugin.UX_NATIVE;
                adSpotId = NATIVE_ZONE;
                NATIVE_ZONE = GUI.TextField (new Rect (250, 100, 200, 50), NATIVE_ZONE, myTextfieldStyle);
                break;
		}
		
	
        // LoadAd and the Cache button turn selection 1 into orientation 1 and selection 2 into
        // orientation 0.
        orientationTypeSelected = GUILayout.SelectionGrid (orientationTypeSelected, orientationOptions, orientationOptions.Length, myButtonStyle);

        GUI.Label (new Rect (25, 100, 250, 50), "AdSpot Id :", myLabelStyle);


        // Only banners get refresh turned on and a position; native goes through LoadNativeAd,
        // which caches instead of loading.
        if (GUI.Button (new Rect (10, 175, Screen.width - 20, 50), "Load Ad", myButtonStyle)) {
            InitializeVservAd (adSpotId, adType);

            switch (adTypeSelected) {
			case 0:
                    vmaxPlugin.setRefresh (true);
                    vmaxPlugin.setPosition (position);
                vmaxPlugin.setUxType (VMAXPlugin.UX_BANNER);
				LoadAd ();
                    Debug.Log ("adTypeSelected == 0 UX_BANNER");
				break;
			case 1:
                    vmaxPlugin.setUxType (VMAXPlugin.UX_INTERSTITIAL);

                    Debug.Log ("adTypeSelected == 1 UX_INTERSTITIAL");
				LoadAd ();
				break;    
			case 2:
                    vmaxPlugin.setUxType (VMAXPlugin.UX_FRAME);

                    Debug.Log ("adTypeSelected == 2 UX_FRAME");
				LoadAd ();
				break;
                case 3:
                    LoadNativeAd ();
                    Debug.Log ("adTypeSelected == 3 UX_NATIVE");
                    break;
			}


		}
        // Refresh is turned off for every type before caching, unlike Load Ad for banners.
        if (GUI.Button (new Rect (10, 230, Screen.width - 20, 50), "Cache Ad", myButtonStyle)) {
            InitializeVservAd (adSpotId, adType);

            vmaxPlugin.setRefresh (false);

			if (adTypeSelected == 2) {
                    vmaxPlugin.setUxType (VMAXPlugin.UX_FRAME);
			}  else if (adTypeSelected == 1) {
                    vmaxPlugin.setUxType (VMAXPlugin.UX_INTERSTITIAL);
			}  else if (adTypeSelected == 3) {
                    // Native is cached like Load Ad's native: its icon bound and request code 3.
                    vmaxPlugin.setUxType (VMAXPlugin.UX_NATIVE);
                    // Uses the same icon binding and request code 3 that LoadNativeAd uses, so the
                    // native cache callback recognises it.
                    VMaxIcon.RegisterIcon (vmaxPlugin, mNativeIcon);
                    vmaxPlugin.setRequestCode (3);
			}
			else
			{
                    vmaxPlugin.setUxType (VMAXPlugin.UX_BANNER);
			}
					
			// Example: Portrait (1) caches with orientation 1, Landscape (2) with 0, and None
			// falls through to plain cacheAd.
			if(orientationTypeSelected == 1)
			{
                    vmaxPlugin.cacheAdWithOrientation (1);
			} else if(orientationTypeSelected == 2)
			{
                    vmaxPlugin.cacheAdWithOrientation (0);

			} else
			{
                    vmaxPlugin.cacheAd ();
			}
		}
 

        if (GUI.Button (new Rect (10, 475, Screen.width - 20, 50), "Get Total Virtual Currency", myButtonStyle)) {

            walletElement1.getTotalVirtualCurrency();
        }

        GUI.Label (new Rect (25, 550, 250, 100), "Currency :", myLabelStyle);

        currency = GUI.TextField (new Rect (250, 550, 200, 50), currency, myTextfieldStyle);

        if (GUI.Button (new Rect (10, 600, Screen.width - 20, 50), "Spend Virtual Currency", myButtonStyle)) {

            // The text is sent as typed; nothing here checks that it is a number.
            walletElement1.spendVirtualCurrency(currency);



        }

        if (GUI.Button (new Rect (10, 700, Screen.width - 20, 50), "Award Virtual Currency", myButtonStyle)) {

            walletElement1.awardVirtualCurrency(currency);

        }



        if (GUI.Button (new Rect (10, 800, Screen.width - 20, 50), "Hide Banner", myButtonStyle)) {
            // Both banner buttons act on the current vmaxPlugin, which may be a Reward Video or
            // Offerwall instance.
            vmaxPlugin.hideBanner();

        }
        if (GUI.Button (new Rect (10, 900, Screen.width - 20, 50), "Show Banner", myButtonStyle)) {
            vmaxPlugin.showBanner();
        }

        if (GUI.Button (new Rect (10, 285, Screen.width - 20, 50), "Show Ad", myButtonStyle)) {
            // After Reward Video or Offerwall, this targets the replacement instance.
            vmaxPlugin.showAd();
        }
        if (GUI.Button (new Rect (10, 340, Screen.width - 20, 50), "Reward Video", myButtonStyle)) {
            // cancelAd and InitializeVservAd run on the old instance before it is replaced; the
            // new one always uses BILLBOARD_ZONE and request code 1, whatever type is selected.
            vmaxPlugin.cancelAd();


            InitializeVservAd (adSpotId, adType);

            // rewardVdo is local, so the object is not kept after its setup calls.
            RewardVideo rewardVdo = new RewardVideo (walletElementName);
            rewardVdo.setDelegate ();
            rewardVdo.setCallbackHandlerName (gameObject.name);


            vmaxPlugin = new VMAXPlugin (BILLBOARD_ZONE, VMAXPlugin.UX_INTERSTITIAL, false);
            vmaxPlugin.setAppOrientation (VMAXPlugin.ORIENTATION_AUTO);
            vmaxPlugin.setCallbackHandlerName (gameObject.name);
            vmaxPlugin.setRequestCode (1);
            vmaxPlugin.setAdListener ();

            vmaxPlugin.initRewardedVideo(walletElementName);
            vmaxPlugin.loadAd (); 
        }

        if (GUI.Button (new Rect (10, 400, Screen.width - 20, 50), "Offerwall", myButtonStyle)) {
            vmaxPlugin.cancelAd();

      
            InitializeVservAd (adSpotId, adType);

            Offerwall offerwall = new Offerwall (walletElementName);

            // The third constructor argument is true only here among these files' plugin
            // constructions, and the request code is 2.
            vmaxPlugin = new VMAXPlugin (BILLBOARD_ZONE, VMAXPlugin.UX_INTERSTITIAL, true);
            vmaxPlugin.setAppOrientation (VMAXPlugin.ORIENTATION_AUTO);
            vmaxPlugin.setCallbackHandlerName (gameObject.name);
            vmaxPlugin.setRequestCode (2);
            vmaxPlugin.setAdListener ();
            vmaxPlugin.initOfferwall(walletElementName);
            vmaxPlugin.loadAd(); 
             }
	}

    /// <summary>
    /// Sets native UX and request code 3, then registers the listener and handler name again before
    /// caching; adViewDidCacheAd checks for code 3 in the JSON it receives.
    /// </summary>
    private void LoadNativeAd(){
        if (mNativeIcon == null) {
            Debug.Log ("mNativeIcon is null");
        }
        vmaxPlugin.setUxType (VMAXPlugin.UX_NATIVE);
        VMaxIcon.RegisterIcon (vmaxPlugin, mNativeIcon);
        vmaxPlugin.setRequestCode (3);
        vmaxPlugin.setAppOrientation (VMAXPlugin.ORIENTATION_AUTO);
        vmaxPlugin.setCallbackHandlerName (gameObject.name);
        vmaxPlugin.setAdListener (); 
        vmaxPlugin.setRefresh (false);
        vmaxPlugin.cacheAd (); 
    }
    /// <summary>
    /// Example: selection 1 (Portrait) passes 1, selection 2 (Landscape) passes 0, and anything
    /// else calls loadAd with no orientation.
    /// </summary>
    private void LoadAd()
    {
        if(orientationTypeSelected==1)
        {
            vmaxPlugin.loadAdWithOrientation(1);
            Debug.Log ("Load ad with orientation 1");
        }
        else if(orientationTypeSelected==2)
        {
                vmaxPlugin.loadAdWithOrientation (0);
                Debug.Log ("Load ad with orientation 0");
        }
        else
        {
            Debug.Log("Load ad without orientation");
            vmaxPlugin.loadAd();
        }

    }

		
	 	/// <summary>
	 	/// Branches on adType from the last OnGUI call, not on the callback's content; only the
	 	/// native branch parses the string, as JSON with an integer requestCode. A payload with
	 	/// requestCode 3 reaches OnAdCached; any other code does nothing.
	 	/// </summary>
	 	public void adViewDidCacheAd(string requestCode) 
		{
		Debug.Log ("adViewDidCacheAd requestCode = "+requestCode);
            if(adType==VMAXPlugin.UX_BANNER)
		{
                Debug.Log ("banner ad cached called requestCode : " + requestCode);
                // The banner position is applied again after each cache callback.
                vmaxPlugin.setPosition (this.position);
		}else if(adType==VMAXPlugin.UX_NATIVE){

                var ob=JSONNode.Parse(requestCode);
			if(ob["requestCode"].AsInt == 3)
			{
                    Debug.Log ("Native adViewDidCacheAd== " + requestCode);
                    // Handlers are attached, once each, before OnAdCached so they receive its result.
                    vmaxPlugin.NativeAdComponent.AdViewDidCacheAd -= HandleAdViewDidCacheAd;
                    vmaxPlugin.NativeAdComponent.AdViewDidCacheAd += HandleAdViewDidCacheAd;
                    vmaxPlugin.NativeAdComponent.AdViewDidFailedToCacheAd -= HandleAdViewDidFailedToCacheAd;
                    vmaxPlugin.NativeAdComponent.AdViewDidFailedToCacheAd += HandleAdViewDidFailedToCacheAd;
                    vmaxPlugin.NativeAdComponent.OnAdCached(vmaxPlugin,requestCode);
			}
		}
		else
		{
                Debug.Log ("Full screen ad cached called requestCode : " + requestCode);
		}
        Debug.Log ("adViewDidCacheAd requestCode"+requestCode);
	}


	private void OnApplicationPause(bool pauseStatus) {
		// Forwarding is skipped while vmaxPlugin is null; pauseStatus true maps to onPause and
		// false to onResume.
		if(vmaxPlugin!=null)
		{
		if (pauseStatus) {

                vmaxPlugin.onPause ();
		} else {
                vmaxPlugin.onResume ();
            }
		}
	}




    /// <summary>
    /// This and the following callbacks only log.
    /// </summary>
    public	void didFailedToLoadAd(string requestCode)
	{
        Debug.Log ("didFailedToLoadAd requestCode : " + requestCode);
	}

	public void AdStateChanged(string  requestCode)
	{
            Debug.Log ("AdStateChanged requestCode : " + requestCode);
	}

	public	void adViewDidLoadAd(string  requestCode)
	{
            Debug.Log ("adViewDidLoadAd requestCode : " + requestCode);
	}

	/// <summary>
	/// The message is logged only for full-screen types; banner failures log a fixed text.
	/// </summary>
	public	void didFailedToCacheAd (string message)
	{
            if (adType == VMAXPlugin.UX_BANNER) {
                Debug.Log ("banner ad cache failed");

		} else
		{
                Debug.Log ("Full screen ad cached failed " + message);
		}
	}


    public	void onVideoCompleted(string requestCode)
	{
            Debug.Log ("unity dev onVideoCompleted: " + requestCode);
	}



	public	void didInteractWithAd (string message)
	{
            Debug.Log ("didInteractWithAd");
	}


	public	void willDismissOverlay (string message)
	{
            Debug.Log ("willDismissOverlay");
	}

	public	void willLeaveApp (string message)
	{
            Debug.Log ("willLeaveApp");
	}

	public	void willPresentOverlay (string message)
	{
            Debug.Log ("willPresentOverlay");

	}
    public	void onConnectionFailure(string message)
	{
            Debug.Log ("onConnectionFailure");
	}

    public	void onUpdateVirtualCurrency(string virtualCurrency)
    {
            Debug.Log ("onUpdateVirtualCurrency Called : " + virtualCurrency);
    }

    public void onUpdateFailedVirtualCurrency(string errormsg)
    {
            Debug.Log ("onUpdateFailedVirtualCurrency Called : " + errormsg);
    }

    public void onRewardVideoPlaybackError(string error) {
            Debug.Log("onRewardVideoPlaybackError : " + error);
    }

    public void onRewardVideoInterrupted(string  message) {
            Debug.Log("onRewardVideoInterrupted : " + message);
    }

    public void onRewardVideoCompleted(string  reward) {
            Debug.Log ("onRewardVideoCompleted : " + reward);
    }

    /// <summary>
    /// Attached to NativeAdComponent events in adViewDidCacheAd; both handlers only log.
    /// </summary>
    void HandleAdViewDidFailedToCacheAd (object sender, EventArgs e)
	{
            Debug.Log ("Ad failed to render by provided element!");
	}

    void HandleAdViewDidCacheAd (object sender, EventArgs e)
	{
            Debug.Log ("Ad is cached!!");
	}

}
