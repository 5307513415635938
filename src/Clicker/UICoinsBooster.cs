/*
 * Offers an income booster for watching a rewarded ad, stepping up from the x2 booster to the x4
 * one. Show reads both booster timers and stays hidden while x4 runs. Otherwise it fills the panel
 * for x2, or for x4 when x2 is already running. After the ad, onWatched checks the timers again to
 * choose the booster. It then adds the booster, records the day id, hides the panel and makes the
 * game screen's booster button recheck.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UICoinsBooster : UIBase
    {
        [SerializeField] private GameObject objectX2;
        [SerializeField] private GameObject objectX4;
        [SerializeField] private Button buttonTake;
        [SerializeField] private Text timeTextField, timeNumbersField;
        [SerializeField] private Text descField;
        
        protected override void Awake()
        {
            base.Awake();
            buttonTake.onClick.AddListener(() =>
            {
                // The booster is granted only through onWatched, the ad's completion callback.
                Core.Ads.ShowRewarded(onWatched, Mediation.AdsPlacement.gold_booster, "gold_booster");
            });
        }

        private void onWatched()
        {
            var x2Timer = Core.Player.Timers.GetTimerById(Core.Player.Timers.incomeBoosterTimerId);
            // A booster counts as running only if its timer exists and has not finished.
            var hasX2 = x2Timer != null && x2Timer.IsFinished == false;
            var x4Timer = Core.Player.Timers.GetTimerById(Core.Player.Timers.incomeX4BoosterTimerId);
            var hasX4 = x4Timer != null && x4Timer.IsFinished == false;
            
            // The choice is made again here, not taken from Show. If the x2 timer ran out while
            // the ad played, x2 is given again instead of x4.
            if (hasX2) //next we will get x4
            {
                Core.Player.Timers.lastTakenX4Booster = Core.Time.DayUniqId;
                Core.Boosters.AddBoosterTime(BoosterType.IncomeX4, Core.GameData.Gameplay.incomeX4Seconds);   
            }
            else
            {
                Core.Player.Timers.lastTakenX2Booster = Core.Time.DayUniqId;
                Core.Boosters.AddBoosterTime(BoosterType.Income, Core.GameData.Gameplay.incomeX2Seconds);   
            }
            
            Hide();
            // Runs after the new timer is added, so the button sees the booster.
            Core.UI.game.coinsBoosterButton.ForceCheck();
        }

        public override void Show()
        {
            var x2Timer = Core.Player.Timers.GetTimerById(Core.Player.Timers.incomeBoosterTimerId);
            var hasX2 = x2Timer != null && x2Timer.IsFinished == false;
            var x4Timer = Core.Player.Timers.GetTimerById(Core.Player.Timers.incomeX4BoosterTimerId);
            var hasX4 = x4Timer != null && x4Timer.IsFinished == false;
            if (hasX4)
            {
                // Returning before base.Show keeps the panel hidden while x4 runs.
                return;
            }
            
            objectX2.SetActive(!hasX2);
            objectX4.SetActive(hasX2);

            if (hasX2)
            {
                timeNumbersField.text = NUtils.FormatSecondsToTime(Core.GameData.Gameplay.incomeX4Seconds);
                // Integer division shows whole minutes, e.g. 1800 seconds gives 30.
                timeTextField.text = string.Format(Core.Localizator.Get("for_n_minutes"), (Core.GameData.Gameplay.incomeX4Seconds / 60));
                descField.text = Core.Localizator.Get("bonus_gold_desc_х4");

            }
            else
            {
                timeNumbersField.text = NUtils.FormatSecondsToTime(Core.GameData.Gameplay.incomeX2Seconds);
                // Whole hours by integer division, e.g. 7200 seconds gives 2 and 5400 gives 1.
                timeTextField.text = string.Format(Core.Localizator.Get("for_n_hours"), (Core.GameData.Gameplay.incomeX2Seconds / 60 / 60));

                descField.text = Core.Localizator.Get("bonus_gold_desc");
            }
            
            // Called last, so the panel appears only after its objects and texts are set.
            base.Show();
        }
    }
}
