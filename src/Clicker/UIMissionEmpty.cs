/*
 * Gives the popup shown when no mission is active a choose button that closes it and opens the
 * missions list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker {

	public class UIMissionEmpty : UIBase {

		[SerializeField] private Button chooseBtn;

		public override void Init() {
			base.Init();

			chooseBtn.onClick.AddListener(()=> {
				this.Hide();
				Core.UI.missionsList.Show();
			});
		}
	}

}
