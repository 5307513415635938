/*
 * Starter pack offer popup with a countdown that ends one day after the player's starterPackTime.
 * Show opens it only when store, server time and player are initialized, the timer is set, the
 * offer has not expired and the pack is not bought; it then sends a show analytics event. Update
 * ticks the countdown each second and hides the popup once the pack is bought.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIStarterPackPopup : UIBase
    {
        [SerializeField]
        private Text timerField;
        private DateTime endDateTime;
        private float lastUpdateTime;
        /// <summary>
        /// Set by updateTime and read by SendAnalyticEvent, so the event reports the time left at
        /// the last countdown tick.
        /// </summary>
        private TimeSpan timeLeft;

        public override void Show()
        {
            if (!Core.Store.IsInitialized)
                return;
            if (!Core.Time.Initialized)
                return;
            if (!Core.Player.Initialized)
                return;
            if (Core.Player.Timers.starterPackTime == 0)
                return;

            DateTime startTime;
            startTime = new DateTime(Core.Player.Timers.starterPackTime);
            endDateTime = startTime.AddDays(1);
            if (endDateTime > Core.Time.serverTime && Core.Player.StarterPack != 1)
            {
                base.Show();
                gameObject.SetActive(true);
                // updateTime runs before the event so that timeLeft is current when it is
                // reported.
                updateTime();
                SendAnalyticEvent("show");
            }
        }

        public void SendAnalyticEvent(string action)
        {
            AppStoreProduct product = Core.GameData.GetAppStoreProductById("starter_pack");
            string[] products = new string[product.rewards.Length];
            // Builds the reward list for the event. For example, 500 hard money and no ads give
            // MoneyHard_500/NoAds. Other reward types stay null and join as empty entries.
            for (int i = 0; i < products.Length; i++)
            {
                switch (product.rewards[i].type)
                {
                    case RewardType.MoneyHard:
                        products[i] = RewardType.MoneyHard.ToString() + "_" + product.rewards[i].value;
                        break;
                    case RewardType.NoAds:
                        products[i] = RewardType.NoAds.ToString();
                        break;
                    default:
                        continue;
                }
            }
            // 86400 is the one-day offer length in seconds, matching AddDays(1).
            Core.Analytics.SendOfferEvent("starter_pack", (float)Core.Store.GetPriceNumber(product.PlatformStoreId), string.Join("/", products), 86400, (int)timeLeft.TotalSeconds, action);
        }

        private void Update()
        {
            lastUpdateTime += Time.deltaTime;
            if(lastUpdateTime > 1)
            {
                updateTime();
                lastUpdateTime = 0;
            }
            if (Core.Player.StarterPack == 1)
                Hide();
        }

        private void updateTime()
        {
            timeLeft = endDateTime - Core.Time.serverTime;
            int hours = (int)timeLeft.TotalHours;
            int minutes = (int)(timeLeft.TotalMinutes % 60);
            int seconds = (int)(timeLeft.TotalSeconds % 60);
            if (hours > 0)
                timerField.text = string.Format("{0}h {1}m {2}s", StringsCache.GetNumberWithZero(hours), StringsCache.GetNumberWithZero(minutes), StringsCache.GetNumberWithZero(seconds));
            else
                timerField.text = string.Format("{0}m {1}s", StringsCache.GetNumberWithZero(minutes), StringsCache.GetNumberWithZero(seconds));
            // At zero or below, only the GameObject is deactivated, without calling Hide.
            if (timeLeft.TotalSeconds <= 0)
                gameObject.SetActive(false);
        }
    }
}
