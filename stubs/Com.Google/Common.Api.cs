// Stand-in for the Google Play services JNI wrappers in Com.Google.Android.Gms.Common.Api (GPGS plugin, not rebuilt): types src's own interfaces name.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}
