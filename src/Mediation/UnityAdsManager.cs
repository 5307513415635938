/*
 * Implements IAdsManager on Unity Ads: each AdsPlacement is mapped to a Unity Ads placement id
 * through AdsConfigs, readiness is asked of the SDK, and ads are shown with a result callback.
 * Rewarded shows store the success callback, placement and object id in fields that
 * HandleShowResult reads when the SDK reports the outcome, while interstitial shows capture them
 * in a lambda. Both report watched or canceled to analytics, and only a finished rewarded ad runs
 * the reward callback and raises onShown.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using Clicker;
using static Clicker.Core;

namespace Mediation
{
    public class UnityAdsManager : MonoBehaviour, IAdsManager
    {
        public event Action onShown;

        private AdsPlacement placement;
        private string objectId;
        private Action callback;

        void Awake()
        {
            // IsReady and Show below rely on the SDK having been initialized here with this game
            // id.
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }
            
        /// <summary>
        /// Looks the placement up in AdsConfigs; an unmapped placement is logged as an error and
        /// falls back to the fixed id below, so a missing mapping does not stop the readiness check
        /// or the show.
        /// </summary>
        private string getPlacementIdByName(AdsPlacement placement)
        {
            if (AdsConfigs.UnityAdsPlacementIdByName.ContainsKey(placement))
            {
                return AdsConfigs.UnityAdsPlacementIdByName[placement];
            }
            else
            {
                Debug.LogError("Unity placementId does not exist for " + placement.ToString());
                return "rewardedVideo";
            }
        }

        public bool IsVideoReady(AdsPlacement placement)
        {
            // Readiness depends only on the mapped id, so two placements mapped to the same id are
            // ready or not together.
            return Advertisement.IsReady(this.getPlacementIdByName(placement));
        }

        public void ShowRewarded(Action successCallback, AdsPlacement placement, string objectId)
        {
            if (IsVideoReady(placement))
            {
                callback = successCallback;
                this.placement = placement;
                this.objectId = objectId;
                // HandleShowResult reads the fields assigned just above, so they must be set
                // before Show is called.
                ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(this.getPlacementIdByName(placement), options);
                // Rewarded attribution is tracked when the show is requested, while the finished
                // or skipped result goes to analytics later.
                AppsFlyer.TrackAdWatched(AdsNetwork.unity);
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
                // The lambda uses the placement and objectId parameters directly instead of the
                // fields, so a later rewarded show cannot change what this interstitial reports.
                ShowOptions options = new ShowOptions { resultCallback = (ShowResult result) =>
                    {
                        switch (result)
                        {
                            case ShowResult.Finished:
                                Analytics.SendVideoAdsEvent(placement, AdsResult.watched, objectId, AdsNetwork.unity);
                                // Interstitial attribution is tracked only once a result arrives,
                                // for both finished and skipped ads.
                                AppsFlyer.TrackAdWatched(AdsNetwork.unity);
                                break;
                            case ShowResult.Skipped:
                                Analytics.SendVideoAdsEvent(placement, AdsResult.canceled, objectId, AdsNetwork.unity);
                                AppsFlyer.TrackAdWatched(AdsNetwork.unity);
                                break;
                            case ShowResult.Failed:
                                // A failed show reports nothing to analytics or attribution.
                                break;
                        }
                    } };
                Advertisement.Show(this.getPlacementIdByName(placement), options);
            }
            else
            {
                Debug.Log("ShowSimpleAd does not ready");
            }
        }

        /// <summary>
        /// Result callback used only by ShowRewarded; it reports the stored placement and objectId.
        /// </summary>
        private void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    Debug.Log("The ad was successfully shown.");
                    Analytics.SendVideoAdsEvent(placement, AdsResult.watched, objectId, AdsNetwork.unity);
                    // Only a finished ad grants the reward and raises onShown; skipped and failed
                    // results leave the player without a reward.
                    if (callback != null)
                    {
                        callback();
                    }
                    if (onShown != null)
                    {
                        this.onShown();
                    }
                    break;
                case ShowResult.Skipped:
                    Debug.Log("The ad was skipped before reaching the end.");
                    Analytics.SendVideoAdsEvent(placement, AdsResult.canceled, objectId, AdsNetwork.unity);
                    break;
                case ShowResult.Failed:
                    Debug.LogError("The ad failed to be shown.");
                    break;
            }
        }

    }

}
