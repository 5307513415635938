using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    /// <summary>
    /// The chest roulette: StartSpin runs through the chest rewards, slowing down, and stops on the
    /// reward chosen beforehand, then calls back.
    /// </summary>
    public class Roulette : MonoBehaviour
    {
        [SerializeField] private Image rewardIcon;
        [SerializeField] private Text rewardField;
        [SerializeField] private float spinSeconds = 3f;

        private ChestItem target;
        private Action onFinished;
        private bool spinning;
        private float spinTime;
        private float nextStepTime;
        private int index;

        public void PreInit(ChestItem target, Action onFinished)
        {
            this.target = target;
            this.onFinished = onFinished;
            spinning = false;
            show(target);
        }

        public void StartSpin()
        {
            spinning = true;
            spinTime = 0;
            nextStepTime = 0;
        }

        private void show(ChestItem item)
        {
            rewardIcon.sprite = Core.GameSettings.Icons.GetChestRewardIcon(item.type);
            rewardField.text = item.type == RewardType.MoneySoftBySoftSpeed || item.type == RewardType.MoneyHard || item.type == RewardType.MoneySoft
                ? NUtils.FormatMoney(item.value)
                : item.name;
        }

        private void Update()
        {
            if (!spinning)
                return;

            spinTime += Time.deltaTime;
            if (spinTime >= spinSeconds)
            {
                spinning = false;
                show(target);
                onFinished();
                return;
            }

            if (spinTime >= nextStepTime)
            {
                var rewards = Core.GameData.Chest.rewards;
                index = (index + 1) % rewards.Count;
                show(rewards[index]);
                nextStepTime = spinTime + 0.05f + 0.3f * spinTime / spinSeconds;
            }
        }
    }
}
