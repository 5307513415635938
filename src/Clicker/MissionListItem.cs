/*
 * One mission entry bound to a missionId set in the inspector. Init wires the start button, which
 * creates the mission and swaps the missions list for the active-mission panel. UpdateUI fills the
 * name, icon, duration and reward slots from mission data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class MissionListItem : MonoBehaviour
    {
        [SerializeField] int missionId;

        [SerializeField] Button startBtn;
        [SerializeField] Text timeField;
        [SerializeField] GameObject[] rewardObjects;
        [SerializeField] Text softRewardField;
        [SerializeField] Text hardRewardField;
        [SerializeField] Text nameField;
        [SerializeField] Image iconImage;

        public void Init()
        {
            startBtn.onClick.AddListener(() =>
            {
                Core.Player.Missions.CreateMission(missionId);
                Core.UI.missionsList.Hide();
                Core.UI.missionActive.Show();
            });
        }

        public void UpdateUI()
        {
            // During the tutorial only mission 1 is shown; otherwise every mission except 1 is
            // shown, because && binds tighter than ||.
            gameObject.SetActive(Core.Player.Missions.IsTutorial() && missionId == 1 || !Core.Player.Missions.IsTutorial() && missionId != 1);

            MissionData missionData = Core.GameData.Missions.GetMission(missionId);
            nameField.text = Core.Localizator.Get(missionData.missionName);
            iconImage.sprite = missionData.MissionSprite;

            TimeSpan time = new TimeSpan(0, 0, missionData.durationSeconds);
            // TotalHours keeps durations over a day in the hours field: 90061 seconds gives 25
            // hours, 1 minute and 1 second.
            int hours = (int)time.TotalHours;
            int minutes = time.Minutes;
            int seconds = time.Seconds;

            timeField.text = $"{StringsCache.GetNumberWithZero(hours)}h {StringsCache.GetNumberWithZero(minutes)}m {StringsCache.GetNumberWithZero(seconds)}s";

            // All reward slots are hidden first, then enabled per reward: slot 0 for soft money, 1
            // for hard money and 2 for the max creature.
            foreach (var g in rewardObjects)
                g.SetActive(false);

            foreach (var reward in missionData.rewards)
            {
                if (reward.type == RewardType.MaxCreature)
                {
                    rewardObjects[2].SetActive(true);
                }
                else if (reward.type == RewardType.MoneySoftBySoftSpeed)
                {
                    rewardObjects[0].SetActive(true);
                    // The soft reward is reward.value times the controller's current soft money
                    // speed, so it follows present income.
                    softRewardField.text = NUtils.FormatMoney(reward.value * GameManager.gameController.MoneySoftSpeed);
                }
                else if (reward.type == RewardType.MoneyHard)
                {
                    rewardObjects[1].SetActive(true);
                    hardRewardField.text = NUtils.FormatMoney(reward.value);
                }
            }
        }
    }
}
