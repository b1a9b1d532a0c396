// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is fetched or shown.
// Show prints that an ad plays and answers as a viewer who watches it to the end; a test may set
// another answer. Written from how src/ uses it.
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
        /// <summary>What the viewer does with the next ads; a test may set Skipped or Failed.</summary>
        public static ShowResult result = ShowResult.Finished;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Console.WriteLine("ads: initialized " + gameId);
        }

        public static bool IsReady() { return isInitialized; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("ads: an ad plays, " + result);
            showOptions.resultCallback(result);
        }

        internal static void Reset()
        {
            isInitialized = false;
            result = ShowResult.Finished;
        }
    }
}
