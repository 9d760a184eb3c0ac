/*
 * Plays matched multiplayer rounds, feeding peer messages through the peer command and reading the
 * log text isiT and the spawned buses. Match goes from the menu into matchmaking and sends the
 * given peer messages. It then waits 1.1 seconds for the buses to be placed. Bus choices travel as
 * B<index>,<bus> and moves as M<index>,<z>, and the tests check both sending and receiving.
 * Without GPGS_OPPONENTS the tests expect two buses, one per player.
 */
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MultiTests : GameTest
{
    /// <summary>
    /// Peer messages go in before the 1.1 second wait that ends with the buses spawned, so bus
    /// choices they carry show up in Buses().
    /// </summary>
    void Match(params string[] peerMessages)
    {
        ToMenu();
        Run("press clickMulti");
        Assert.True(Shown("canvasMulti"));
        Run("press clickMatchMaking", "wait 0.1");
        Run(peerMessages);
        Run("wait 1.1");
    }

    /// <summary>
    /// Spawned buses are the objects whose names end in (Clone), taken in Engine.Objects order,
    /// which the tests expect to follow the player index.
    /// </summary>
    static GameObject[] Buses() => Engine.Objects.Where(o => o.name.EndsWith("(Clone)")).ToArray();

    static string Log => Find<Text>("isiT").text;

    [Fact]
    public void MatchmakingOpensTheRoomAndGivesEachPlayerTheBusTheyChose()
    {
        // Three opponents make four players. The variable is cleared in finally so later tests get
        // the default room even when a step throws.
        Environment.SetEnvironmentVariable("GPGS_OPPONENTS", "3");
        try
        {
            ToMenu();
            GlobalVarS.BusKe = 1;
            Run("press clickMulti", "press clickMatchMaking", "wait 0.1", "peer peer1 B1,2", "peer peer2 B2,4", "peer peer3 B3,5", "wait 1.1");
        }
        finally { Environment.SetEnvironmentVariable("GPGS_OPPONENTS", null); }
        // BusKe 1 makes the local player send B0,1. With peers choosing 2, 4 and 5, the buses come
        // out as Bis1, Bis2, Bis4 and Bis5, one unit apart and centred, from index 0 at x -1.5 to
        // index 3 at 1.5.
        Assert.Contains("Play Games: sent to all (reliable): B0,1", Output);
        Assert.Contains("Opponent 3", Log);
        var buses = Buses();
        Assert.Equal(new[] { "Bis1(Clone)", "Bis2(Clone)", "Bis4(Clone)", "Bis5(Clone)" }, buses.Select(b => b.name));
        Assert.Equal(new[] { -1.5f, -0.5f, 0.5f, 1.5f }, buses.Select(b => b.transform.position.x));
        // Only the local bus, index 0, gets the camera and an active child 2.
        Assert.Same(buses[0].transform, Find<CameraFollow>("cam").target);
        Assert.True(buses[0].transform.GetChild(2).gameObject.activeSelf);
        Assert.False(buses[3].transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void TapsWaitForTheCountdownAndMovesAreSentAndReceived()
    {
        Match();
        // Taps during the countdown must not count; nothing in the log mentions Bener yet.
        Run("press jawab0", "press jawab1", "press jawab2", "press jawab3");
        Assert.DoesNotContain("Bener", Log);
        Run("wait 4");
        Assert.True(Shown("clickPause"));
        // A cleared row scores 1 and sends the local move as M0,-1, index 0 at z -1. A peer's
        // M1,-2.5 puts bus 1 at z -2.5 and starts its child 1 particles.
        ClearRow();
        Assert.Equal("1", Find<Text>("skorT").text);
        Assert.Contains("Play Games: sent to all: M0,-1", Output);
        Run("peer peer1 M1,-2.5", "wait 0.3");
        Assert.Equal(-2.5f, Buses()[1].transform.position.z, 3);
        Assert.True(Buses()[1].transform.GetChild(1).GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void MalformedOrOutOfRangeMessagesAreDroppedOrLogged()
    {
        // Bus messages without a comma, with a non-number, with a negative index, or with index 5
        // in a two-player room, then move messages of the same kinds. Only the out-of-range
        // indexes are expected in the log, and both buses keep Bis0, with bus 1 unmoved at z 0.
        Match("peer peer1 B", "peer peer1 Bx,1", "peer peer1 B-1,2", "peer peer1 B5,1");
        Run("peer peer1 M", "peer peer1 M1", "peer peer1 Mx,2", "peer peer1 M-1,2", "peer peer1 M7,1");
        Assert.Contains("Ignored bus message with invalid index 5", Log);
        Assert.Contains("Ignored move message with invalid index 7", Log);
        Assert.Equal(new[] { "Bis0(Clone)", "Bis0(Clone)" }, Buses().Select(b => b.name));
        Assert.Equal(0, Buses()[1].transform.position.z);
    }

    [Fact]
    public void ADroppedPeerPlaysItsEffectAndALostRoomShowsTheNotice()
    {
        Match();
        // Dropping peer1 plays its bus's child 4 effect and logs the leave. Losing the room shows
        // canvasNotif and stops the timer bar, which is still equal a second later.
        Run("wait 4", "drop peer1");
        Assert.True(Buses()[1].transform.GetChild(4).GetComponent<ParticleSystem>().isPlaying);
        Assert.Contains("peer1 has left", Log);
        Run("lost");
        Assert.True(Shown("canvasNotif"));
        float fill = Find<Image>("timerbar").fillAmount;
        Run("wait 1");
        Assert.Equal(fill, Find<Image>("timerbar").fillAmount);
        Run("press backToMenu", "wait 0.1");
        Assert.Equal("MenuS", Engine.Scene);
    }

    [Fact]
    public void TimeOutShowsTheMultiplayerResultAndHomeOrReplayLeaveTheRoom()
    {
        Match();
        // 4 seconds of countdown plus the 10 second timer, with 0.1 to spare, ends the round.
        Run("wait 14.1");
        Assert.True(Shown("canvasResult"));
        // The multiplayer result shows Best: 0 and writes no single-player best key, but it still
        // completes the one-multiplayer-play achievement.
        Assert.Equal("Best: 0", ResultText(1));
        Assert.False(PlayerPrefs.HasKey("bestSkor0"));
        Assert.Equal(100, PlayGamesPlatform.Instance.Achievements[GPGSIds.achievement_play_1_multiplayer]);
        // Replay leaves the room, reloads MultiS and rebuilds two buses; pausing and going home
        // returns to MenuS.
        Run("press clickReplay", "wait 0.1");
        Assert.Equal("MultiS", Engine.Scene);
        Assert.Contains("Play Games: left the room", Output);
        Run("wait 1.1");
        Assert.Equal(2, Buses().Length);
        Run("wait 4", "press clickPause", "press clickHome", "wait 0.1");
        Assert.Equal("MenuS", Engine.Scene);
        Assert.False(PlayGamesPlatform.Instance.RealTime.Lose());
    }
}
