using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    /// <summary>
    /// One upgrade of the current planet: its level, the price of the next step and the button
    /// that buys it. Shown once the upgrade's unlock creature is in the collection.
    /// </summary>
    public class UpgradeItem : MonoBehaviour
    {
        [SerializeField] private UpgradeType upgradeType;
        [SerializeField] private Button buyBtn;
        [SerializeField] private Text levelField;
        [SerializeField] private Text priceField;

        public void Init()
        {
            buyBtn.onClick.AddListener(onClickBuy);
        }

        private UpgradeStep nextStep()
        {
            var upgradeData = Core.GameData.Upgrades.UpgradeByType(upgradeType);
            var progress = Core.Player.PlanetsSave.GetUpgradeProgress(upgradeType);
            int next = progress.upgradeIndex + 1;

            return next < upgradeData.steps.Length ? upgradeData.steps[next] : null;
        }

        private void onClickBuy()
        {
            var step = nextStep();
            if (step == null)
                return;

            Price price = step.GetPrice();
            if (Core.Player.SpendMoney(price, GameCategory.empty, Core.UI.GetGameScreen(), upgradeType.ToString()))
            {
                Core.Player.PlanetsSave.Upgrade(upgradeType);
                Core.Audio.PlayUI(AudioManager.UISoundType.Upgrade);
                UpdateUI();
            }
            else if (price.priceType == MoneyType.Hard)
            {
                Core.UI.notEnoughHardMoney.Show();
            }
            else
            {
                Core.UI.upgrades.Hide();
                Core.UI.SetState(UIState.BankSoft);
            }
        }

        public void UpdateUI()
        {
            var upgradeData = Core.GameData.Upgrades.UpgradeByType(upgradeType);
            gameObject.SetActive(Core.Player.PlanetsSave.CurrentPlanet.collection.Contains(upgradeData.unlockCreatureId));

            var progress = Core.Player.PlanetsSave.GetUpgradeProgress(upgradeType);
            levelField.text = StringsCache.GetNumber(progress.upgradeIndex + 1);

            var step = nextStep();
            buyBtn.interactable = step != null;
            priceField.text = step != null ? NUtils.FormatMoney(step.GetPrice().priceValue) : "MAX";
        }
    }
}
