/*
 * Popup for when the player lacks money, offering a rewarded ad for hard currency. Init shows the
 * reward amount. The ad button is disabled while an ad runs and is re-enabled on each Show or when
 * the ad completes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UINotEnoughMoney : UIBase
    {
        [SerializeField]
        private Button adsBtn;
        [SerializeField]
        private Text adsRewardField;

        public override void Init()
        {
            base.Init();

            adsBtn.onClick.AddListener(onClickAds);

            adsRewardField.text = string.Format("+{0}", Core.GameData.AppStore.hardAdsBonusReward.value);
        }

        public override void Show()
        {
            base.Show();
            adsBtn.interactable = true;
        }

        private void onClickAds()
        {
            // Without a ready video, the click does nothing.
            if (Core.Ads.IsVideoReady(Mediation.AdsPlacement.crytstal_not_enough))
            {
                adsBtn.interactable = false;
                Core.Ads.ShowRewarded(onShown, Mediation.AdsPlacement.crytstal_not_enough, string.Empty);
            }
        }

        private void onShown()
        {
            adsBtn.interactable = true;
            // The reward is granted only in the completion callback.
            Core.GameData.AppStore.hardAdsBonusReward.Take("hard_from_ads", false);
        }
    }
}
