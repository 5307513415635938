using System.Collections.Generic;
using UnityEngine;

namespace Clicker
{
    /// <summary>
    /// Reports ad views to the attribution SDK. Lives in the Preload scene and is kept across
    /// scene loads.
    /// </summary>
    public class AppsFlyerManager : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void TrackAdWatched(AdsNetwork network)
        {
            AppsFlyerSDK.AppsFlyer.sendEvent("ad_watched", new Dictionary<string, string> {
                { "network", network.ToString() }
            });
        }
    }
}
