// Stand-in for the Play Games plug-in and its sign-in and game services (not their code). Sign-in
// succeeds as a local player; achievements and scores are recorded per id; the real-time client
// makes a room of this player and GPGS_OPPONENTS opponents (1 to 3, default 1), and the host program
// delivers what the peers would send.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly LocalUser user = new LocalUser();
        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, int> Increments = new Dictionary<string, int>();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());
        public static bool DebugLogEnabled { get; set; }
        public RealTimeMultiplayerClient RealTime { get; } = new RealTimeMultiplayerClient();
        public ILocalUser localUser => user;

        /// <summary>Starts a fresh client for this configuration.</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        bool SignedIn(Action<bool> callback)
        {
            if (user.authenticated) return true;
            Debug.Log("Play Games: not signed in");
            callback?.Invoke(false);
            return false;
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!SignedIn(callback)) return;
            Achievements[achievementID] = progress;
            Debug.Log("Play Games: achievement " + achievementID + " at " + progress + "%");
            callback?.Invoke(true);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (!SignedIn(callback)) return;
            Increments[achievementID] = (Increments.TryGetValue(achievementID, out var s) ? s : 0) + steps;
            Debug.Log("Play Games: achievement " + achievementID + " +" + steps + " step(s)");
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!SignedIn(callback)) return;
            Scores[board] = score;
            Debug.Log("Play Games: score " + score + " on " + board);
            callback?.Invoke(true);
        }

        /// <summary>
        /// Only logs what was recorded, whereas the plug-in opens the Play Games achievements
        /// screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Debug.Log("Play Games achievements:" + (Achievements.Count + Increments.Count == 0 ? " none yet" : ""));
            foreach (var a in Achievements) Debug.Log("  " + a.Key + ": " + a.Value + "%");
            foreach (var a in Increments) Debug.Log("  " + a.Key + ": " + a.Value + " step(s)");
        }

        public void ShowLeaderboardUI() => ShowLeaderboardUI(null);

        /// <summary>
        /// Logs the recorded scores, all of them when leaderboardId is null, whereas the plug-in
        /// shows the leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("Play Games leaderboard" + (leaderboardId == null ? "s:" : " " + leaderboardId + ":"));
            foreach (var s in Scores.Where(s => leaderboardId == null || s.Key == leaderboardId)) Debug.Log("  " + s.Key + ": " + s.Value);
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            /// <summary>
            /// Succeeds at once with no account or screen; the plug-in signs in through Play Games
            /// and can report false.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("Play Games: signed in as Player");
                callback?.Invoke(true);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public enum CommonStatusCodes { Success }

    public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public string ParticipantId { get; }
        public string DisplayName { get; }
        public Participant(string participantId, string displayName) { ParticipantId = participantId; DisplayName = displayName; }
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public class RealTimeMultiplayerClient
    {
        readonly Participant self = new Participant("me", "Player");
        readonly List<Participant> room = new List<Participant>();
        RealTimeMultiplayerListener listener;

        /// <summary>
        /// Unlike the plug-in, no matchmaking runs here. For example, GPGS_OPPONENTS=5 gives 3
        /// opponents, or 2 if maxOpponents is 2. The room is reported through Engine.Later, and
        /// only if this listener is still the current one by then.
        /// </summary>
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            int wanted = int.TryParse(Environment.GetEnvironmentVariable("GPGS_OPPONENTS"), out var n) ? n : 1;
            int opponents = (int)Math.Clamp(Math.Clamp(wanted, 1, 3), minOpponents, maxOpponents);
            this.listener = listener;
            room.Clear();
            room.Add(self);
            for (int i = 1; i <= opponents; i++) room.Add(new Participant("peer" + i, "Opponent " + i));
            Debug.Log("Play Games: quick game with " + opponents + " opponent(s)");
            var peers = room.Skip(1).Select(p => p.ParticipantId).ToArray();
            Engine.Later(() =>
            {
                if (this.listener != listener) return;
                listener.OnRoomSetupProgress(100);
                listener.OnPeersConnected(peers);
                listener.OnRoomConnected(true);
            });
        }

        public Participant GetSelf() => self;

        public List<Participant> GetConnectedParticipants() => room.OrderBy(p => p.ParticipantId, StringComparer.Ordinal).ToList();

        /// <summary>
        /// Only logs the data as UTF-8 text and reaches no peer, unlike the plug-in, which sends it
        /// to every participant.
        /// </summary>
        public void SendMessageToAll(bool reliable, byte[] data) =>
            Debug.Log("Play Games: sent to all" + (reliable ? " (reliable): " : ": ") + Encoding.UTF8.GetString(data));

        public void LeaveRoom()
        {
            var l = listener;
            listener = null;
            room.Clear();
            Debug.Log("Play Games: left the room");
            l?.OnLeftRoom();
        }

        /// <summary>The host's part: a peer in the room sends a message to this player.</summary>
        public bool Deliver(string senderId, string message)
        {
            if (listener == null || !room.Any(p => p.ParticipantId == senderId && p != self)) return false;
            listener.OnRealTimeMessageReceived(true, senderId, Encoding.UTF8.GetBytes(message));
            return true;
        }

        /// <summary>The host's part: a peer disconnects.</summary>
        public bool Drop(string participantId)
        {
            var p = room.FirstOrDefault(x => x.ParticipantId == participantId && x != self);
            if (listener == null || p == null) return false;
            room.Remove(p);
            listener.OnPeersDisconnected(new[] { participantId });
            listener.OnParticipantLeft(p);
            return true;
        }

        /// <summary>The host's part: the connection to the room is lost.</summary>
        public bool Lose()
        {
            if (listener == null) return false;
            LeaveRoom();
            return true;
        }
    }
}

// Bare declarations of what only src/GooglePlayGames/AndroidJavaClient.cs names.
namespace GooglePlayGames.OurUtils
{
    public static class Logger { }
}

namespace GooglePlayGames.Native
{
    public static class Types { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}
