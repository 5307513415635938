/*
 * VIP offer popup. Init fills the bonus labels and subscribes to hide the popup when Core.Store
 * reports a VIP purchase. Show fills the price texts, records the show time in PlayerPrefs and
 * sends an offer analytics event. ShowAgressive shows the popup only to non-VIP players after the
 * tutorial, and only when a day has passed since the last show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIVip : UIBase
    {
        [SerializeField]
        private Text hardBonusField;
        [SerializeField]
        private Text hardDailyBonusField;
        [SerializeField]
        private Text buttonBottomTextField;
        [SerializeField]
        private Text bottomTextField;
        [SerializeField]
        private Button termsLinkBtn;

        private DateTime lastShowPopupTime
        {
            get
            {
                // Stored as UTC ticks. The default of 0 lies far in the past, so the first check
                // passes.
                return new DateTime(long.Parse(PlayerPrefs.GetString("vippopup", "0")), DateTimeKind.Utc);
            }
            set
            {
                PlayerPrefs.SetString("vippopup", value.Ticks.ToString());
            }
        }

        public override void Init()
        {
            base.Init();
            Core.Store.onPurchased += onProductPurchased;
            // hardMoneyBonus is a multiplier turned into a percentage: 1.5 becomes 150 - 100 = 50.
            int bonus = (int)(Core.GameData.AppStore.vip.hardMoneyBonus * 100 - 100);
            hardBonusField.text = string.Format(Core.Localizator.Get("vip_hard_bonus"), bonus);
            hardDailyBonusField.text = string.Format("+{0}", Core.GameData.AppStore.vip.hardMoneyDailyBonus);
            termsLinkBtn.onClick.AddListener(() => {
				Application.OpenURL("https://terms.example/vip-terms");
			});
        }

        public void ShowAgressive()
        {
            if (!Core.Store.IsInitialized)
                return;
            if (Core.Store.VipActive)
                return;
            if (GameManager.tutorialState != TutorialState.Complete)
                return;
            // Show writes the last show time, so any show, not only this path, restarts the
            // one-day wait.
            if ((DateTime.UtcNow - lastShowPopupTime).TotalDays >= 1)
                Show();
        }

        public override void Show()
        {
            base.Show();
            AppStoreProduct product = Core.GameData.GetAppStoreProductById("vip");
            string price = Core.Store.GetPrice(product.PlatformStoreId);
            decimal priceF = Core.Store.GetPriceNumber(product.PlatformStoreId);
            buttonBottomTextField.text = string.Format(Core.Localizator.Get("vip_price"), 3, price);
            bottomTextField.text = string.Format(Core.Localizator.Get("vip_small_text"), price, Core.Localizator.Get("vip_google_account"));
            lastShowPopupTime = DateTime.UtcNow;
            Core.Analytics.SendOfferEvent("vip", (float)priceF, "vip", 0, 0, "show");
        }

        private void onProductPurchased(AppStoreProduct product)
        {
            // Only the vip product closes the popup.
            if(product.id == "vip")
            {
                Hide();
            }
        }
    }
}
