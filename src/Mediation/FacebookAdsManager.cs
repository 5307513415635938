/*
 * Wraps Audience Network interstitial and rewarded video units behind IAdsManager. Each unit is
 * created, given its callbacks and asked to load, and a loaded flag set by its load callback
 * controls whether it can be shown. A show call stores the placement and object id in fields
 * shared by both ad types, and the impression callbacks read those fields for analytics. For
 * rewarded ads, the stored success callback runs once, at impression time. Closing an ad disposes
 * the unit and at once builds and loads a new one, so each unit is shown at most once, and Awake
 * starts both loads.
 */
using UnityEngine;
using AudienceNetwork;
using System;
using Clicker;
using static Clicker.Core;

namespace Mediation
{
    // https://developers.facebook.com/docs/audience-network/unity/interstitial-ad/
    public class FacebookAdsManager : MonoBehaviour, IAdsManager
    {

        /// <summary>
        /// Current interstitial unit; replaced with a new instance every time LoadInterstitial
        /// runs, including from its own close callback.
        /// </summary>
        private InterstitialAd interstitialAd;
        /// <summary>
        /// Set only by the interstitial load callback and cleared right after Show, so true means a
        /// loaded unit that has not yet been shown.
        /// </summary>
        private bool isSimpleLoaded;
        private bool isSimpleLoading;
        /// <summary>
        /// Lets the activity-destroyed callback tell a normal close apart from the ad activity
        /// going away without one; reset on each successful load.
        /// </summary>
        private bool didSimpleClosed;

        private RewardedVideoAd rewardedVideoAd;
        private bool isRewardedLoaded;
        private bool isRewardedLoading;
        private bool didRewardedClose;
        /// <summary>
        /// Placement and object id of the most recent show request, shared by both ad types;
        /// impression callbacks report whatever values are here when they fire, so a later show
        /// call replaces what an earlier ad reports.
        /// </summary>
        private AdsPlacement placement;
        private string objectId;
        /// <summary>
        /// Reward action for the pending rewarded ad; set to null after it runs so a repeated
        /// impression callback cannot grant it twice.
        /// </summary>
        private Action callback;

        public event Action onShown;

        void Awake()
        {
            // Starting both loads here lets IsVideoReady return true on the first request once the
            // network has responded.
            LoadInterstitial();
            LoadRewardedVideo();
        }

        /// <summary>
        /// Always builds a new unit instead of reloading the existing one, because a unit cannot be
        /// reused after it is shown; IsVideoReady, ShowRewarded and the close callback all come
        /// back here. While a unit is still loading it is kept, so no second unit is built.
        /// </summary>
        public void LoadRewardedVideo()
        {
            if (isRewardedLoading)
            {
                return;
            }
            isRewardedLoading = true;
            // Create the rewarded video unit with the placement ID (generate your own on the Facebook app settings).
            // Use different ID for each ad placement in your game.
            rewardedVideoAd = new RewardedVideoAd("YOUR_FACEBOOK_REWARDED_PLACEMENT_ID");

            // Register the ad with the logical GameObject to associate callbacks with.
            rewardedVideoAd.Register(this.gameObject);

            // Set delegates to get notified on changes or when the user interacts with the ad.
            rewardedVideoAd.RewardedVideoAdDidLoad = (delegate() {
                Debug.Log("RewardedVideo ad loaded.");
                isRewardedLoaded = true;
                isRewardedLoading = false;
                // Reset so the close and activity-destroyed events are judged against this newly
                // loaded unit.
                didRewardedClose = false;
            });

            rewardedVideoAd.RewardedVideoAdDidFailWithError = (delegate(string error) {
                // A failed load leaves isRewardedLoaded false, so the next IsVideoReady call for a
                // rewarded placement starts another load.
                isRewardedLoading = false;
                Debug.Log("RewardedVideo ad failed to load with error: " + error);
            });

            rewardedVideoAd.RewardedVideoAdWillLogImpression = (delegate() {
                Debug.Log("RewardedVideo ad logged impression.");
                // The reward is granted here, when the impression is logged, and the watched event
                // uses the placement and objectId stored by ShowRewarded.
                Analytics.SendVideoAdsEvent(placement, AdsResult.watched, objectId, AdsNetwork.facebook);
                if (callback != null)
                {
                    callback();
                }
                callback = null;
            });

            rewardedVideoAd.RewardedVideoAdDidClick = (delegate() {
                Debug.Log("RewardedVideo ad clicked.");
            });

            rewardedVideoAd.RewardedVideoAdDidSucceed = (delegate() {
                Debug.Log("Rewarded video ad validated by server");
            });

            rewardedVideoAd.RewardedVideoAdDidFail = (delegate() {
                Debug.Log("Rewarded video ad not validated, or no response from server");
            });

            rewardedVideoAd.RewardedVideoAdDidClose = (delegate() {
                Debug.Log("Rewarded video ad did close.");
                // Marked before reloading so the activity-destroyed callback sees that the user
                // left through a normal close.
                didRewardedClose = true;
                // IMPORTANT: You must dispose object and create a new one. You can't reuse them
                // https://developers.facebook.com/docs/audience-network/unity/interstitial-ad
                if (rewardedVideoAd != null)
                {
                    rewardedVideoAd.Dispose();
                }
                // Replacing the unit right away keeps an ad loading for the next request without
                // waiting for IsVideoReady to start one.
                LoadRewardedVideo();
            });

            rewardedVideoAd.rewardedVideoAdActivityDestroyed = (delegate() {
                // Only logs here; the loaded flags and the pending callback are left unchanged.
                if (!didRewardedClose)
                {
                    Debug.Log("Rewarded video activity destroyed without being closed first.");
                    Debug.Log("Game should resume. User should not get a reward.");
                }
            });

            // Initiate the request to load the ad.
            rewardedVideoAd.LoadAd();
        }

