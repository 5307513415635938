/*
 * Runs the popup for a newly obtained creature: its icon and name, and a progress row across the
 * creatures of its epoch. Show(int) stores the id, fills the screen, then opens it. Hide always
 * starts a one-coin hard money reward, and if SetNewEpochId was called first, Hide then opens that
 * epoch and the new-epoch popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker {

	public class UINewCreature : UIBase {

		[SerializeField] private Text creatureNameField;
		[SerializeField] private Text creatureNameSingleField;
		[SerializeField] private Image creatureIconImage;
		[SerializeField] private Image[] creatureIconsImages;
		[SerializeField] private Image[] markersSimple;
		[SerializeField] private Image[] markersNew;
		[SerializeField] private Image[] markersUnlocked;

		[SerializeField] private GameObject epochProgress;

		[SerializeField] private Transform hardMoneyObject;

		[SerializeField] private Button okBtn;
		[SerializeField] private Button shareBtn;

		/// <summary>
		/// Zero means no epoch follows this popup. Hide clears it after use.
		/// </summary>
		private int newEpochId;
		private int creatureId;

		public void SetNewEpochId(int epochId) {
			newEpochId = epochId;
		}

		public override void Init() {
			base.Init();

			okBtn.onClick.AddListener(()=>{
				Hide();
			});

			shareBtn.onClick.AddListener(()=>{
				// Sharing gives one hard coin. The button is disabled until the next Show.
				Core.Player.AddMoney(MoneyType.Hard, 1);
				shareBtn.interactable = false;
			});
		}

		public override void Show() {
			base.Show();
			shareBtn.interactable = true;
		}

		public void Show(int newCreatureId) {
			// The id is stored before Show so Hide can tag the reward with it.
			creatureId = newCreatureId;
			updateUI(newCreatureId);
			Show();

			Core.Audio.PlayUI(AudioManager.UISoundType.NewCreature);
		}

		public override void Hide() {
			base.Hide();

			// Plays the coin animation toward the money bar, then adds the coin one second later.
			if(Core.UI != null) {
				Core.UI.hardMoneyBonus.Show(hardMoneyObject.position, Core.UI.moneyButtons.hardMoneyObject.position);
				Core.WaitBefore(1f, () => {
					Core.Player.AddMoney(MoneyType.Hard, 1, GameCategory.empty, GameScreen.game, "new_creature_" + creatureId);
				});
			}

			// The short delay lets this popup close before the epoch list and new-epoch popup
			// open.
			if(newEpochId != 0) {
				Core.WaitBefore(0.25f, ()=> {
					Core.UI.game.epochsList.OpenEpoch(newEpochId);
					Core.UI.newEpoch.Show(newEpochId);
					newEpochId = 0;
				});
			}
		}

		private void updateUI(int creatureId) {
			var epochData = Core.GameData.Epochs.GetByCreatureId(creatureId);
			var creatureData = Core.GameData.Creatures.Get(creatureId);

			creatureIconImage.sprite = creatureData.CreatureSprite;
			creatureNameSingleField.text = creatureNameField.text = Core.Localizator.Get(creatureData.creatureName);
			// Final forms show only the single name field and hide the epoch progress row.
			creatureNameField.gameObject.SetActive(!creatureData.IsFinalForm);
			creatureNameSingleField.gameObject.SetActive(creatureData.IsFinalForm);
			epochProgress.SetActive(!creatureData.IsFinalForm);

			// Position of this creature in its epoch. Slots up to it count as unlocked; the icon
			// arrays must be at least as long as the epoch's creature list.
			var progressIndex = epochData.creatures.IndexOf(creatureData.id);

			for(var i = 0; i < epochData.creatures.Count; i++) {
				var creatureInEpoch = Core.GameData.Creatures.Get(epochData.creatures[i]);
				var isCurrent = creatureInEpoch.id == creatureData.id;
				// For example, with epoch creatures [a,b,c] and b new, slot 0 is white with an
				// unlocked marker, slot 1 has the new marker, and slot 2 is tinted black with a
				// plain marker.
				var unlocked = progressIndex >= i;

				creatureIconsImages[i].sprite = creatureInEpoch.CreatureSprite;
				markersSimple[i].gameObject.SetActive(!isCurrent);
				markersNew[i].gameObject.SetActive(isCurrent);
				markersUnlocked[i].gameObject.SetActive(!isCurrent && unlocked);
				creatureIconsImages[i].color = unlocked ? Color.white : Color.black;
			}
		}
	}
}
