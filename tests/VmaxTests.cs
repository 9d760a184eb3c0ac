/*
 * Checks the VMAX ad wiring in the game's and the sample's scenes by reading the lines VMAXPlugin
 * prints, the AndroidJavaObject call list and the native icon button. VMAXPlugin prints each call
 * with its spot, ad kind, request code, orientation, position and refresh, so one expected line
 * checks every setting a screen chose. Cache and load answers arrive a frame later through
 * SendMessage, so each request is followed by a short wait. A native cache takes its icon url from
 * VMAX_NATIVE_ICON, which LoadNative sets to the file url of a written PNG header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VmaxTests : GameTest
{
    /// <summary>The signature and size header of a PNG, all that the download reads.</summary>
    static void Icon(string file, int width, int height) =>
        File.WriteAllBytes(file, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, (byte)width, 0, 0, 0, (byte)height, 8, 2, 0, 0, 0 });

    /// <summary>
    /// With no url, the plugin answers a native cache with didFailedToCacheAd. The variable is
    /// cleared in finally so no later request picks it up, and the 0.1 second wait lets the answer
    /// arrive.
    /// </summary>
    void LoadNative(string icon, string button = "Load Ad")
    {
        Environment.SetEnvironmentVariable("VMAX_NATIVE_ICON", icon);
        try { Run("press Native", "type 1 spot-n", "press " + button, "wait 0.1"); }
        finally { Environment.SetEnvironmentVariable("VMAX_NATIVE_ICON", null); }
    }

    static Image IconImage => Find<Image>("nativeIcon");

    [Fact]
    public void AdComponentsCacheThenShowAndAppEventsReachThePlugin()
    {
        Program.Boot("MiverioS");
        Run("wait 0.1");
        // The game's banner uses request 2; the sample's interstitial is set to orientation 1 and
        // its rewarded spot registers the wallet element continue.
        Assert.Contains("VMAX: showAd (spot \"YOUR_BANNER_ADSPOT_ID\", banner, request 2", Output);
        Program.Boot("VMAXSample");
        Run("wait 0.1");
        Assert.Contains("VMAX: showAd (spot \"YOUR_INTERSTITIAL_ADSPOT_ID\", interstitial, request 1, orientation 1", Output);
        Assert.Contains("VMAX: SDK initialised", Output);
        Assert.Contains("com.vmax.unity.plugin.android.WalletElementPlugin.setCurrencyIcon(\"continue\")", AndroidJavaObject.Calls);
        Assert.Contains("VMAX: initRewardedVideo \"continue\" (spot \"YOUR_REWARDED_ADSPOT_ID\"", Output);
        Assert.Contains("VMAX: showAd (spot \"YOUR_REWARDED_ADSPOT_ID\", interstitial, request 3", Output);
        // background, foreground and quit reach the rewarded spot's plugin as onPause, onResume
        // and onDestroy.
        Run("background", "foreground", "quit");
        Assert.Contains("VMAX: onPause (spot \"YOUR_REWARDED_ADSPOT_ID\"", Output);
        Assert.Contains("VMAX: onResume (spot \"YOUR_REWARDED_ADSPOT_ID\"", Output);
        Assert.Contains("VMAX: onDestroy (spot \"YOUR_REWARDED_ADSPOT_ID\"", Output);
    }

    [Fact]
    public void TestScreenSendsTheChosenSettingsToThePlugin()
    {
        Program.Boot("VMAXSample");
        Run("press Banner", "type 1 spot-b", "press Load Ad", "wait 0.1");
        // Orientation 2 is the plugin's default, auto. With no , flag at the end, this plugin was
        // built with flag false.
        Assert.Contains("VMAX: loadAd (spot \"spot-b\", banner, request 1, orientation 2, position 8, refresh on)", Output);
        Assert.Contains("adViewDidLoadAd requestCode : 1", Output);
        Run("press Frame", "type 1 spot-f", "press Load Ad");
        Assert.Contains("VMAX: loadAd (spot \"spot-f\", frame, request 1", Output);
        // Portrait and Landscape reach cacheAdWithOrientation as 1 and 0, which only print the
        // value, so the kept orientation stays 2.
        Run("press Interstitial", "type 1 spot-i", "press Portrait", "press Cache Ad", "press Landscape", "press Cache Ad", "press Show Ad", "wait 0.1");
        Assert.Contains("VMAX: cacheAd orientation 1 (spot \"spot-i\", interstitial, request 1, orientation 2, position 8, refresh off)", Output);
        Assert.Contains("VMAX: cacheAd orientation 0 (spot \"spot-i\"", Output);
        Assert.Contains("Full screen ad cached called requestCode : 1", Output);
        Assert.Contains("VMAX: showAd (spot \"spot-i\"", Output);
        // type 2 50 fills the amount the three currency buttons pass. The check keeps the last
        // three calls and strips each one to the text after its last dot.
        Run("press Hide Banner", "press Show Banner", "type 2 50", "press Spend Virtual Currency", "press Award Virtual Currency", "press Get Total Virtual Currency");
        Assert.Contains("VMAX: hideBanner (spot \"spot-i\"", Output);
        Assert.Contains("VMAX: showBanner (spot \"spot-i\"", Output);
        Assert.Equal(new[] { "spendVirtualCurrency(\"50\")", "awardVirtualCurrency(\"50\")", "getTotalVirtualCurrency()" },
            AndroidJavaObject.Calls.GetRange(AndroidJavaObject.Calls.Count - 3, 3).ConvertAll(c => c.Substring(c.LastIndexOf('.') + 1)));
        Run("press Reward Video", "wait 0.1");
        // Reward video and offerwall use the wallet element Gold Coins, and the offerwall loads
        // with request code 2.
        Assert.Contains("VMAX: initRewardedVideo \"Gold Coins\" (spot \"spot-i\", interstitial, request 1", Output);
        Run("press Offerwall", "wait 0.1");
        Assert.Contains("new com.vmax.unity.plugin.android.OfferwallPlugin(\"Gold Coins\")", AndroidJavaObject.Calls);
        Assert.Contains("VMAX: loadAd (spot \"spot-i\", interstitial, request 2", Output);
        Assert.Contains("adViewDidLoadAd requestCode : 2", Output);
    }

    [Fact]
    public void NativeIconDownloadsIntoTheButtonTracksItsImpressionAndClicksReachThePlugin()
    {
        var file = Path.GetTempFileName();
        // A 48 by 32 icon is placed at (1060, 960) before loading and later moved to (540, 960).
        // The impression flag, read by reflection, is expected true after 1.1 seconds at the first
        // spot and false after the move.
        Icon(file, 48, 32);
        Program.Boot("VMAXSample");
        IconImage.transform.position = new Vector3(1060, 960, 0);
        LoadNative(new Uri(file).AbsoluteUri);
        File.Delete(file);
        Assert.Contains("Ad is cached!!", Output);
        Assert.Equal(48, IconImage.sprite.texture.width);
        Assert.Equal(32, IconImage.sprite.texture.height);
        Run("press nativeIcon");
        // A click on the loaded icon reaches the plugin's _onIconClicked with the native spot and
        // request 3.
        Assert.Contains("VMAX: icon clicked (spot \"spot-n\", native, request 3", Output);

        var component = Find<VMaxNativeAdComponent>("nativeIcon");
        var tracking = typeof(VMaxNativeAdComponent).GetField("canTrackImpression", BindingFlags.NonPublic | BindingFlags.Instance);
        Run("wait 1.1");
        Assert.True((bool)tracking.GetValue(component));
        IconImage.transform.position = new Vector3(540, 960, 0);
        Run("wait 1.1");
        Assert.False((bool)tracking.GetValue(component));
    }

    [Fact]
    public void NativeFailuresKeepThePlaceholderOnlyRequestCodeThreeIsReadAndALaterCacheLoads()
    {
        Program.Boot("VMAXSample");
        var placeholder = IconImage.sprite;
        // A null url makes the plugin answer didFailedToCacheAd, which is logged with request 3.
        LoadNative(null);
        Assert.Contains("Full screen ad cached failed 3", Output);
        var app = Find("AndroidVMAXUnitySampleApp");
        // Sent by hand, request code 4 is ignored entirely. Request code 3 with an empty imageIcon
        // is read but fails to render, keeping the placeholder and leaving clicks dead.
        app.SendMessage("adViewDidCacheAd", "{\"requestCode\":4,\"imageIcon\":{}}");
        Assert.DoesNotContain("Native adViewDidCacheAd", Output);
        app.SendMessage("adViewDidCacheAd", "{\"requestCode\":3,\"imageIcon\":{}}");
        Assert.Contains("Ad failed to render by provided element!", Output);
        Assert.Same(placeholder, IconImage.sprite);
        Run("press nativeIcon");
        Assert.DoesNotContain("Clicked!!", Output);

        var file = Path.GetTempFileName();
        // A missing file gives error 900, and an 8 by 8 icon gives 901 exactly once. A 48 by 32
        // icon then loads through Cache Ad, so the earlier failures do not block a later cache.
        LoadNative(new Uri(file + ".missing").AbsoluteUri);
        Assert.Contains("Error Code : 900", Output);
        Icon(file, 8, 8);
        LoadNative(new Uri(file).AbsoluteUri);
        Assert.Equal(1, Count("Error Code : 901"));
        Icon(file, 48, 32);
        LoadNative(new Uri(file).AbsoluteUri, "Cache Ad");
        File.Delete(file);
        Assert.Contains("Ad is cached!!", Output);
        Assert.Equal(48, IconImage.sprite.texture.width);
    }

    [Fact]
    public void RewardVideoSendsCustomDataAsAFlatJsonObject()
    {
        // setCustomData sends the dictionary as one flat JSON object in its string argument, and
        // an empty dictionary as {}; Calls[^1] is the latest Android call.
        var video = new RewardVideo("w");
        video.setCustomData(new Dictionary<string, string> { { "a", "1" }, { "b", "2" } });
        Assert.EndsWith("setCustomData(\"{\"a\":\"1\",\"b\":\"2\"}\")", AndroidJavaObject.Calls[^1]);
        video.setCustomData(new Dictionary<string, string>());
        Assert.EndsWith("setCustomData(\"{}\")", AndroidJavaObject.Calls[^1]);
    }
}
