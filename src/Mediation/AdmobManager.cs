using System;
using Clicker;
using static Clicker.Core;
using GoogleMobileAds.Api;
using UnityEngine;


namespace Mediation
{
    public class AdmobManager : MonoBehaviour, IAdsManager
    {
        internal InterstitialAd interstitial;
        internal RewardBasedVideoAd rewardBasedVideo;
        internal BannerView bannerView;
        AdsPlacement placement;
        string objectId;
        bool watchingVideo=false;
        bool _videoCompleted=false;
        bool _videoClosed=false;
        private Action callback;
        bool bannerRequested = false;

        void Awake()
        {
            init();
        }

        void init()
        {
#if UNITY_EDITOR

                string appId = "ADMOB_APP_ID_ANDROID";
#elif UNITY_ANDROID
                string appId = AdsConfigs.AdmobAppIdAndroid;
#elif UNITY_IPHONE
                string appId = AdsConfigs.AdmobAppIdIOS;
#else
                string appId = "unexpected_platform";
#endif
            MobileAds.Initialize(appId);
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            RequestInterstitial();
            RequestRewardBasedVideo();
            RequestBanner();
        }

        public bool IsVideoReady(AdsPlacement placement)
        {
            if (placement == AdsPlacement.periodic)
            {
                return interstitial!=null && interstitial.IsLoaded();
            }
            else
            {
                return rewardBasedVideo!=null && rewardBasedVideo.IsLoaded();
            }
        }
        
        void Update () {
            if (watchingVideo)
            {
        
                if (_videoCompleted)
                {
                 
                    Analytics.SendVideoAdsEvent(placement, AdsResult.watched, objectId, AdsNetwork.admob);
                    callback?.Invoke();
                    callback = null;
                    watchingVideo = false;
                }

                if (_videoClosed)
                {
                    RequestRewardBasedVideo();
                    Analytics.SendVideoAdsEvent(placement, AdsResult.canceled, objectId, AdsNetwork.admob);
              
                    callback = null;
                    watchingVideo = false;
                }
            }
        }

        public void ShowBottomBanner()
        {
            if (!bannerRequested)
            {
                bannerRequested = true;
                AdRequest request = new AdRequest.Builder().Build();
                bannerView.LoadAd(request);
            }
            else
            {
                bannerView.Show();
            }
        }

        public void HideBottomBanner()
        {
           
            bannerView.Hide();
        }

        public void ShowRewarded(Action successCallback, AdsPlacement placement, string objectId)
        {
            if (IsVideoReady(placement))
            {
                this.callback = successCallback;
                this.placement = placement;
                this.objectId = objectId;

                watchingVideo = true;
                _videoClosed = false;
                _videoCompleted = false;
                rewardBasedVideo.Show();
                AppsFlyer.TrackAdWatched(AdsNetwork.admob);
            }
            else
            {
                Debug.Log("revard don't ready");
            }
        }

        public void ShowSimpleAd(AdsPlacement placement, string objectId)
        {
            if (IsVideoReady(placement))
            {
                this.placement = placement;
                this.objectId = objectId;
                interstitial.Show();
                Analytics.SendVideoAdsEvent(placement, AdsResult.watched, objectId, AdsNetwork.admob);
                AppsFlyer.TrackAdWatched(AdsNetwork.admob);
            }
            else
            {
                Debug.Log("ShowSimpleAd does not ready");
            }
        }

        private void RequestInterstitial()
        {
#if UNITY_EDITOR
        string adUnitId = AdsConfigs.AdmobInterstitialId;
#elif UNITY_ANDROID
        string adUnitId = AdsConfigs.AdmobInterstitialId;
#elif UNITY_IPHONE
        string adUnitId = AdsConfigs.AdmobInterstitialId;
#else
        string adUnitId = "unexpected_platform";
#endif
            interstitial = new InterstitialAd(adUnitId);
            interstitial.OnAdClosed += HandleSimpleBasedVideoClosed;
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }
        
        void HandleSimpleBasedVideoClosed(object sender, EventArgs e)
        {
            RequestInterstitial();
            Analytics.SendVideoAdsEvent(placement, AdsResult.canceled , objectId, AdsNetwork.admob);
        }

        private void RequestBanner()
        {
#if UNITY_EDITOR
            string adUnitId = AdsConfigs.AdmobBannerId;
#elif UNITY_ANDROID
            string adUnitId = AdsConfigs.AdmobBannerId;
#elif UNITY_IPHONE
            string adUnitId = AdsConfigs.AdmobBannerId;
#else
            string adUnitId = "unexpected_platform";
#endif

            bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        }
        
        private void RequestRewardBasedVideo()
        {

#if UNITY_EDITOR
            string adUnitId = AdsConfigs.AdmobRewardedId;
#elif UNITY_ANDROID
            string adUnitId = AdsConfigs.AdmobRewardedId;
#elif UNITY_IPHONE
            string adUnitId = AdsConfigs.AdmobRewardedId;
#else
            string adUnitId = "unexpected_platform";
#endif
            AdRequest request = new AdRequest.Builder().Build();
            rewardBasedVideo.LoadAd(request, adUnitId);
        }
        
       public  void HandleRewardBasedVideoClosed(object sender, EventArgs args)
        {
            print("HandleRewardBasedVideoClosed event received");
            _videoClosed = true;
        }
        
        
        public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
        {
            _videoCompleted = true;
        }
    }
}
