/*
 * Tracks server time from PlayFab. Each successful GetTime stores the returned time, and
 * serverTime adds the unscaled seconds Update has counted since. Requests are made on Init, when
 * the app resumes, one second after any failure, and every four seconds while no reply has arrived
 * yet. The first reply marks the manager Initialized and triggers a connection check, and every
 * reply raises onTimeLoaded.
 */
using PlayFab;
using PlayFab.ClientModels;
using System;
using UnityEngine;

namespace Clicker
{
    public class TimeManager : MonoBehaviour
    {
        public bool Initialized;
        public event OnTimeLoaded onTimeLoaded;

        /// <summary>
        /// Joins the digits of year, month and day of year into one integer used as a day key;
        /// TicksToDayId builds the same key from stored UTC ticks.
        /// </summary>
        public int DayUniqId
        {
            get => int.Parse(Core.Time.serverTime.Year + "" + Core.Time.serverTime.Month + Core.Time.serverTime.DayOfYear);
        }
        public DateTime serverTime
        {
            get => serverResponseTime.AddSeconds(secondsFromRequest);
        }

        private DateTime serverResponseTime;
        private float secondsFromRequest;
        private float repeatRequestTimer;

        public int TicksToDayId(long ticks)
        {
            DateTime time = new DateTime(ticks, DateTimeKind.Utc);
            return int.Parse(time.Year + "" + time.Month + time.DayOfYear);
        }


        private void Awake()
        {
            Initialized = false;
        }

        public void Init()
        {
            requestTime();
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause == false)
            {
                requestTime();
            }
        }

        private void requestTime()
        {
            // Nothing is requested until the PlayFab client is logged in.
            if (PlayFabClientAPI.IsClientLoggedIn() == false)
            {
                return;
            }


            PlayFabClientAPI.GetTime(new GetTimeRequest(), result =>
            {
                serverResponseTime = result.Time;
                secondsFromRequest = 0;

                bool preInitialized = Initialized;
                Initialized = true;

                if (preInitialized == false)
                {
                    Core.CheckConnection(true);
                }

                // Records the first server time seen as the registration time when none is saved.
                if (Core.Player.Timers.registrationTime == 0)
                {
                    Core.Player.Timers.registrationTime = Core.Time.serverTime.Ticks;
                }

                if (Core.UI.state != UIState.Loading)
                {
                    Core.UI.moneyBox.Check();
                }

                if (onTimeLoaded != null)
                    onTimeLoaded();
            }, error =>
             {
                 Core.WaitBefore(1.0f, () => { requestTime(); });
             });
        }

        private void Update()
        {
            // Uses unscaled time so that a slowed or paused time scale does not slow the derived
            // clock.
            secondsFromRequest += Time.unscaledDeltaTime;

            // Polls every four seconds until the first reply arrives, but only once the player
            // data is initialised.
            if (Initialized == false && Core.Player.Initialized)
            {
                repeatRequestTimer += Time.deltaTime;
                if(repeatRequestTimer > 4)
                {
                    requestTime();
                    repeatRequestTimer = 0;
                }
            }
        }
    }
}
