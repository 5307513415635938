// Stand-in for Unity Ads (UnityEngine.Advertisements): every placement loads at once; a shown ad
// finishes on a later frame and its result callback gets Finished.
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

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            Debug.Log("UnityAds.Initialize " + gameId);
        }

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("UnityAds.Show " + placementId);
            Engine.Post(() => options?.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
