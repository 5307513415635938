/*
 * Quit confirmation popup: yes calls Application.Quit and no hides the popup, both wired once in
 * Init.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIQuit : UIBase
    {
        [SerializeField]
        private Button yesBtn;
        [SerializeField]
        private Button noBtn;

        public override void Init()
        {
            base.Init();

            yesBtn.onClick.AddListener(() => {
                Application.Quit();
            });
            noBtn.onClick.AddListener(() => {
                Hide();
            });
        }
    }
}
