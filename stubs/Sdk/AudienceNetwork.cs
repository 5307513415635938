// Stand-in for the Audience Network SDK: LoadAd succeeds on a later frame; a shown ad logs its
// impression, then closes, on later frames.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBRewardedVideoAdBridgeCallback();
    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    public class RewardedVideoAd : IDisposable
    {
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidLoad, RewardedVideoAdWillLogImpression, RewardedVideoAdDidClick,
            RewardedVideoAdDidSucceed, RewardedVideoAdDidFail, RewardedVideoAdDidClose, rewardedVideoAdActivityDestroyed;
        public FBRewardedVideoAdBridgeErrorCallback RewardedVideoAdDidFailWithError;

        public RewardedVideoAd(string placementId) { }
        public void Register(GameObject gameObject) { }
        public void LoadAd() => Engine.Post(() => RewardedVideoAdDidLoad?.Invoke());

        public bool Show()
        {
            Debug.Log("AudienceNetwork: rewarded video shown");
            Engine.Post(() => RewardedVideoAdWillLogImpression?.Invoke());
            Engine.Post(() => RewardedVideoAdDidClose?.Invoke(), 2);
            return true;
        }

        public void Dispose() { }
    }

    public class InterstitialAd : IDisposable
    {
        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick,
            interstitialAdDidClose, interstitialAdActivityDestroyed;
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId) { }
        public void Register(GameObject gameObject) { }
        public void LoadAd() => Engine.Post(() => InterstitialAdDidLoad?.Invoke());

        public bool Show()
        {
            Debug.Log("AudienceNetwork: interstitial shown");
            Engine.Post(() => InterstitialAdWillLogImpression?.Invoke());
            Engine.Post(() => interstitialAdDidClose?.Invoke(), 2);
            return true;
        }

        public void Dispose() { }
    }
}
