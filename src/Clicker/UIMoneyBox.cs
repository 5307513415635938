/*
 * Runs the money box popup, which pays the soft income earned since the player's last action, up
 * to a cap set by the MoneyBox upgrade level. Check works out the amount and opens the popup only
 * when it is positive. Take adds that amount; the ad button adds double after a watched video.
 * Both close the popup.
 */
using System;
using Swensen;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker {
	public class UIMoneyBox : UIBase {

		[SerializeField] private Text totalRewardField;
		[SerializeField] private Button takeBtn;
		[SerializeField] private Button takeX2Btn;

		/// <summary>
		/// Amount set by Check and paid out by the take handlers.
		/// </summary>
		private BigInt totalMoney;

		public override void Init() {
			base.Init();

			takeBtn.onClick.AddListener(onClickTake);
			takeX2Btn.onClick.AddListener(onClickTakeX2);
		}

		private void onClickTakeX2() {
			if(Core.Ads.IsVideoReady(Mediation.AdsPlacement.money_box)) {
				// Disabled so the video can't be requested twice. Check turns it back on.
				takeX2Btn.interactable = false;
				Core.Ads.ShowRewarded(onShown, Mediation.AdsPlacement.money_box, "money_box");
			}
		}

		private void onShown() {
			Core.Player.AddMoney(MoneyType.Soft, totalMoney * 2);

			this.Hide();
		}

		private void onClickTake() {
			Core.Player.AddMoney(MoneyType.Soft, totalMoney);

			this.Hide();
		}

		public void Check() {
			Debug.Log("money box check start");
			if(Core.Time.Initialized && Core.Player.Initialized) {
				Debug.Log("time is okay");
				var upgrade = Core.Player.PlanetsSave.GetUpgradeProgress(UpgradeType.MoneyBox);

				// An upgrade index of 0 means the box is not unlocked, so nothing is shown.
				if(upgrade.upgradeIndex > 0) {
					Debug.Log("upgrade is okay");
					var totalSeconds = Core.GameData.Upgrades.UpgradeByType(UpgradeType.MoneyBox).TotalValue(upgrade.upgradeIndex);
					Debug.Log("time is " + Core.Player.Timers.lastActionTime);
					// The stored time is read as DateTime ticks. Zero means there is no recorded
					// action, so nothing is shown.
					if(Core.Player.Timers.lastActionTime > 0) {
						Debug.Log("last action time is okay");
						var lastTime = new DateTime(Core.Player.Timers.lastActionTime);
						var delta = Core.Time.serverTime - lastTime;
						// Time passed is kept between 0 and the upgrade's cap. For example, 7200
						// seconds passed with a 3600-second cap pays 3600 seconds of income.
						var secondsPassed = (long) Mathf.Clamp((float) delta.TotalSeconds, 0, totalSeconds);

						var moneySpeed = GameManager.gameController.MoneySoftSpeed;
						totalMoney = moneySpeed * secondsPassed;

						if(totalMoney > 0) {
							totalRewardField.text = NUtils.FormatMoney(totalMoney);
							takeX2Btn.interactable = true;
							this.Show();
						}
					}
				}
			}
		}
	}

}
