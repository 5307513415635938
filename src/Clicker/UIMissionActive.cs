/*
 * Runs the popup for the current mission: its name, icon, countdown, reward preview, a collect
 * button and an ad button. The map screen opens it only when a mission is active. Every method
 * reads missionInProgress directly, so a mission must exist. Update redraws the countdown about
 * once per second and shows the ad button only while a video is ready and the mission is running.
 * When time runs out, updateTimer calls updateUI, which unlocks collecting and shows the finished
 * state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker {
	public class UIMissionActive : UIBase {

		[SerializeField] private Button collectBtn;
		[SerializeField] private Button adsBtn;
		[SerializeField] private Text timeField;
		[SerializeField] private GameObject timeObject;
		[SerializeField] private GameObject completeObject;
		/// <summary>
		/// Reward preview slots: 0 is soft money, 1 is hard money, 2 is a creature.
		/// </summary>
		[SerializeField] private GameObject[] rewardObjects;
		[SerializeField] private Text softRewardField;
		[SerializeField] private Text hardRewardField;

		[SerializeField] private Text nameField;
		[SerializeField] private Image iconImage;

		[SerializeField] private CanvasGroup collectBtnCnv;

		public override void Init() {
			base.Init();

			collectBtn.onClick.AddListener(()=> {
				var missionSave = Core.Player.Missions.missionInProgress;
				var missionData = Core.GameData.Missions.GetMission(missionSave.missionId);

				// Nothing happens while the mission is still running. Once it ends, this popup
				// closes and the rewards popup receives the mission id and its rewards.
				if(!Core.Player.Missions.IsInProgress()) {
					this.Hide();
					Core.UI.missionRewards.Show(Core.Player.Missions.missionInProgress.missionId, missionData.rewards);
				}
			});

			adsBtn.onClick.AddListener(()=> {
				if(Core.Ads.IsVideoReady(Mediation.AdsPlacement.mission)) {
					// Disabled so the video can't be requested twice. updateUI re-enables it after
					// the reward.
					adsBtn.interactable = false;
					Core.Ads.ShowRewarded(()=> {
						// After a watched video, 1800 is passed to MinusTime, then the screen and
						// countdown are redrawn so a finished mission can be seen at once.
						Core.Player.Missions.MinusTime(1800);
						updateUI();
						updateTimer();
					}, Mediation.AdsPlacement.mission, Core.Player.Missions.missionInProgress.missionId.ToString());
				}
			});
		}

		public override void Show() {
			base.Show();
			updateUI();
			updateTimer();
		}

		private float lastTimerUpdate;

		private void Update() {
			lastTimerUpdate += Time.deltaTime;

			if(lastTimerUpdate > 1f) {
				updateTimer();
			}

			// Checked every frame because the ad's availability can change while the popup is
			// open. The guard skips the check until player data is loaded.
			if(Core.Player.Initialized && Core.Player.Missions != null) {
				var active = Core.Player.Missions.IsInProgress();
				adsBtn.gameObject.SetActive(Core.Ads.IsVideoReady(Mediation.AdsPlacement.mission) && active);
			}
		}

		private void updateTimer() {
			lastTimerUpdate = 0;

			var missionSave = Core.Player.Missions.missionInProgress;
			var missionData = Core.GameData.Missions.GetMission(missionSave.missionId);
			var missionTimer = Core.Player.Timers.GetTimerById(missionSave.timerId);
			// A missing timer counts as zero, so the popup shows the finished state.
			var totalSeconds = missionTimer != null ? missionTimer.SecondsLeft : 0;

			if(totalSeconds <= 0) {
				updateUI();
				return;
			}

			TimeSpan t = new TimeSpan(0, 0, totalSeconds);
			var hours = (int) t.TotalHours;
			// For example, 3725 seconds is shown as 1h 2m 5s.
			var minutes = (int) (t.TotalMinutes % 60);
			var seconds = (int) (t.TotalSeconds % 60);

			timeField.text = string.Format("{0}h {1}m {2}s",
				StringsCache.GetNumberWithZero(hours),
				StringsCache.GetNumberWithZero(minutes),
				StringsCache.GetNumberWithZero(seconds)
				);
		}

		private void updateUI() {
			var missionSave = Core.Player.Missions.missionInProgress;
			var missionData = Core.GameData.Missions.GetMission(missionSave.missionId);
			var isActiveMission = Core.Player.Missions.IsInProgress();

			collectBtn.interactable = !isActiveMission;
			// The collect button is greyed and cannot be clicked until the mission finishes.
			collectBtnCnv.alpha = isActiveMission ? 0.4f : 1;

			adsBtn.interactable = true;
			adsBtn.gameObject.SetActive(Core.Ads.IsVideoReady(Mediation.AdsPlacement.mission) && isActiveMission);
			nameField.text = Core.Localizator.Get(missionData.missionName);
			iconImage.sprite = missionData.MissionSprite;
			timeObject.SetActive(isActiveMission);
			completeObject.SetActive(!isActiveMission);

			// Hide every slot first, so only rewards of this mission show. Reward types other than
			// these three leave no slot visible.
			foreach(var reward in rewardObjects) reward.SetActive(false);

			foreach(var reward in missionData.rewards) {
				if(reward.type == RewardType.MaxCreature) {
					rewardObjects[2].SetActive(true);
				} else if(reward.type == RewardType.MoneySoftBySoftSpeed) {
					rewardObjects[0].SetActive(true);
					// Soft money is scaled by the current soft income speed. For example, 10 at a
					// speed of 50 is shown as 500.
					softRewardField.text = NUtils.FormatMoney(reward.value * GameManager.gameController.MoneySoftSpeed);
				} else if(reward.type == RewardType.MoneyHard) {
					rewardObjects[1].SetActive(true);
					hardRewardField.text = NUtils.FormatMoney(reward.value);
				}
			}
		}
	}

}
