/*
 * Settings popup that toggles sound and music through Core.LocalSettings, restores purchases,
 * opens the reset confirmation and shows the PlayFab user id. Init wires every button once and
 * refreshes which toggles are visible. Show refreshes the id each time the popup opens.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;

namespace Clicker
{
    public class UISettings : UIBase
    {
        [SerializeField]
        private Button soundOff;
        [SerializeField]
        private Button soundOn;
        [SerializeField]
        private Button musicOff;
        [SerializeField]
        private Button musicOn;
        [SerializeField]
        private Button restorePurchases;
        [SerializeField]
        private GameObject restorePurchasesContainer;
        [SerializeField]
        private GameObject idContainer;
        [SerializeField]
        private Text idField;
        [SerializeField]
        private Button resetBtn;

        public override void Init()
        {
            base.Init();

            // Each toggle is a pair with only one button visible. soundOff shows while Sound is
            // false, and clicking it sets Sound to true, after which updateUI swaps to soundOn.
            // Music works the same way.
            soundOff.onClick.AddListener(() => {
                Core.LocalSettings.Sound = true;
                updateUI();
            });
            soundOn.onClick.AddListener(() => {
                Core.LocalSettings.Sound = false;
                updateUI();
            });
            musicOff.onClick.AddListener(() => {
                Core.LocalSettings.Music = true;
                updateUI();
            });
            musicOn.onClick.AddListener(() => {
                Core.LocalSettings.Music = false;
                updateUI();
            });
            restorePurchases.onClick.AddListener(() => {
                Core.Store.RestorePurchases();
            });
            resetBtn.onClick.AddListener(() => {
                Core.UI.reset.Show();
            });

            // Restore purchases is offered only on iPhone and macOS players.
            restorePurchasesContainer.SetActive(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer);

            updateUI();
        }

        private void updateUI()
        {
            musicOff.gameObject.SetActive(!Core.LocalSettings.Music);
            musicOn.gameObject.SetActive(Core.LocalSettings.Music);
            soundOff.gameObject.SetActive(!Core.LocalSettings.Sound);
            soundOn.gameObject.SetActive(Core.LocalSettings.Sound);
        }

        public override void Show()
        {
            base.Show();

            // The id row shows only when PlayFab reports a logged-in client and the id is
            // non-empty. The text is set either way.
            idContainer.SetActive(PlayFabClientAPI.IsClientLoggedIn() && !string.IsNullOrEmpty(Core.Auth.PlayFabUserId));
            idField.text = Core.Auth.PlayFabUserId;
        }
    }
}
