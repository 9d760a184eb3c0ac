// Stand-in for the VMAX ad SDK's Unity plug-in (not its code): no ad network here. Settings are
// kept; cache and load requests are answered on a later frame through SendMessage to the callback
// handler; a native cache answers with VMAX_NATIVE_ICON as the icon url; the rest is printed.
using System;
using System.Text.Json;
using UnityEngine;

public class VMAXPlugin
{
    public const int UX_INTERSTITIAL = 0, UX_BANNER = 1, UX_FRAME = 2, UX_NATIVE = 3;
    public const int ORIENTATION_PORTRAIT = 1, ORIENTATION_AUTO = 2;
    static readonly string[] uxNames = { "interstitial", "banner", "frame", "native" };

    public string AdSpotId { get; private set; }
    public int UxType { get; private set; }
    public int RequestCode { get; private set; }
    public int Position { get; private set; }
    public bool Refresh { get; private set; }
    public int Orientation { get; private set; }
    public string CallbackHandlerName { get; private set; }
    bool listening;
    readonly bool flag;

    public VMaxNativeAdComponent NativeAdComponent { get; set; }

    public VMAXPlugin(string adSpotId, int uxType, bool flag)
    {
        AdSpotId = adSpotId;
        UxType = uxType;
        this.flag = flag;
        Orientation = ORIENTATION_AUTO;
    }

    public static void initVmaxSdk() => Debug.Log("VMAX: SDK initialised");

    public void setAdSpotId(string adSpotId) => AdSpotId = adSpotId;
    public void setUxType(int uxType) => UxType = uxType;
    public void setRequestCode(int requestCode) => RequestCode = requestCode;
    public void setPosition(int position) => Position = position;
    public void setRefresh(bool refresh) => Refresh = refresh;
    public void setAppOrientation(int orientation) => Orientation = orientation;
    public void setCallbackHandlerName(string name) => CallbackHandlerName = name;
    public void setAdListener() => listening = true;

    public void cacheAd() => Request("cacheAd", "adViewDidCacheAd");
    public void cacheAdWithOrientation(int orientation) => Request("cacheAd orientation " + orientation, "adViewDidCacheAd");
    public void loadAd() => Request("loadAd", "adViewDidLoadAd");
    public void loadAdWithOrientation(int orientation) => Request("loadAd orientation " + orientation, "adViewDidLoadAd");

    public void showAd() => Print("showAd");
    public void showBanner() => Print("showBanner");
    public void hideBanner() => Print("hideBanner");
    public void cancelAd() => Print("cancelAd");
    public void onPause() => Print("onPause");
    public void onResume() => Print("onResume");
    public void onDestroy() => Print("onDestroy");
    public void initRewardedVideo(string walletElementName) => Print("initRewardedVideo \"" + walletElementName + "\"");
    public void initOfferwall(string walletElementName) => Print("initOfferwall \"" + walletElementName + "\"");
    public void _onIconClicked() => Print("icon clicked");

    void Print(string what) =>
        Debug.Log("VMAX: " + what + " (spot \"" + AdSpotId + "\", " + uxNames[UxType] + ", request " + RequestCode
            + ", orientation " + Orientation + ", position " + Position + ", refresh " + (Refresh ? "on" : "off") + (flag ? ", flag" : "") + ")");

    void Request(string what, string answer)
    {
        Print(what);
        if (!listening) return;
        string handler = CallbackHandlerName, code = RequestCode.ToString();
        if (UxType == UX_NATIVE && answer == "adViewDidCacheAd")
        {
            var url = Environment.GetEnvironmentVariable("VMAX_NATIVE_ICON");
            if (string.IsNullOrEmpty(url)) answer = "didFailedToCacheAd";
            else code = JsonSerializer.Serialize(new { requestCode = RequestCode, imageIcon = new { imageurl = url } });
        }
        Engine.Later(() =>
        {
            var target = GameObject.Find(handler);
            if (target == null) Debug.LogError("VMAX: no object named " + handler + " for " + answer);
            else target.SendMessage(answer, code);
        });
    }
}
