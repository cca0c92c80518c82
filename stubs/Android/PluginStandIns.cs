// Stand-ins for the project's Java plugins (ads, pay, share, permission, local notifications; Android side, not rebuilt): each answers as the Java side would, never as paid.
using System;

namespace UnityEngine
{
    // com.garbenix.utils.AdUtils: rewarded videos complete (SuccessVideoAd to the AdManager object); ads are never removed.
    internal sealed class AdsPluginStandIn : JavaPluginStandIn
    {
        internal override bool Call(string method, object[] args, out object result)
        {
            result = null;
            switch (method)
            {
                case "getIsRemoveAd":
                    result = false;
                    return true;
                case "loadRewardVideoAd":
                    Console.WriteLine("[ads] loadRewardVideoAd");
                    AndroidBridge.SendMessage(AndroidBridge.AdObjectName, AndroidBridge.RewardedVideoCompletes ? "SuccessVideoAd" : "FailVideoAd", "");
                    return true;
                case "loadInterstitialAd":
                case "loadInterstitialAdBetweenScreens":
                case "quitGame":
                case "pauseGame":
                case "finishSession":
                case "startSession":
                    Console.WriteLine("[ads] " + method + (args.Length > 0 ? " " + args[0] : ""));
                    return true;
            }
            return false;
        }
    }

    // com.garbenix.utils.PayUtils: every payment is cancelled (cancelPurchase to the Purchaser object).
    internal sealed class PayPluginStandIn : JavaPluginStandIn
    {
        internal override bool Call(string method, object[] args, out object result)
        {
            result = null;
            if (method != "doPayment")
            {
                return false;
            }
            string productId = (string)args[0];
            Console.WriteLine("[pay] doPayment " + productId + " -> cancelled");
            AndroidBridge.SendMessage(AndroidBridge.PurchaserObjectName, "cancelPurchase", productId);
            return true;
        }
    }

    // com.pelnerix.android.plugin.ShareManager: records the shared file path.
    internal sealed class SharePluginStandIn : JavaPluginStandIn
    {
        internal override bool Call(string method, object[] args, out object result)
        {
            result = null;
            if (method != "shareTextImageChooser")
            {
                return false;
            }
            string path = (string)args[1];
            AndroidBridge.SharedPaths.Add(path);
            Console.WriteLine("[share] " + path);
            return true;
        }
    }

    // com.pelnerix.android.plugin.PermissionGranter: grants; calls back (title, message, objectName, methodName, permission) with the permission.
    internal sealed class PermissionPluginStandIn : JavaPluginStandIn
    {
        internal override bool Call(string method, object[] args, out object result)
        {
            result = null;
            if (method != "grantPermission")
            {
                return false;
            }
            string permission = (string)args[4];
            Console.WriteLine("[permission] " + permission + " -> granted");
            AndroidBridge.SendMessage((string)args[2], (string)args[3], permission);
            return true;
        }
    }

    // com.pelnerix.android.plugin.LocalNotification: records what is scheduled; cancel removes.
    internal sealed class LocalNotificationPluginStandIn : JavaPluginStandIn
    {
        internal override bool Call(string method, object[] args, out object result)
        {
            result = null;
            switch (method)
            {
                case "SendNotification":
                case "SendRepeatingNotification":
                    ScheduledNotification notification = new ScheduledNotification
                    {
                        Id = Convert.ToInt32(args[0]),
                        Delay = Convert.ToInt64(args[1]),
                        Title = (string)args[method == "SendNotification" ? 2 : 3],
                        Message = (string)args[method == "SendNotification" ? 3 : 4],
                    };
                    AndroidBridge.Notifications.RemoveAll(n => n.Id == notification.Id);
                    AndroidBridge.Notifications.Add(notification);
                    Console.WriteLine("[notification] " + notification.Id + " in " + notification.Delay + "s: " + notification.Title + " / " + notification.Message);
                    return true;
                case "CancelNotification":
                    int id = Convert.ToInt32(args[0]);
                    AndroidBridge.Notifications.RemoveAll(n => n.Id == id);
                    return true;
                case "DeleteAllNotifications":
                    AndroidBridge.Notifications.Clear();
                    Console.WriteLine("[notification] all cancelled");
                    return true;
            }
            return false;
        }
    }
}
