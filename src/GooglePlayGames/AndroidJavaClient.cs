/*
 * Declares the internal contracts a platform client fills in: building the platform configuration,
 * creating a token client for a player, and fetching player stats through a status callback, plus
 * a progress-report delegate.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using Types = GooglePlayGames.Native.Types;

namespace GooglePlayGames {
    internal interface IClientImpl {
        PlatformConfiguration CreatePlatformConfiguration ();

        TokenClient CreateTokenClient (string playerId, bool reset);

        void GetPlayerStats (IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);

    }

    internal delegate void ReportProgress (string id, double progress, Action<bool> callback);

    internal interface TokenClient {
        string GetEmail ();

        void GetEmail (Action<CommonStatusCodes, string> callback);

        string GetAccessToken ();

        /// <summary>
        /// The id token arrives only through the callback, while the email has both a direct and a
        /// callback form.
        /// </summary>
        void GetIdToken (string serverClientId, Action<string> idTokenCallback);

        void SetRationale (string rationale);
    }
}
