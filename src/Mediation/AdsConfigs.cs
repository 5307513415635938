namespace Mediation
{
    using System.Collections.Generic;
    using Clicker;
    using UnityEngine;
    
    public class AdsConfigs : MonoBehaviour
    {

        public const string UnityAdsGameIdAndroid = "UNITY_ADS_GAME_ID_ANDROID";
        public const string UnityAdsGameIdIOS = "UNITY_ADS_GAME_ID_IOS";
        public const string AdmobAppIdAndroid = "ADMOB_APP_ID_ANDROID";
        public const string AdmobAppIdIOS = "ADMOB_APP_ID_IOS";

        public static Dictionary<AdsPlacement, string> UnityAdsPlacementIdByName;

        public const string AdmobInterstitialId = "ADMOB_INTERSTITIAL_UNIT_ID";
        public const string AdmobRewardedId = "ADMOB_REWARDED_UNIT_ID";
        public const string FacebookInterstitialId = "FACEBOOK_INTERSTITIAL_PLACEMENT_ID";
        public const string FacebookRewardedId = "FACEBOOK_REWARDED_PLACEMENT_ID";
        public const string AdmobBannerId = "ADMOB_BANNER_UNIT_ID";

        static AdsConfigs()
        {
            UnityAdsPlacementIdByName = new Dictionary<AdsPlacement, string>()
            {
                {AdsPlacement.periodic, "video"},
                {AdsPlacement.monster, "getmonster"},
                {AdsPlacement.crystal_bank, "crystals_bank"},
                {AdsPlacement.crytstal_not_enough, "crystals_nomoney"},
                {AdsPlacement.money_box, "moneybox"},
                {AdsPlacement.mission, "mission"},
                {AdsPlacement.gold_booster, "gold_booster"},
                {AdsPlacement.monster_evolve, "monster_evolve"},
                {AdsPlacement.chest_open, "chest_open"},
            };
        }
        
    }
}
