/*
 * Shows a starter pack button with a countdown for one day after the player's starter pack timer
 * started, and hides the VIP button while it is up. It waits until the store, server time and
 * starterPackTime are ready, retrying on every player change. When the offer expires or the pack
 * is bought, it hands back to enableVipIfNeeded. Clicks open the starter pack popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class StarterPackButton : MonoBehaviour
    {
        [SerializeField]
        private Text timerField;
        private DateTime endDateTime;
        private float lastUpdateTime;

        private void Awake()
        {
            // Starts hidden, so Update and the countdown run only after tryToInitialize activates
            // it.
            gameObject.SetActive(false);
            Core.UI.game.enableVipIfNeeded();
            tryToInitialize();
            Core.Player.OnChanged += onPlayerChanged;
        }

        private void onPlayerChanged()
        {
            tryToInitialize();
        }

        private void tryToInitialize()
        {
            if (!Core.Store.IsInitialized)
                return;
            if (!Core.Time.Initialized)
                return;
            if (Core.Player.Timers.starterPackTime == 0)
                return;

            DateTime startTime;
            // starterPackTime holds DateTime ticks, and the offer ends exactly one day later by
            // server time.
            startTime = new DateTime(Core.Player.Timers.starterPackTime);
            endDateTime = startTime.AddDays(1);
            if (endDateTime > Core.Time.serverTime && Core.Player.StarterPack == 0)
            {
                gameObject.SetActive(true);
                Core.UI.game.vipButton.gameObject.SetActive(false);
                updateTime();
            }
            else
            {
                Core.UI.game.enableVipIfNeeded();
            }
            // Listeners are cleared first because this runs on every player change and would
            // otherwise stack duplicate click handlers.
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(() => {
                Core.UI.starterPackPopup.Show();
            });
        }

        /// <summary>
        /// Runs the same check as tryToInitialize, but shows the button whenever StarterPack is not
        /// 1. It neither restores VIP nor wires the click.
        /// </summary>
        public void Init()
        {
            if (!Core.Store.IsInitialized)
                return;
            if (!Core.Time.Initialized)
                return;
            if (Core.Player.Timers.starterPackTime == 0)
                return;

            DateTime startTime;
            startTime = new DateTime(Core.Player.Timers.starterPackTime);
            endDateTime = startTime.AddDays(1);
            if (endDateTime > Core.Time.serverTime && Core.Player.StarterPack != 1)
            {
                gameObject.SetActive(true);
                Core.UI.game.vipButton.gameObject.SetActive(false);
                updateTime();
            }        
        }

        private void Update()
        {
            lastUpdateTime += Time.deltaTime;
            if(lastUpdateTime > 1)
            {
                updateTime();
                lastUpdateTime = 0;
            }
            // A bought pack (StarterPack 1) hides the button and gives the slot back to the VIP
            // button.
            if(Core.Player.StarterPack == 1)
            {
                gameObject.SetActive(false);
                Core.UI.game.enableVipIfNeeded();
            }
        }

        private void updateTime()
        {
            TimeSpan timeLeft = endDateTime - Core.Time.serverTime;
            // Example: 1 h 5 min 30 s left gives TotalHours 1.09, so hours is 1. TotalMinutes 65.5
            // % 60 gives minutes 5, and seconds is 30. Under an hour, the hours part is dropped.
            int hours = (int)timeLeft.TotalHours;
            int minutes = (int)(timeLeft.TotalMinutes % 60);
            int seconds = (int)(timeLeft.TotalSeconds % 60);
            if (hours > 0)
                timerField.text = string.Format("{0}h {1}m {2}s", StringsCache.GetNumberWithZero(hours), StringsCache.GetNumberWithZero(minutes), StringsCache.GetNumberWithZero(seconds));
            else
                timerField.text = string.Format("{0}m {1}s", StringsCache.GetNumberWithZero(minutes), StringsCache.GetNumberWithZero(seconds));
            // Once time runs out, the button hides itself and enableVipIfNeeded decides about the
            // VIP button.
            if (timeLeft.TotalSeconds <= 0)
            {
                gameObject.SetActive(false);
                Core.UI.game.enableVipIfNeeded();
            }
        }        
    }
}
