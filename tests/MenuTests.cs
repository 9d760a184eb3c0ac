/*
 * Drives the splash and menu scenes through GameTest's typed commands and checks what they show,
 * log and store. Most tests start with ToMenu, which boots the splash and waits past it. The
 * timing test boots by hand so it can look at the scene between its two waits. Store payment is
 * switched per test through IAPButton.PaidByTest, which GameTest resets to unpaid. The last test
 * clears PlayerPrefs to check GlobalVarS on empty storage.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashEndLoadsMenuWithMusicInterstitialAndBanner()
    {
        Program.Boot("MiverioS");
        // After two seconds the splash scene is still loaded and Play Games is already the active
        // social platform; the next second takes it to MenuS.
        Run("wait 2");
        Assert.Equal("MiverioS", Engine.Scene);
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        Run("wait 1");
        Assert.Equal("MenuS", Engine.Scene);
        Assert.True(SoundManager.instance.musicSource.isPlaying);
        Assert.Equal("BGM", SoundManager.instance.musicSource.clip.name);
        Assert.Contains("Unity Ads: interstitial shown", Output);
        Assert.Contains("VMAX: showAd (spot \"YOUR_BANNER_ADSPOT_ID\", banner", Output);
        Assert.NotNull(Find("AdsManager"));
    }

    [Fact]
    public void MenuShowsChosenBusSignsInAndQuitsOnSecondEscape()
    {
        Program.Boot("MiverioS");
        // Set between boot and the end of the splash so the menu reads bus 3 when it builds; of
        // the six bus children only Bis3 is expected active.
        GlobalVarS.BusKe = 3;
        Run("wait 3.1");
        var buses = Find("buses").transform;
        Assert.Equal(new[] { "Bis3" }, Enumerable.Range(0, 6).Select(buses.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Assert.True(Social.localUser.authenticated);
        // The first Escape must not quit; only the second one does.
        Run("key Escape");
        Assert.False(Engine.HasQuit);
        Run("key Escape");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void PickerShowsNamesAndHintsAndKeepsOnlyAnUnlockedChoice()
    {
        ToMenu();
        // Unlocks bus 2 only, so the picker meets a locked bus at index 1 and an unlocked one at
        // index 2.
        GlobalVarS.SetBool("isLockBus2", false);
        Run("press clickSelect");
        Assert.Equal("Al-Barokah", Find<Text>("namaBusT").text);
        Assert.Equal("", Find<Text>("infoT").text);
        Run("press clickNext");
        Assert.Equal("Harapan Jaya", Find<Text>("namaBusT").text);
        Assert.Equal("Get score > 25", Find<Text>("infoT").text);
        // Closing on index 1, still locked with the hint Get score > 25, leaves the picker open.
        // One more next reaches index 2, and closing there hides it, stores BusKe 2 and swaps the
        // menu's bus from child 0 to child 2.
        Run("press clickClose");
        Assert.True(Shown("canvasSelect"));
        Run("press clickNext", "press clickClose");
        Assert.False(Shown("canvasSelect"));
        Assert.Equal(2, GlobalVarS.BusKe);
        Assert.True(Find("buses").transform.GetChild(2).gameObject.activeSelf);
        Assert.False(Find("buses").transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void PickerIndexStopsAtBothEnds()
    {
        ToMenu();
        // A prev at index 0 stays on the first name. Seven nexts on six buses would pass index 5
        // unless the index stops there, so the last name, Dyna, is expected.
        Run("press clickSelect", "press clickPrev");
        Assert.Equal("Al-Barokah", Find<Text>("namaBusT").text);
        for (int i = 0; i < 7; i++) Run("press clickNext");
        Assert.Equal("Dyna", Find<Text>("namaBusT").text);
        Assert.Equal("Get score > 250", Find<Text>("infoT").text);
    }

    [Fact]
    public void UnlockAllStaysLockedUnpaidAndUnlocksWhenTheStorePays()
    {
        ToMenu();
        // GameTest leaves the store unpaid, so the first press logs a declined purchase and
        // changes nothing: Tfull stays and bus 1 stays locked.
        Run("press Tfull");
        Assert.Contains("Store: unlock_all_buses not paid", Output);
        Assert.True(Shown("Tfull"));
        Assert.True(GlobalVarS.isLockBus(1));

        // With payment on, the same press hides Tfull, sets IsFullIAP to 1 and unlocks buses 1 to
        // 5.
        IAPButton.PaidByTest = true;
        Run("press Tfull");
        Assert.False(Shown("Tfull"));
        Assert.Equal(1, GlobalVarS.IsFullIAP);
        Assert.All(Enumerable.Range(1, 5), i => Assert.False(GlobalVarS.isLockBus(i)));
        // Reloading MenuS checks that the purchase outlasts the scene: the bottom panel comes back
        // without the Tfull button.
        UnityEngine.SceneManagement.SceneManager.LoadScene("MenuS");
        Run("wait 0.1");
        Assert.True(Shown("panelBawah"));
        Assert.False(Shown("Tfull"));
    }

    [Fact]
    public void CreditsOpenAndCloseAndLinksOpenTheirUrls()
    {
        ToMenu();
        Run("press clickCredit");
        Assert.True(Shown("canvasCredit"));
        Assert.False(Shown("panelBawah"));
        // Four links are pressed in all, the author's inside the credits and three more after
        // closing, and each must log its own Open URL line.
        Run("press clickBGMAuthor", "press clickClose");
        Assert.False(Shown("canvasCredit"));
        Assert.True(Shown("panelBawah"));
        Run("press clickMiverio", "press clickFB", "press clickTW");
        foreach (var url in new[] { "music.example/bgm-artist", "store.example/developer", "social.example/ExampleStudio", "microblog.example/examplestudio" })
            Assert.Contains("Open URL: https://" + url, Output);
    }

    [Fact]
    public void AchievementsAndLeaderboardSignInAndOpenTheirScreens()
    {
        ToMenu();
        // ToMenu alone is enough for sign-in; each button then logs its own Play Games screen.
        Assert.Contains("Play Games: signed in as Player", Output);
        Run("press clickAch");
        Assert.Contains("Play Games achievements:", Output);
        Run("press clickLeaderBoard");
        Assert.Contains("Play Games leaderboards:", Output);
    }

    [Fact]
    public void BoolsAreStoredInvertedAndAnUnstoredBusIsLocked()
    {
        // Empties storage first, so isLockBus(4) and BusKe show what a missing key gives: locked
        // and 0.
        PlayerPrefs.DeleteAll();
        Assert.True(GlobalVarS.isLockBus(4));
        // SetBool writes the inverse, true stored as 0 and false as 1, and GetBool turns it back.
        GlobalVarS.SetBool("k", true);
        Assert.Equal(0, PlayerPrefs.GetInt("k"));
        Assert.True(GlobalVarS.GetBool("k"));
        GlobalVarS.SetBool("k", false);
        Assert.Equal(1, PlayerPrefs.GetInt("k"));
        Assert.False(GlobalVarS.GetBool("k"));
        Assert.Equal(0, GlobalVarS.BusKe);
    }
}
