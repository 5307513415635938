/*
 * Shows progress toward the merge-bonus chest as a bar filled by merges made against the upgrade's
 * total. Init subscribes to player changes and OnDestroy unsubscribes. The object hides itself
 * while the upgrade index is 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class MergeBonusChest : MonoBehaviour
    {
        [SerializeField] RectTransform progressImage;

        public void Init()
        {
            Core.Player.OnChanged += onPlayerChanged;
        }

        private void OnDestroy()
        {
            Core.Player.OnChanged -= onPlayerChanged;
        }

        void onPlayerChanged()
        {
            if (!Core.Player.Initialized)
                return;

            updateUI();
        }

        public void updateUI()
        {
            UpgradeProgressData upgradeProgress = Core.Player.PlanetsSave.GetUpgradeProgress(UpgradeType.MergeBonus);
            if (upgradeProgress.upgradeIndex == 0)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);

            var mergeBonusData = Core.GameData.Upgrades.UpgradeByType(UpgradeType.MergeBonus);
            int maxMergeCount = mergeBonusData.TotalValue(upgradeProgress.upgradeIndex);
            int mergeCount = Core.Player.PlanetsSave.CurrentPlanet.GetMergeProgress();
            // The anchor's max x is the filled fraction, so 3 of 10 merges gives 0.3. A zero
            // offsetMax makes the bar end exactly at that anchor.
            progressImage.anchorMax = new Vector2((float)mergeCount / maxMergeCount, 1);
            progressImage.offsetMax = Vector2.zero;
        }
    }
}
