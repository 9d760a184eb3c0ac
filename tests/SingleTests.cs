/*
 * Plays single-player rounds from the menu and checks the countdown, scoring, picture rows, road,
 * timer bar, ads, result and bus unlocks. StartRound enters a round and waits out the 4.1 second
 * countdown. ClearRow then taps each shown picture in order. The timer bar is read as a fraction
 * of ten seconds, so 3 seconds show as 0.3 of it. GameTest makes the rewarded ad ready and
 * finished unless a test turns it off.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class SingleTests : GameTest
{
    void StartRound()
    {
        ToMenu();
        Run("press clickSingle", "wait 4.1");
    }

    /// <summary>
    /// Taps the kind after the first shown picture, wrapping at 4, so it differs from the picture
    /// due first: a first picture of kind 3 gives jawab0.
    /// </summary>
    void WrongTap() => Run("press jawab" + (Pictures()[0] + 1) % 4);

    static string Score => Find<Text>("skorT").text;
    static float Fill => Find<Image>("timerbar").fillAmount;

    [Fact]
    public void CountdownThenAClearedRowScoresAndMovesTheBusWithTheCamera()
    {
        ToMenu();
        Run("press clickSingle", "wait 0.1");
        // The countdown shows 3, 2 and 1 a second apart, and no pictures appear until it ends; by
        // 4.1 seconds the first row has 3.
        Assert.Equal("3", Find<Text>("countT").text);
        Run("wait 1");
        Assert.Equal("2", Find<Text>("countT").text);
        Run("wait 1");
        Assert.Equal("1", Find<Text>("countT").text);
        Assert.Empty(Pictures());
        Run("wait 2");
        Assert.Equal(3, Pictures().Length);
        var bus = Find("Bis0(Clone)").transform;
        float busZ = bus.position.z, camZ = Find("cam").transform.position.z;
        // A cleared row scores 1 and moves the bus one unit toward negative z, with the camera
        // following.
        ClearRow();
        Assert.Equal("1", Score);
        Assert.Equal(busZ - 1, bus.position.z, 3);
        Assert.True(Find("cam").transform.position.z < camZ);
    }

    [Fact]
    public void StreakBonusStartsAtTheThirdRowAndAWrongTapResetsItAndCostsThreeSeconds()
    {
        StartRound();
        // Rows add 1, 1, 4 and 5, giving totals of 1, 2, 6 and 11. The wrong tap then takes 0.3 of
        // the bar and keeps the same row, and the next row adds 1 again.
        ClearRow();
        ClearRow();
        Assert.Equal("2", Score);
        ClearRow();
        Assert.Equal("6", Score);
        ClearRow();
        Assert.Equal("11", Score);
        float fill = Fill;
        var before = Pictures().Length;
        WrongTap();
        Assert.Equal(fill - 0.3f, Fill, 2);
        Assert.Equal(before, Pictures().Length);
        ClearRow();
        Assert.Equal("12", Score);
    }

    [Fact]
    public void PicturesGrowEverySecondRowUpToNineAndTheRoadLeapsAhead()
    {
        StartRound();
        // Rows 1 to 14 expect min(9, 3 + row / 2) pictures with integer division: row 1 gives 3,
        // rows 2 and 3 give 4, row 12 reaches 9 and row 14 stays at 9.
        for (int row = 1; row <= 14; row++)
        {
            ClearRow();
            Assert.Equal(System.Math.Min(9, 3 + row / 2), Pictures().Length);
            // The road has not moved by row 11; after row 14, road0 is at z -24 and road1 at -12.
            if (row == 11) Assert.Equal(0, Find("road0").transform.position.z);
        }
        Assert.Equal(-24, Find("road0").transform.position.z);
        Assert.Equal(-12, Find("road1").transform.position.z);
    }

    [Fact]
    public void ARowAddsThreeSecondsUpToTheTenSecondCap()
    {
        StartRound();
        // About 5 of 10 seconds gone leaves near 0.5. A row adds 0.3 and its 0.3 second wait
        // drains 0.03, giving about 0.77. The next row would pass 1, so it is held at the cap and
        // drains to about 0.97.
        Run("wait 5");
        ClearRow();
        Assert.InRange(Fill, 0.75f, 0.8f);
        ClearRow();
        Assert.InRange(Fill, 0.96f, 1f);
    }

    [Fact]
    public void PauseStopsTheTimerReturnResumesAndHomeLoadsTheMenu()
    {
        StartRound();
        // While paused, the bar holds its value for a full second; after return, one second drains
        // more than 0.05 of it.
        Run("press clickPause");
        float fill = Fill;
        Run("wait 1");
        Assert.True(Shown("canvasPause"));
        Assert.Equal(fill, Fill);
        Run("press clickReturn", "wait 1");
        Assert.False(Shown("canvasPause"));
        Assert.True(Fill < fill - 0.05f);
        Run("press clickPause", "press clickHome", "wait 0.1");
        Assert.Equal("MenuS", Engine.Scene);
    }

    [Fact]
    public void TimeOutOffersTheRewardedContinueOnlyOnce()
    {
        StartRound();
        // A time out with the ad ready shows the offer, not the result. Watching refills the bar,
        // which is near half after 5 more seconds. The second time out goes straight to the result
        // with score 1.
        Run("wait 10.1");
        Assert.True(Shown("canvasAds"));
        Assert.False(Shown("canvasResult"));
        Run("press showRewardedAds");
        Assert.False(Shown("canvasAds"));
        Run("wait 5");
        Assert.InRange(Fill, 0.45f, 0.55f);
        ClearRow();
        Run("wait 10");
        Assert.False(Shown("canvasAds"));
        Assert.Equal("1", ResultText(0));
    }

    [Fact]
    public void DecliningOrNoReadyAdShowsTheResult()
    {
        StartRound();
        // Declining with showResult goes to the result; with no ad ready, the offer is skipped on
        // the next time out.
        Run("wait 10.1", "press showResult");
        Assert.False(Shown("canvasAds"));
        Assert.True(Shown("canvasResult"));

        Advertisement.Ready = false;
        Run("press clickReplay", "wait 4.1", "wait 10.1");
        Assert.False(Shown("canvasAds"));
        Assert.True(Shown("canvasResult"));
    }

    [Fact]
    public void ResultKeepsTheBestAlternatesInterstitialsAndCountsPlays()
    {
        StartRound();
        ClearRow();
        ClearRow();
        Run("wait 10.1", "press showResult");
        Assert.Equal("2", ResultText(0));
        // A new best of 2 is stored under bestSkor0 and offers the leaderboard submit; the same
        // score on the next play shows Best: 2 with no submit button.
        Assert.Equal("Best!, submit", ResultText(1));
        Assert.Equal(2, PlayerPrefs.GetInt("bestSkor0"));
        // The one interstitial counted so far is the menu's from ToMenu, so the first result adds
        // none and the second adds one, making 2.
        Assert.Equal(1, Count("Unity Ads: interstitial shown"));
        Assert.Equal(100, PlayGamesPlatform.Instance.Achievements[GPGSIds.achievement_play_1_single]);
        Run("press clickSubmitToLeaderBoard");
        Assert.Equal(2, PlayGamesPlatform.Instance.Scores[GPGSIds.leaderboard_single]);
        Assert.Contains("Play Games leaderboard " + GPGSIds.leaderboard_single + ":", Output);

        Run("press clickReplay", "wait 0.1");
        Assert.Equal("3", Find<Text>("countT").text);
        Run("wait 4");
        ClearRow();
        ClearRow();
        Run("wait 10.1", "press showResult");
        Assert.Equal("Best: 2", ResultText(1));
        Assert.False(Shown("clickSubmitToLeaderBoard"));
        Assert.Equal(2, Count("Unity Ads: interstitial shown"));
        // Plays 3 to 5 each wait 14.2 seconds, countdown plus timer, then decline the ad; after
        // the fifth, one increment is expected on the five-play achievement.
        for (int play = 3; play <= 5; play++) Run("press clickReplay", "wait 14.2", "press showResult");
        Assert.Equal(1, PlayGamesPlatform.Instance.Increments[GPGSIds.achievement_play_5_single]);
        Run("press clickHome", "wait 0.1");
        Assert.Equal("MenuS", Engine.Scene);
    }

    [Fact]
    public void EachResultUnlocksAtMostTheBusOfItsHighestThreshold()
    {
        StartRound();
        // showResult brings up canvasResult so its ResultS can be fed scores directly.
        SingleS.instance.showResult();
        var results = Find<ResultS>("canvasResult");
        // 25 is not above bus 1's hint of score > 25, so bus 1 stays locked. 300 then unlocks only
        // bus 5, whose hint is > 250, leaving buses 1 to 4 locked.
        results.init(25);
        Assert.True(GlobalVarS.isLockBus(1));
        results.init(300);
        Assert.Equal(new[] { true, true, true, true, false }, Enumerable.Range(1, 5).Select(GlobalVarS.isLockBus));
        Assert.Equal(100, PlayGamesPlatform.Instance.Achievements[GPGSIds.achievement_buy_1_bus]);
        // 60 unlocks bus 2 and brings TotUnlocked to 2; the same score again finds bus 2 unlocked
        // and leaves the count at 2.
        results.init(60);
        Assert.False(GlobalVarS.isLockBus(2));
        Assert.Equal(2, GlobalVarS.TotUnlocked);
        results.init(60);
        Assert.Equal(2, GlobalVarS.TotUnlocked);
    }
}
