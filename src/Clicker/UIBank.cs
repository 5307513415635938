/*
 * Bank panel with a rewarded-ad hard-money offer, three boosters bought with hard money, and a VIP
 * entry. Init wires every button, fills reward, price and duration texts once from app store data,
 * and listens for store purchases to hide the VIP block. Show resets the ad button, sets the
 * no-ads and VIP objects, and scrolls to the section for the UI state that opened the bank.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    /// <summary>
    /// Groups one booster offer's button and its two labels for the inspector.
    /// </summary>
    [Serializable]
    public class BoosterItemUI
    {
        public Button btn;
        public Text priceField;
        public Text durationField;
    }
    public class UIBank : UIBase
    {
        [SerializeField] Button btnClose;
        [SerializeField] Button btnBgClose;

        [SerializeField] Text hardAdsNumberField;
        [SerializeField] Button hardAdsBtn;

        [SerializeField] BoosterItemUI incomeBoosterBtn;
        [SerializeField] BoosterItemUI bubbleBoosterBtn;
        [SerializeField] BoosterItemUI discountBoosterBtn;

        [SerializeField] GameObject noAdsObject;
        [SerializeField] GameObject vipObject;
        [SerializeField] Button vipBtn;

        [SerializeField] ScrollRect scrollrect;

        public override void Init()
        {
            base.Init();

            btnClose.onClick.AddListener(onClickClose);
            btnBgClose.onClick.AddListener(onClickClose);

            hardAdsNumberField.text = NUtils.FormatMoney(Core.GameData.AppStore.hardAdsBonusReward.value);
            hardAdsBtn.onClick.AddListener(() =>
            {
                // The ad starts only if a video is ready. The button then stays disabled until the
                // reward arrives or the panel is shown again.
                if (Core.Ads.IsVideoReady(Mediation.AdsPlacement.crystal_bank))
                {
                    hardAdsBtn.interactable = false;
                    Core.Ads.ShowRewarded(onShownHardAds, Mediation.AdsPlacement.crystal_bank, string.Empty);
                }
            });

            incomeBoosterBtn.btn.onClick.AddListener(() => { onClickBooster(BoosterType.Income); });
            bubbleBoosterBtn.btn.onClick.AddListener(() => { onClickBooster(BoosterType.BubbleTime); });
            discountBoosterBtn.btn.onClick.AddListener(() => { onClickBooster(BoosterType.CreaturesDiscount); });

            // Integer division turns seconds into whole hours and drops the remainder, so 5400
            // seconds shows as 1h.
            incomeBoosterBtn.durationField.text = $"{Core.GameData.AppStore.GetBooster(BoosterType.Income).durationSeconds / 60 / 60}h";
            bubbleBoosterBtn.durationField.text = $"{Core.GameData.AppStore.GetBooster(BoosterType.BubbleTime).durationSeconds / 60 / 60}h";
            discountBoosterBtn.durationField.text = $"{Core.GameData.AppStore.GetBooster(BoosterType.CreaturesDiscount).durationSeconds / 60 / 60}h";

            incomeBoosterBtn.priceField.text = Core.GameData.AppStore.GetBooster(BoosterType.Income).price.priceValue.ToString();
            bubbleBoosterBtn.priceField.text = Core.GameData.AppStore.GetBooster(BoosterType.BubbleTime).price.priceValue.ToString();
            discountBoosterBtn.priceField.text = Core.GameData.AppStore.GetBooster(BoosterType.CreaturesDiscount).price.priceValue.ToString();

            vipBtn.onClick.AddListener(() =>
            {
                Core.UI.vip.Show();
            });

            Core.Store.onPurchased += onProductPurchased;
        }

        void onProductPurchased(AppStoreProduct product)
        {
            if (product.id == "vip")
            {
                vipObject.SetActive(false);
            }
        }

        void onClickBooster(BoosterType type)
        {
            BoosterData booster = Core.GameData.AppStore.GetBooster(type);
            // SpendMoney's result picks the branch: on success the booster time is added, and on
            // failure the not-enough-hard-money panel opens.
            if (Core.Player.SpendMoney(booster.price, GameCategory.booster, GameScreen.boosters, booster.boosterType.ToString()))
            {
                Core.Analytics.SendBoosterEvent(type);
                Core.Boosters.AddBoosterTime(type, booster.durationSeconds);
            }
            else
            {
                Core.UI.notEnoughHardMoney.Show();
            }
        }

        public override void Show()
        {
            base.Show();

            hardAdsBtn.interactable = true;
            // The no-ads offer is visible only while NoAds is 0.
            noAdsObject.SetActive(Core.Player.NoAds == 0);
            // Once hidden, vipObject is not turned back on anywhere in this class.
            if (Core.Store.VipActive)
            {
                vipObject.SetActive(false);
            }

            switch (Core.UI.state)
            {
                case UIState.BankSoft:
                    // 0 is the bottom of the scroll and 1 the top; the hard-money section sits at
                    // 0.59.
                    scrollrect.verticalNormalizedPosition = 0;
                    break;
                case UIState.BankHard:
                    scrollrect.verticalNormalizedPosition = 0.59f;
                    break;
                default:
                    scrollrect.verticalNormalizedPosition = 1;
                    break;
            }
        }

        void onShownHardAds()
        {
            // Grants the ad's hard-money reward under the hard_from_ads key, then lets the button
            // be used again.
            Core.GameData.AppStore.hardAdsBonusReward.Take("hard_from_ads", false);
            hardAdsBtn.interactable = true;
        }

        void onClickClose()
        {
            Core.UI.SetState(UIState.Game);
        }
    }
}
