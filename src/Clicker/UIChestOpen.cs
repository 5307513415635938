/*
 * Chest panel that allows one free open per day and, after that, opens through a rewarded ad. The
 * day of the last free open is kept in PlayerPrefs, and Show compares it with today's day id to
 * choose which button appears. Both open paths hide this panel and show the chest reward. Closing
 * hides the chest button and schedules it to return after 30 minutes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIChestOpen : UIBase
    {
        [SerializeField] Button openBtn;
        [SerializeField] Button openAdsBtn;
        [SerializeField] Button closeBtn;

        private long lastOpenedDayId
        {
            get
            {
                // A missing key parses as 0, so no free open is recorded yet.
                return long.Parse(PlayerPrefs.GetString("ueirwtbc578et6b2673734", "0"));
            }
            set
            {
                PlayerPrefs.SetString("ueirwtbc578et6b2673734", value.ToString());
            }
        }

        private DateTime nextEvolveBonusAvailable
        {
            get
            {
                return new DateTime(long.Parse(PlayerPrefs.GetString("ruetvhnruivghrnite", "0")));
            }
            set
            {
                PlayerPrefs.SetString("ruetvhnruivghrnite", value.Ticks.ToString());
            }
        }

        protected override void Awake()
        {
            base.Awake();

            openBtn.onClick.AddListener(() => {
                    Hide();
                    Core.UI.chestReward.Show();

                    // Today's day id is recorded here, so a later Show on the same local day
                    // offers only the ad button.
                    lastOpenedDayId = Utils.DayId(DateTime.Now);

                    Core.Analytics.SendChestEvent("free_chest");
            });

            openAdsBtn.onClick.AddListener(() => {
                if (Core.Ads.IsVideoReady(Mediation.AdsPlacement.chest_open))
                {
                    openAdsBtn.interactable = false;
                    Core.Ads.ShowRewarded(onWatched, Mediation.AdsPlacement.chest_open, "chest_open");
                }
            });

            closeBtn.onClick.AddListener(() => {
                Hide();
                Core.UI.game.chestBtn.SetActive(false);
                Core.UI.game.chestBtn.ShowAfterNMinutes(30);
            });
        }

        void onWatched()
        {
            Hide();
            Core.UI.chestReward.Show();
            Core.Analytics.SendChestEvent("video_ads");
        }

        public override void Show()
        {
            // The two checks are complementary, so exactly one of the open buttons is active.
            openBtn.gameObject.SetActive(!(lastOpenedDayId == Utils.DayId(DateTime.Now)));
            openAdsBtn.gameObject.SetActive(lastOpenedDayId == Utils.DayId(DateTime.Now));

            // Re-enables the ad button, which was disabled when an ad started. The buttons are set
            // before base.Show runs.
            openAdsBtn.interactable = true;

            base.Show();
        }
    }
}
