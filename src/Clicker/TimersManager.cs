/*
 * Advances player timers once per second, from server ticks once server time is known or by whole
 * local seconds before that. The two paths share timeFromLastUpdate, but each returns early in the
 * other's case, so only one accumulates at a time. Every second of server time it also stamps the
 * player's last action time.
 */
using UnityEngine;

namespace Clicker
{
    public class TimersManager : MonoBehaviour
    {
        float timeFromLastUpdate;
        float timeFromLastActionUpdate;

        public void Init()
        {
            // Each new server-time reply forces a resync of all timers.
            Core.Time.onTimeLoaded += onTimeUpgraded;

            serverTimeUpdate(true);
        }

        void onTimeUpgraded()
        {
            serverTimeUpdate(true);
        }

        private void serverTimeUpdate(bool force = false)
        {
            if (Core.Time.Initialized == false)
            {
                return;
            }
            if (Core.Player.Initialized == false)
            {
                return;
            }

            timeFromLastUpdate += Time.deltaTime;

            if (force || timeFromLastUpdate > 1.0f)
            {
                long nowTicks = Core.Time.serverTime.Ticks;

                foreach (PlayerTimer timer in Core.Player.Timers.timers)
                {
                    // A timer without a start tick gets the current server tick as its start
                    // instead of being stepped.
                    if (timer.tStart == 0)
                    {
                        timer.InitializeStartTime(nowTicks);
                    }
                    else if (timer.IsFinished == false)
                    {
                        timer.StepServerTime(nowTicks);
                    }
                }

                timeFromLastUpdate = 0;
            }
        }

        private void localTimeUpdate()
        {
            if (Core.Time.Initialized == true)
            {
                return;
            }

            timeFromLastUpdate += Time.deltaTime;

            if (timeFromLastUpdate > 1.0f)
            {
                foreach (PlayerTimer timer in Core.Player.Timers.timers)
                {
                    if (timer.IsFinished == false)
                    {
                        timer.Step(1);
                    }
                }

                // Subtracts instead of resetting, keeping the leftover fraction so long runs do
                // not drift.
                timeFromLastUpdate -= 1.0f;
            }

        }

        void Update()
        {
            if (Core.Initialized == false)
            {
                return;
            }

            serverTimeUpdate();
            localTimeUpdate();
            updateMoneyBox();
        }

        void updateMoneyBox()
        {
            if (Core.Time.Initialized == false)
            {
                return;
            }

            timeFromLastActionUpdate += Time.deltaTime;

            if(timeFromLastActionUpdate > 1.0f)
            {
                Core.Player.Timers.lastActionTime = Core.Time.serverTime.Ticks;
                timeFromLastActionUpdate = 0;
            }
        }
    }
}
