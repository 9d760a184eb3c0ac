/*
 * Sets up rewarded video for the wallet element "continue". Start initializes the SDK first, then
 * sets up a wallet listener, a RewardVideo delegate and a portrait interstitial plugin with
 * request code 3, all given this GameObject's name as callback handler name. initRewardedVideo is
 * called before cacheAd, and adViewDidCacheAd shows the ad as soon as the cache callback arrives.
 * Pause, resume and quit are forwarded to the plugin; the other callbacks are empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class V4VCAds : MonoBehaviour {
    VMAXPlugin vmaxPlugin;
	WalletElement walletElement1;
	private String walletElementName="continue";
	// Use this for initialization
	void Start () {
        VMAXPlugin.initVmaxSdk ();
		WalletElement walletElement = new WalletElement(walletElementName);
		walletElement.setCallbackHandlerName(gameObject.name);
		walletElement.setWalletListener();
		walletElement.setCurrencyIcon(walletElementName);

        RewardVideo rewardVdo = new RewardVideo (walletElementName);
		rewardVdo.setDelegate();
		rewardVdo.setCallbackHandlerName(gameObject.name);

        vmaxPlugin = new VMAXPlugin ("YOUR_REWARDED_ADSPOT_ID", VMAXPlugin.UX_INTERSTITIAL, false);
		vmaxPlugin.setAppOrientation (VMAXPlugin.ORIENTATION_PORTRAIT);
        vmaxPlugin.setCallbackHandlerName (gameObject.name);
        vmaxPlugin.setRequestCode (3);
        vmaxPlugin.setAdListener ();

        // Same order as the sample app's Reward Video button: initRewardedVideo first, then the
        // request.
        vmaxPlugin.initRewardedVideo(walletElementName);
        vmaxPlugin.cacheAd ();
       }


	public	void didFailedToLoadAd(string requestCode)
	{
	}


	public	void adViewDidCacheAd(string requestCode)
	{
        // Shows the ad right away, so no separate show step is needed.
        vmaxPlugin.showAd ();
	}

	public	void adViewDidLoadAd(string requestCode)
	{
	}

	public	void didFailedToCacheAd (string requestCode)
	{
	}

    public	void onVideoCompleted (string requestCode)
	{
	}


	public	void didInteractWithAd (string requestCode)
	{
	}


	public	void willDismissAd (string requestCode)
	{
	}

	public	void willLeaveApp (string requestCode)
	{
	}

	public	void willPresentAd (string requestCode)
	{
	}

	public void onUpdateVirtualCurrency (string virtualCurrency)
	{
	}

    public	void onUpdateFailedVirtualCurrency(string failedmsg)
	{

	}

    public void onRewardVideoPlaybackError(string error) {
    }

    public void onRewardVideoInterrupted(string  message) {
    }

    public void onRewardVideoCompleted(string  reward) {
    }

    private void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
            // Unlike the sample app, there is no null check, so this relies on Start having
            // assigned vmaxPlugin.
            vmaxPlugin.onPause();
		} else {
            vmaxPlugin.onResume();
		}
	}


	private void OnApplicationQuit() {

        // Plugin teardown is tied to the application quitting, not to this object's destruction.
        vmaxPlugin.onDestroy();
	}
}
