// Bare declarations of the Google Play services types that src/Com names; nothing calls them.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public interface PendingResult<R> where R : Result { }

    public class GoogleApiClient { }
}
