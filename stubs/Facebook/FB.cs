// Stand-in for the Facebook SDK for Unity's FB class (Facebook.Unity, not rebuilt): Init calls back at once; never logged in.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return false; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (callback != null)
            {
                callback(new CancelledLoginResult());
            }
        }

        internal static void Reset()
        {
            IsInitialized = false;
        }

        private sealed class CancelledLoginResult : ILoginResult
        {
            public bool Cancelled
            {
                get { return true; }
            }

            public string Error
            {
                get { return null; }
            }
        }
    }
}
