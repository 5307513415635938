/*
 * Reset confirmation popup. Yes hides this popup and the settings panel, turns off the tutorial
 * creature and hand, and switches the UI to the loading state. After a Core.WaitBefore delay it
 * loads ResetScene. No just hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Clicker
{
    public class UIReset : UIBase
    {
        [SerializeField]
        private Button yesBtn;
        [SerializeField]
        private Button noBtn;

        public override void Init()
        {
            base.Init();

            yesBtn.onClick.AddListener(() => {
                Hide();
                Core.UI.settings.Hide();
                Core.UI.tutorial.SetCreatureActive(false);
                Core.UI.tutorial.SetHandActive(false);
                Core.UI.SetState(UIState.Loading);
                Core.WaitBefore(1, () => {
                    SceneManager.LoadScene("ResetScene");
                });
            });
            noBtn.onClick.AddListener(() => {
                Hide();
            });
        }
    }
}
