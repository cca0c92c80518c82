// Stand-in for Unity Ads (UnityEngine.Advertisements, not rebuilt): no ad is shown; Initialize and Show are printed, Show reports the ad as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId)
        {
            Console.WriteLine("[unityads] Initialize " + gameId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[unityads] Show " + placementId + " -> Finished");
            if (options.resultCallback != null)
            {
                options.resultCallback(ShowResult.Finished);
            }
        }
    }
}
