/*
 * Button that opens the coins booster popup and shows which booster can be taken next. It shows
 * the x2 graphic while neither income booster timer runs and the x4 graphic while only the x2 one
 * runs. It hides itself once x4 runs or the collection holds five or fewer entries. Visibility is
 * rechecked on Start, on ForceCheck and on every 21st player change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
	public class CoinsBoosterButton : MonoBehaviour
	{
        [SerializeField] private GameObject objectX2;
        [SerializeField] private GameObject objectX4;

        [SerializeField] private Button btn;

        int counter;

		void Start()
		{
            btn.onClick.AddListener(() =>
            {
                Core.UI.coinsBooster.Show();
            });

            Core.Player.OnChanged += onPlayerChanged;
            updateButtonVisibility();
		}

        public void ForceCheck()
        {
            updateButtonVisibility();
        }   

		void onPlayerChanged()
		{
			// Throttles the recheck: counter must pass 20, so it runs on the 21st change and then
			// resets.
			counter++;
			if (counter > 20)
			{
				counter = 0;
				updateButtonVisibility();
			}
		}

        private void updateButtonVisibility()
        {
            var x2Timer = Core.Player.Timers.GetTimerById(Core.Player.Timers.incomeBoosterTimerId);
            var x2BoosterActive = x2Timer != null && !x2Timer.IsFinished;
            
            var x4Timer = Core.Player.Timers.GetTimerById(Core.Player.Timers.incomeX4BoosterTimerId);
            var x4BoosterActive = x4Timer != null && !x4Timer.IsFinished;

            var todayUniqueId = Core.Time.DayUniqId;
            var lastX2Taken = Core.Player.Timers.lastTakenX2Booster;


            var firstTime = !x2BoosterActive && !x4BoosterActive;
            var secondTime = x2BoosterActive  && !x4BoosterActive;
            
            objectX2.SetActive(firstTime);
            objectX4.SetActive(secondTime);
            gameObject.SetActive((firstTime || secondTime) && Core.Player.PlanetsSave.collection.Count > 5);
		}
	}
}
