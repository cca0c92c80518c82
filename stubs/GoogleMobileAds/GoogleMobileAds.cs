// Stand-in for Google Mobile Ads' GoogleMobileAds.Api namespace (Google Mobile Ads Unity plugin, not rebuilt): src only imports it.
namespace GoogleMobileAds.Api
{
    internal static class GoogleMobileAdsPlaceholder
    {
    }
}
