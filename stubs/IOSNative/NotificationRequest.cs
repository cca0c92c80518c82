// Stand-in for Stan's Assets' SA.IOSNative.UserNotifications.NotificationRequest (IOS Native, not rebuilt): inert; the build runs as Android.
namespace SA.IOSNative.UserNotifications
{
    public class NotificationRequest
    {
    }
}
