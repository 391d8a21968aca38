// Stand-in for Unity Ads (not the service): a rewarded video that reports NextResult at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Stand-in extra: what the next video reports (Finished unless a test changes it).
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(NextResult);
        }
    }
}
