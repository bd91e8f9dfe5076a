// Stand-in for the ad service (UnityEngine.Advertisements). An ad service is not rebuilt: the ad is
// ready and every Show answers Finished, unless the host makes it not ready or sets another result.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;
        public static bool IsReady(string placementId) => ready;
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("[ads] " + placementId + ": " + result);
            showOptions.resultCallback?.Invoke(result);
        }
    }
}
