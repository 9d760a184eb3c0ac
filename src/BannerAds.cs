/*
 * Caches a banner in Start with request code 2, position 8 and refresh off, and shows it from
 * adViewDidCacheAd. loadBanner calls that handler directly, while present and dismiss callbacks
 * show and hide the banner view.
 */
using UnityEngine;
using SimpleJSON;

public class BannerAds :MonoBehaviour{

	VMAXPlugin vmaxPluginBanner;

	// Use this for initialization
	void Start () {

        

		vmaxPluginBanner=new VMAXPlugin("YOUR_BANNER_ADSPOT_ID",VMAXPlugin.UX_BANNER, false);
        vmaxPluginBanner.setCallbackHandlerName (gameObject.name);
        vmaxPluginBanner.setRequestCode (2);
        vmaxPluginBanner.setAdListener (); 
        vmaxPluginBanner.setPosition (8);
        vmaxPluginBanner.setRefresh (false);
        vmaxPluginBanner.cacheAd ();

	}



	public	void loadBanner()
	{
        // Goes through the cache handler with code "2" so that showAd runs without waiting for a
        // cache callback.
        adViewDidCacheAd ("2");
	}
    public	void didFailedToLoadAd(string requestCode)
	{
        
	}


	public	void adViewDidCacheAd(string  requestCode)
	{
            vmaxPluginBanner.showAd ();
	}

	public	void adViewDidLoadAd(string requestCode)
	{

	}
	public	void didFailedToCacheAd (string requestCode)
	{

	}


	public	void didInteractWithAd (string requestCode)
	{

	}


	public	void willDismissAd (string requestCode)
	{
            vmaxPluginBanner.hideBanner ();
	}

	public	void willLeaveApp (string requestCode)
	{
	}

	public	void willPresentAd (string requestCode)
	{
            vmaxPluginBanner.showBanner ();
	}





}
