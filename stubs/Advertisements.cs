// Stand-in for Unity Ads, not the service: there is no ad network, so a rewarded video says that
// it plays and finishes at once.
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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("ad: rewarded video");
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
