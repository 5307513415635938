/*
 * Tracks four timed boosters whose timer IDs live in Core.Player.Timers, and exposes whether each
 * one is running as a public flag. Init subscribes to player changes, and each change re-reads the
 * timers and recomputes the flags. The flags do not update on their own when a timer runs out;
 * they change only on the next change event. AddBoosterTime extends a running booster, or replaces
 * a finished or missing one with a new timer.
 */
using UnityEngine;

namespace Clicker
{
    public class BoostersManager : MonoBehaviour
    {
        public bool IsBubbleActive;
        public bool IsCreaturesDiscountActive;
        public bool IsIncomeActive;
        public bool IsIncome2Active;

        private PlayerTimer bubbleTimer;
        private PlayerTimer incomeTimer;
        private PlayerTimer creatureDiscountTimer;
        private PlayerTimer income2Timer;

        /// <summary>
        /// Core.Player must exist before this runs; Core calls it in initPreload, before any user
        /// data is processed.
        /// </summary>
        public void Init()
        {
            Core.Player.OnChanged += onPlayerChanged;
        }

        private void onPlayerChanged()
        {
            // Skipped until processUserData marks the player initialized, so the timers of a
            // half-loaded save are never read.
            if (!Core.Player.Initialized) return;
            
            bubbleTimer = Core.Player.Timers.GetTimerById(Core.Player.Timers.bubbleBoosterTimerId);
            incomeTimer = Core.Player.Timers.GetTimerById(Core.Player.Timers.incomeBoosterTimerId);
            creatureDiscountTimer = Core.Player.Timers.GetTimerById(Core.Player.Timers.discountBoosterTimerId);
            income2Timer = Core.Player.Timers.GetTimerById(Core.Player.Timers.incomeX4BoosterTimerId);

            IsBubbleActive = bubbleTimer != null && !bubbleTimer.IsFinished;
            IsCreaturesDiscountActive = creatureDiscountTimer != null && !creatureDiscountTimer.IsFinished;
            IsIncomeActive = incomeTimer != null && !incomeTimer.IsFinished;
            IsIncome2Active = income2Timer != null && !income2Timer.IsFinished;
        }

        /// <summary>
        /// A running timer is extended by seconds in place. A finished one is removed, along with
        /// every entry carrying its tId. A new timer of seconds is then added and its tId written
        /// into the matching ID field, which also happens when no timer has the stored ID. A
        /// BoosterType outside the four cases looks up ID 0 and stores no new ID.
        /// </summary>
        public void AddBoosterTime(BoosterType boosterType, long seconds)
        {
            var boosterTimerId = 0;
            switch (boosterType) {
                case BoosterType.BubbleTime:
                    boosterTimerId = Core.Player.Timers.bubbleBoosterTimerId;
                    break;
                case BoosterType.CreaturesDiscount:
                    boosterTimerId = Core.Player.Timers.discountBoosterTimerId;
                    break;
                case BoosterType.Income:
                    boosterTimerId = Core.Player.Timers.incomeBoosterTimerId;
                    break;
                case BoosterType.IncomeX4:
                    boosterTimerId = Core.Player.Timers.incomeX4BoosterTimerId;
                    break;
            }

            var boosterTimer = Core.Player.Timers.GetTimerById(boosterTimerId);
            var added = false;
            if (boosterTimer != null) {
                if (boosterTimer.IsFinished) {
                    // Counts down so that RemoveAt does not skip the element after a removed one.
                    for(int i = Core.Player.Timers.timers.Count-1; i >= 0; --i) {
                        if ((Core.Player.Timers.timers[i] != null) && (Core.Player.Timers.timers[i].tId == boosterTimer.tId))
                            Core.Player.Timers.timers.RemoveAt(i);
                    }                
                }
                else {
                    boosterTimer.AddSeconds(seconds);
                    added = true;
                }
            }
            if (!added) {
                var timer = Core.Player.Timers.AddTimer(seconds);
                switch (boosterType) {
                    case BoosterType.BubbleTime:
                        Core.Player.Timers.bubbleBoosterTimerId = timer.tId;
                        break;
                    case BoosterType.CreaturesDiscount:
                        Core.Player.Timers.discountBoosterTimerId = timer.tId;
                        break;
                    case BoosterType.Income:
                        Core.Player.Timers.incomeBoosterTimerId = timer.tId;
                        break;
                    case BoosterType.IncomeX4:
                        Core.Player.Timers.incomeX4BoosterTimerId = timer.tId;
                        break;
                }
            }
        }
    }
}
