/*
 * Caches a portrait interstitial with request code 1 in Start and shows it from adViewDidCacheAd,
 * so showing follows the cache callback. loadInters calls that handler directly with "1"; the
 * other callbacks are empty.
 */
using UnityEngine;

public class IntersAds :MonoBehaviour{
    VMAXPlugin vmaxPluginInterstitial;

	// Use this for initialization
	void Start () {

        vmaxPluginInterstitial=new VMAXPlugin("YOUR_INTERSTITIAL_ADSPOT_ID",VMAXPlugin.UX_INTERSTITIAL,false);
        vmaxPluginInterstitial.setAppOrientation (VMAXPlugin.ORIENTATION_PORTRAIT);
        vmaxPluginInterstitial.setRequestCode (1);
        vmaxPluginInterstitial.setCallbackHandlerName (gameObject.name);
        vmaxPluginInterstitial.setAdListener ();
        vmaxPluginInterstitial.cacheAd ();

	}



	public	void loadInters()
	{
        // adViewDidCacheAd ignores its argument; only the call matters.
        adViewDidCacheAd("1");
	}


	public	void adViewDidCacheAd(string requestCode)
	{   
            vmaxPluginInterstitial.showAd ();
	}

	public	void didFailedToLoadAd(string requestCode)
	{
	}

	public	void adViewDidLoadAd(string requestCode)
	{
	}
	public	void didFailedToCacheAd(string requestCode)
	{
	}


	public	void didInteractWithAd(string requestCode)
	{
	}


	public	void willDismissAd(string requestCode)
	{
	}

	public	void willLeaveApp(string requestCode)
	{
	}

	public	void willPresentAd(string requestCode)
	{
	}

}
