/*
 * Runs the mission selection screen: each list item is set up once in Init and refreshed on each
 * Show.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker {
	public class UIMissionsList : UIBase {

		[SerializeField] private MissionListItem[] items;
		[SerializeField] private GameObject simpleTitle;
		[SerializeField] private GameObject tutorialTitle;

		public override void Init() {
			base.Init();

			foreach(var item in items) {
				item.Init();
			}
		}

		public override void Show() {
			base.Show();

			// Exactly one of the two titles is visible, depending on whether the missions are in
			// tutorial mode.
			simpleTitle.SetActive(!Core.Player.Missions.IsTutorial());
			tutorialTitle.SetActive(Core.Player.Missions.IsTutorial());

			foreach(var item in items) {
				item.UpdateUI();
			}
		}
	}

}
