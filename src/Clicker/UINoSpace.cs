/*
 * Popup whose OK button, after short Core.WaitBefore delays, hides the creatures panel and itself
 * and then selects the epoch passed to Show(int).
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UINoSpace : UIBase
    {
        [SerializeField]
        private Button okBtn;

        private int epochId;

        protected override void Awake()
        {
            base.Awake();
            okBtn.onClick.AddListener(() => {
                Core.WaitBefore(0.1f, () => {
                    Core.UI.creatures.Hide();
                    Hide();
                });
                // The 0.12 delay follows the 0.1 one, so the epoch is selected after both panels
                // are hidden.
                Core.WaitBefore(0.12f, () => {
                    GameManager.gameView.SelectEpoch(epochId);
                });
            });
        }

        public void Show(int epochId)
        {
            this.epochId = epochId;
            Show();
        }
    }
}
