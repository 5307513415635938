/*
 * Shows a chest reward popup. Show picks a reward, passes it to the roulette with a finish
 * callback, and shows only the spin button. Spinning starts the roulette and hides the game
 * screen's chest button. When the roulette finishes, the OK button replaces the spin button; OK
 * grants the reward and hides the panel. A PlayerPrefs flag makes the first reward a fixed chest
 * entry and every later one random.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIChestReward : UIBase
    {
        [SerializeField] private Button okBtn;
        [SerializeField] private Button spinButton;
        [SerializeField] private Roulette roulette;
        
        /// <summary>
        /// Chosen in Show before the roulette is set up. It is null only if OK is pressed before
        /// any Show, and then OK just hides the panel.
        /// </summary>
        private ChestItem targetReward = null;


        protected override void Awake()
        {    
            base.Awake();
        
            spinButton.onClick.AddListener(() =>
            {
                roulette.StartSpin();
                // Blocks a second spin while the roulette runs; Show turns it back on.
                spinButton.interactable = false;
                Core.UI.game.chestBtn.SetActive(false);
            });


            okBtn.onClick.AddListener(() =>
            {
                if (targetReward != null)
                {
                    targetReward.Take("chest_reward", false);
                    // Set only after a reward is taken, so the fixed first reward is offered again
                    // until OK is pressed with one.
                    FirstRewardTaken = true;
                }
                Hide();
            });
        }

        private bool FirstRewardTaken
        {
            // The flag is whether the key exists, not its stored value; setting false deletes the
            // key.
            get => PlayerPrefs.HasKey("43v89netyc8nert3cn834crt");
            set
            {
                if (value) PlayerPrefs.SetInt("43v89netyc8nert3cn834crt", 1);
                else PlayerPrefs.DeleteKey("43v89netyc8nert3cn834crt");
            }
        }
        
        public override void Show()
        {
            base.Show();
            if (FirstRewardTaken)
            {
                targetReward = Core.GameData.Chest.GetRandom();
            }
            else
            {
                // Until the flag is set, every Show offers chest entry 3.
                targetReward = Core.GameData.Chest.Get(3);
            }
        
            spinButton.interactable = true;
            spinButton.gameObject.SetActive(true);
            okBtn.gameObject.SetActive(false);
            // The roulette gets the reward already chosen here and calls onRouletteFinished when
            // it stops.
            roulette.PreInit(targetReward, onRouletteFinished);
        }

        private void onRouletteFinished()
        {
            spinButton.gameObject.SetActive(false);
            okBtn.gameObject.SetActive(true);
            Debug.Log($"taken reward {targetReward.id} {targetReward.value} {targetReward.valueInt} {targetReward.type.ToString()}");
        }
    }
}