        public void LoadInterstitial()
        {
            if (isSimpleLoading)
            {
                return;
            }
            isSimpleLoading = true;
            // Create the interstitial unit with the placement ID (generate your own on the Facebook app settings).
            // Use different ID for each ad placement in your game.
            interstitialAd = new InterstitialAd("YOUR_FACEBOOK_INTERSTITIAL_PLACEMENT_ID");

            // Register the ad with the logical GameObject to associate callbacks with.
            interstitialAd.Register(this.gameObject);

            // Set delegates to get notified on changes or when the user interacts with the ad.
            interstitialAd.InterstitialAdDidLoad = (delegate() {
                Debug.Log("Interstitial ad loaded.");
                isSimpleLoaded = true;
                isSimpleLoading = false;
                didSimpleClosed = false;
            });

            interstitialAd.InterstitialAdDidFailWithError = (delegate(string error) {
                isSimpleLoading = false;
                Debug.Log("Interstitial ad failed to load with error: " + error);
            });

            interstitialAd.InterstitialAdWillLogImpression = (delegate() {
                // Reports the same shared placement and objectId fields as the rewarded path, as
                // last set by ShowSimpleAd.
                Analytics.SendVideoAdsEvent(placement, AdsResult.watched, objectId, AdsNetwork.facebook);
                Debug.Log("Interstitial ad logged impression.");
            });

            interstitialAd.InterstitialAdDidClick = (delegate() {
                Debug.Log("Interstitial ad clicked.");
            });

            interstitialAd.interstitialAdDidClose = (delegate() {
                Debug.Log("Interstitial ad did close.");
                didSimpleClosed = true;

                // IMPORTANT: You must dispose object and create a new one. You can't reuse them
                // https://developers.facebook.com/docs/audience-network/unity/interstitial-ad
                if (interstitialAd != null)
                {
                    interstitialAd.Dispose();
                }
                LoadInterstitial();
            });

            interstitialAd.interstitialAdActivityDestroyed = (delegate() {
                if (!didSimpleClosed)
                {
                    Debug.Log("Interstitial activity destroyed without being closed first.");
                    Debug.Log("Game should resume.");
                }
            });

            // Initiate the request to load the ad.
            interstitialAd.LoadAd();
        }

        /// <summary>
        /// The interstitial serves only the periodic placement, and every other placement is
        /// answered from the rewarded unit. A false result also starts a fresh load unless one is
        /// under way, so the caller can ask again later. For example, asking for a rewarded
        /// placement before its first load callback returns false and keeps the loading unit.
        /// </summary>
        public bool IsVideoReady(AdsPlacement placement)
        {
            if (placement == AdsPlacement.periodic)
            {
                if (!isSimpleLoaded)
                {
                    LoadInterstitial();
                }
                return isSimpleLoaded;
            }

            if (!isRewardedLoaded)
            {
                LoadRewardedVideo();
            }

            return isRewardedLoaded;
        }

        public void ShowRewarded(Action successCallback, AdsPlacement placement, string objectId)
        {
            if (this.IsVideoReady(placement))
            {
                callback = successCallback;
                this.placement = placement;
                this.objectId = objectId;
                rewardedVideoAd.Show();
                // The flag becomes true again only when the replacement unit built in the close
                // callback finishes loading.
                isRewardedLoaded = false; // Because IMPORTANT: You must dispose object and create a new one. You can't reuse them
                // Attribution is tracked when the show is requested, not when the ad finishes or
                // is closed.
                AppsFlyer.TrackAdWatched(AdsNetwork.facebook);
            }
            else
            {
                Debug.Log("revard don't ready");
                this.LoadRewardedVideo();
            }
        }

        public void ShowSimpleAd(AdsPlacement placement, string objectId)
        {
            if (this.IsVideoReady(placement))
            {
                this.placement = placement;
                this.objectId = objectId;
                // For a placement other than periodic, IsVideoReady checked the rewarded unit, so
                // this second check decides whether the interstitial itself is shown.
                if (isSimpleLoaded)
                {
                    interstitialAd.Show();
                    isSimpleLoaded = false; // Because IMPORTANT: You must dispose object and create a new one. You can't reuse them
                    AppsFlyer.TrackAdWatched(AdsNetwork.facebook);
                }
            }
            else
            {
                Debug.Log("ShowSimpleAd does not ready");
                this.LoadInterstitial();
            }
        }

    }
}
