/*
 * Runs the popup shown when an epoch opens: the epoch picture, its creatures and a timeline of the
 * epochs that GetEpochsList returns, with each one up to the new epoch marked unlocked. Show(int)
 * fills the screen before opening it. Hide asks the rate-us prompt to trigger unless the UI is
 * still in its first loading state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker {
    public class UINewEpoch : UIBase {

        [SerializeField] private Text epochNameField;
        [SerializeField] private Image epochImage;
        [SerializeField] private Image[] creaturesImages;
        [SerializeField] private Image[] creatureIconsImages;
        [SerializeField] private Image[] markersSimple;
        [SerializeField] private Image[] markersActive;
        [SerializeField] private Image[] markersUnlocked;
        [SerializeField] private Image[] epochImages;
        [SerializeField] private Image[] epochBg;
        [SerializeField] private Image[] epochLights;

        [SerializeField] private Button okBtn;

        public override void Init() {
            base.Init();

            okBtn.onClick.AddListener(() => {
                Hide();
            });
        }

        public void Show(int newEpochId) {
            updateUI(newEpochId);
            Show();

            Core.Audio.PlayUI(AudioManager.UISoundType.NewEpoch);
        }

        public override void Hide() {
            base.Hide();

            if(Core.UI != null && Core.UI.state != UIState.LoadingFirst) {
                Core.UI.rateus.Trigger();
            }
        }

        private void updateUI(int epochId) {
            var epochData = Core.GameData.Epochs.GetById(epochId);
            epochImage.sprite = epochData.EpochSprite(Core.Player.PlanetsSave.currentPlanetId);

            foreach(var item in creaturesImages) item.enabled = false;

            // An epoch with one creature uses slot 3 alone. Otherwise up to the first three
            // creatures fill slots 0 to 2, and any beyond three are not shown.
            if(epochData.creatures.Count == 1) {
                creaturesImages[3].enabled = true;

                var info = Core.GameData.Creatures.Get(epochData.creatures[0]);
                creaturesImages[3].sprite = info.CreatureSprite;
            } else {
                for(var i = 0; i < epochData.creatures.Count && i < 3; i++) {
                    creaturesImages[i].enabled = true;

                    var info = Core.GameData.Creatures.Get(epochData.creatures[i]);
                    creaturesImages[i].sprite = info.CreatureSprite;
                }
            }

            epochNameField.text = Core.Localizator.Get(epochData.epochName);

            var allEpochs = Core.GameData.Epochs.GetEpochsList(epochId);
            // Index of the new epoch in the timeline; entries at or before it count as unlocked.
            var progressIndex = allEpochs.IndexOf(epochData.id);

            for(var i = 0; i < allEpochs.Count; i++) {
                var epochInfo = Core.GameData.Epochs.GetById(allEpochs[i]);
                // Each timeline entry uses the first creature of its epoch as its icon.
                var creatureInfo = Core.GameData.Creatures.Get(epochInfo.creatures[0]);

                var isCurrent = epochId == epochInfo.id;
                // For example, with three epochs and the new one second, entries 0 and 1 show
                // their backgrounds and icons, entry 1 also gets the active marker and light, and
                // entry 2 shows only the plain marker.
                var unlocked = progressIndex >= i;

                creatureIconsImages[i].sprite = creatureInfo.CreatureSprite;
                epochImages[i].sprite = epochInfo.EpochIcon;
                markersSimple[i].gameObject.SetActive(!unlocked);
                markersActive[i].gameObject.SetActive(isCurrent);
                epochLights[i].gameObject.SetActive(isCurrent);
                markersUnlocked[i].gameObject.SetActive(unlocked);
                epochBg[i].gameObject.SetActive(unlocked);
                epochImages[i].gameObject.SetActive(unlocked);
                creatureIconsImages[i].gameObject.SetActive(unlocked);
            }
        }

    }
}
