/*
 * Runs the top money bar: soft and hard balances, soft income speed, the collection and bank
 * buttons, and the income booster countdown. Init wires the buttons and subscribes to player
 * changes, merge bonuses and speed updates. Show redraws everything directly. onPlayerDataChanged
 * looks up the booster timers and caches them with two flags, and Update reads those to draw the
 * countdown every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker {

    public class UIMoneyButtons : UIBase {

        [SerializeField] private Button softBtn;
        [SerializeField] private Button hardBtn;
        [SerializeField] private Button collectionBtn;
        [SerializeField] private Text softBalanceField;
        [SerializeField] private Text hardBalanceField;
        [SerializeField] private Text softSpeedField;

        [SerializeField] private GameObject incomeBonusObject;
        [SerializeField] private Text incomeBonusTimerField;

        [SerializeField] private MergeBonusChest mergeBonusChest;

        [SerializeField] private GameObject progressContainer;

        [SerializeField] private Transform hardMoneyFromBonus;
        /// <summary>
        /// Public, so other popups such as UINewCreature can use it as the target for hard money
        /// flying in.
        /// </summary>
        [SerializeField] public Transform hardMoneyObject;

        /// <summary>
        /// Timers and flags cached by onPlayerDataChanged. Update uses them, so the booster display
        /// changes only after a player data change.
        /// </summary>
        private PlayerTimer incomeBonusTimer;
        private PlayerTimer incomeX4BonustTimer;

        private bool incomeX2Active;
        private bool incomeX4Active;

        public override void Init() {
            base.Init();

            softBtn.onClick.AddListener(onClickSoft);
            hardBtn.onClick.AddListener(onClickHard);
            collectionBtn.onClick.AddListener(onClickCollection);

            Core.Player.OnMergeBonus += onMergeBonus;
            Core.Player.OnChanged += onPlayerDataChanged;
            GameManager.gameController.onMoneySoftSpeedUpdated += onMoneySoftSpeedUpdated;

            mergeBonusChest.Init();
        }

        private void onMergeBonus() {
            Core.UI.hardMoneyBonus.Show(hardMoneyFromBonus.position, hardMoneyObject.position);
            // The hard coin is added one second later, roughly when the animation started above
            // reaches the balance.
            Core.WaitBefore(1f, () => {
                Core.Player.AddMoney(MoneyType.Hard, 1, GameCategory.empty, GameScreen.game, "merge_booster_reward");
            });
        }

        public override void Show() {
            base.Show();
            onPlayerDataChanged();
            onMoneySoftSpeedUpdated();
            mergeBonusChest.updateUI();
        }

        private void onMoneySoftSpeedUpdated() {
            var value = GameManager.gameController.MoneySoftSpeed;
            softSpeedField.text = NUtils.FormatMoney(value);
        }

        private void onPlayerDataChanged() {
            // Skipped until the player data is loaded, because the balances and timers are read
            // from it.
            if(!Core.Player.Initialized) return;

            softBalanceField.text = NUtils.FormatMoney(Core.Player.MoneySoft);
            hardBalanceField.text = NUtils.FormatMoney(Core.Player.MoneyHard);

            incomeBonusTimer = Core.Player.Timers.GetTimerById(Core.Player.Timers.incomeBoosterTimerId);
            incomeX4BonustTimer = Core.Player.Timers.GetTimerById(Core.Player.Timers.incomeX4BoosterTimerId);

            incomeX2Active = incomeBonusTimer != null && !incomeBonusTimer.IsFinished;
            incomeX4Active = incomeX4BonustTimer != null && !incomeX4BonustTimer.IsFinished;

            // The booster panel shows if either the x2 or the x4 timer is still running.
            incomeBonusObject.SetActive(incomeX2Active || incomeX4Active);
        }

        private void Update() {
            // The x4 timer takes priority over x2 when both run. For example, 125 seconds left
            // gives minutes 2 and seconds 5.
            if(incomeX4Active && incomeX4BonustTimer != null) {
                var sl = incomeX4BonustTimer.SecondsLeft;
                incomeBonusTimerField.text = string.Format("{0:00}m {1:00}s", StringsCache.GetNumberWithZero(sl / 60), StringsCache.GetNumberWithZero(sl % 60));
            } else if(incomeX2Active && incomeBonusTimer != null) {
                var sl = incomeBonusTimer.SecondsLeft;
                incomeBonusTimerField.text = string.Format("{0:00}m {1:00}s", StringsCache.GetNumberWithZero(sl / 60), StringsCache.GetNumberWithZero(sl % 60));
            } else {
                // With no running booster the panel is hidden here every frame.
                incomeBonusObject.SetActive(false);
            }
        }

        private void onClickCollection() {
            Core.UI.collection.Show();
        }

        private void onClickHard() {
            Core.UI.SetState(UIState.BankHard);
        }

        private void onClickSoft() {
            Core.UI.SetState(UIState.BankSoft);
        }
    }
}
