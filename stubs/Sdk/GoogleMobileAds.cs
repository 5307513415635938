// Stand-in for the AdMob SDK (GoogleMobileAds.Api): loads succeed on a later frame; a shown rewarded
// ad rewards, then closes, on a later frame; banners only record shown or hidden.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("AdMob.Initialize " + appId);
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;
        private bool loaded;
        public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) => Engine.Post(() => loaded = true);
        public bool IsLoaded() => loaded;

        public void Show()
        {
            Debug.Log("AdMob: rewarded video shown");
            loaded = false;
            Engine.Post(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward());
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class InterstitialAd
    {
        private bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => Engine.Post(() => loaded = true);
        public bool IsLoaded() => loaded;

        public void Show()
        {
            Debug.Log("AdMob: interstitial shown");
            loaded = false;
            Engine.Post(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }

    public class BannerView
    {
        public bool Shown { get; private set; }
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }

        public void LoadAd(AdRequest request) => Show();

        public void Show()
        {
            Shown = true;
            Debug.Log("AdMob: banner shown");
        }

        public void Hide()
        {
            if (Shown) Debug.Log("AdMob: banner hidden");
            Shown = false;
        }
    }
}
