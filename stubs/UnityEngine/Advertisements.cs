// Stand-in for Unity Ads (UnityEngine.Advertisements): every placement loads at once; a shown ad
// finishes on a later frame and its result callback gets Finished (or the Result a test sets).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        /// <summary>What a shown ad ends with; a test may set another result.</summary>
        public static ShowResult Result = ShowResult.Finished;

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            Debug.Log("UnityAds.Initialize " + gameId);
        }

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("UnityAds.Show " + placementId);
            Engine.Post(() => options?.resultCallback?.Invoke(Result));
        }
    }
}
