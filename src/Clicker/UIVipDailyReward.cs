/*
 * Grants VIP players a daily hard money bonus and shows this popup when it does. Check runs on app
 * resume and shortly after a VIP purchase. It proceeds only when VIP is active, server time and
 * player are ready, and today's reward is not yet taken.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIVipDailyReward : UIBase
    {
        [SerializeField]
        private Text rewardValueField;

        public override void Init()
        {
            base.Init();

            rewardValueField.text = string.Format("+{0}", Core.GameData.AppStore.vip.hardMoneyDailyBonus);

            Core.Store.onPurchased += onSomethingPurchased;
        }

        private void onSomethingPurchased(AppStoreProduct product)
        {
            if(product.id == "vip")
            {
                Core.WaitBefore(0.2f, () => {
                    Check();
                });
            }
        }

        private void OnApplicationPause(bool pause)
        {
            if (!pause)
                Check();
        }

        public void Check()
        {
            if (!Core.Store.VipActive) return;
            if (!Core.Time.Initialized) return;
            if (Core.Player == null) return;
            if (!Core.Player.Initialized) return;

            if (!Core.Player.Timers.IsVipTakenToday())
            {
                // Money is added before the day is marked as taken. Then the bank panel is hidden
                // and this popup is shown.
                Core.Player.AddMoney(MoneyType.Hard, Core.GameData.AppStore.vip.hardMoneyDailyBonus, GameCategory.empty, GameScreen.vip, "vip_daily");
                Core.Player.Timers.OnVipTaken();
                Core.UI.bank.Hide();
                Show();
            }
        }
    }
}
