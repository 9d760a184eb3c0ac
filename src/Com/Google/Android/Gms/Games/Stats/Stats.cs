/*
 * Declares loading player stats through an API client as a pending result.
 */
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        PendingResult<Stats_LoadPlayerStatsResult> loadPlayerStats(GoogleApiClient googleApiClient, bool forceReload);
    }
}
