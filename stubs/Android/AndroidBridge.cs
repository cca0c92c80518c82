// Stand-in for the Android side of the Unity player (Java plugins and UnitySendMessage, not rebuilt): routes static calls by class name, answers by messages to named GameObjects on a later frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal abstract class JavaPluginStandIn
    {
        // Returns false for a method the plugin does not know.
        internal abstract bool Call(string method, object[] args, out object result);
    }

    internal sealed class ScheduledNotification
    {
        internal int Id;
        internal long Delay;
        internal string Title;
        internal string Message;
    }

    internal static class AndroidBridge
    {
        private struct Message
        {
            internal string ObjectName;
            internal string Method;
            internal string Arg;
        }

        internal static readonly Dictionary<string, JavaPluginStandIn> Plugins = new Dictionary<string, JavaPluginStandIn>
        {
            { "com.garbenix.utils.AdUtils", new AdsPluginStandIn() },
            { "com.garbenix.utils.PayUtils", new PayPluginStandIn() },
            { "com.pelnerix.android.plugin.ShareManager", new SharePluginStandIn() },
            { "com.pelnerix.android.plugin.PermissionGranter", new PermissionPluginStandIn() },
            { "com.pelnerix.android.plugin.LocalNotification", new LocalNotificationPluginStandIn() },
        };

        // Every static call made, as "class.method", in order.
        internal static readonly List<string> Calls = new List<string>();
        internal static readonly List<string> SharedPaths = new List<string>();
        internal static readonly List<ScheduledNotification> Notifications = new List<ScheduledNotification>();

        internal static string AdObjectName = "AdManager";
        internal static string PurchaserObjectName = "Purchaser";
        internal static bool RewardedVideoCompletes = true;

        private static readonly Queue<Message> s_pending = new Queue<Message>();

        internal static object CallStatic(string className, string method, object[] args)
        {
            Calls.Add(className + "." + method);
            JavaPluginStandIn plugin;
            object result = null;
            if (!Plugins.TryGetValue(className, out plugin) || !plugin.Call(method, args, out result))
            {
                Console.WriteLine("[android] " + className + "." + method);
            }
            return result;
        }

        // What the Java side's UnitySendMessage does: delivered by the next Pump.
        internal static void SendMessage(string objectName, string method, string arg)
        {
            s_pending.Enqueue(new Message { ObjectName = objectName, Method = method, Arg = arg });
        }

        // Call once per frame, before the Updates: delivers the messages sent before this call.
        internal static void Pump()
        {
            int count = s_pending.Count;
            for (int i = 0; i < count; i++)
            {
                Message message = s_pending.Dequeue();
                GameObject target = GameObject.Find(message.ObjectName);
                if (target == null)
                {
                    Console.WriteLine("[android] no GameObject " + message.ObjectName + " for " + message.Method);
                    continue;
                }
                target.Dispatch(message.Method, message.Arg);
            }
        }

        internal static void Reset()
        {
            s_pending.Clear();
            Calls.Clear();
            SharedPaths.Clear();
            Notifications.Clear();
            AdObjectName = "AdManager";
            PurchaserObjectName = "Purchaser";
            RewardedVideoCompletes = true;
        }
    }
}
