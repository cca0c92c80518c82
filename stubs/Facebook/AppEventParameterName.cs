// Stand-in for the Facebook SDK for Unity's AppEventParameterName (Facebook.Unity, not rebuilt): the constants src uses.
namespace Facebook.Unity
{
    public static class AppEventParameterName
    {
        public const string ContentID = "fb_content_id";
        public const string Description = "fb_description";
        public const string Success = "fb_success";
    }
}
