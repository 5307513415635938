/*
 * Grants a finished mission's rewards and shows them one at a time, then ends on a summary.
 * Show(int, Reward[]) calls Take on every reward and sends the analytics event at once. The
 * collect button only steps through the display. It calls updateCurrentReward until the index has
 * passed the summary, then closes and opens the empty-mission popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker {
	public class UIMissionRewards : UIBase {

		/// <summary>
		/// Reward slots: 0 is soft money, 1 is hard money, 2 and 3 are creature layouts.
		/// </summary>
		[SerializeField] private GameObject[] rewardObjects;
		[SerializeField] private Text softField;
		[SerializeField] private Text hardField;

		[SerializeField] private Button collectBtn;
		[SerializeField] private Text progressField;
		[SerializeField] private GameObject topLayout;

		/// <summary>
		/// rewards and currentRewardIndex are set by Show(int, Reward[]) and read by the collect
		/// button, so that Show must run first.
		/// </summary>
		private Reward[] rewards;
		private int currentRewardIndex;

		public override void Init() {
			base.Init();

			collectBtn.onClick.AddListener(()=> {
				// With two rewards, Show shows 1/2 and sets the index to 1. The clicks then show
				// 2/2, then the summary, and the next click closes the popup once the index is 3.
				if(currentRewardIndex > rewards.Length) {
					this.Hide();
					Core.UI.missionEmpty.Show();
					return;
				}

				updateCurrentReward();
			});
		}

		public void Show(int missionId, Reward[] rewards) {
			this.Show();

			foreach(var item in rewardObjects) item.SetActive(false);

			foreach(var reward in rewards) {
				if(reward.type == RewardType.MoneySoftBySoftSpeed) {
					// The amount texts are filled once here. updateCurrentReward only switches
					// which slots are visible.
					softField.text = NUtils.FormatMoney(reward.value * GameManager.gameController.MoneySoftSpeed);
				} else if(reward.type == RewardType.MoneyHard) {
					hardField.text = NUtils.FormatMoney(reward.value);
				}
			}

			this.rewards = rewards;
			currentRewardIndex = 0;
			// Shows the first reward, which moves the index to 1.
			updateCurrentReward();

			//analytic send
			string[] data = new string[rewards.Length];
			int index = 0;
			foreach(var reward in rewards) {
				switch(reward.type) {
					case RewardType.MaxCreature:
						// The analytics entry for a creature reward uses the last entry of the
						// last planet's collection.
						int planet_id = Core.Player.PlanetsSave.LastPlanet.collection.Count;
						var creature_alias = Core.Player.PlanetsSave.LastPlanet.collection[planet_id - 1];
						data[index] = reward.type.ToString() + creature_alias;
						break;
					case RewardType.MoneyHard:
						data[index] = reward.type.ToString() + reward.value;
						break;
					case RewardType.MoneySoftBySoftSpeed:
						data[index] = (reward.value * GameManager.gameController.MoneySoftSpeed).ToString();
						break;
				}
				// Each reward is granted here, before the player clicks through them.
				reward.Take("mission_reward");
				Core.Player.Missions.FinishMission();
				index++;
			}

			var missionData = Core.GameData.Missions.GetMission(missionId);
			Core.Analytics.SendMissionEvent(missionId.ToString(), missionData.durationSeconds, string.Join("/", data));

		}

		private void updateCurrentReward() {
			// Below the count, show a single reward with an "n/total" progress label. At or past
			// the count, show the summary of all rewards.
			if(currentRewardIndex < rewards.Length) {
				foreach(var item in rewardObjects) {
					item.SetActive(false);
					topLayout.SetActive(false);
				}

				var reward = rewards[currentRewardIndex];

				if(reward.type == RewardType.MaxCreature) {
					rewardObjects[3].SetActive(true);
				} else if(reward.type == RewardType.MoneySoftBySoftSpeed) {
					topLayout.SetActive(true);
					rewardObjects[0].SetActive(true);
				} else if(reward.type == RewardType.MoneyHard) {
					topLayout.SetActive(true);
					rewardObjects[1].SetActive(true);
				}
				progressField.gameObject.SetActive(true);
				progressField.text = string.Format("{0}/{1}", currentRewardIndex + 1, rewards.Length);
			} else {
				progressField.gameObject.SetActive(false);
				topLayout.SetActive(true);
				foreach(var reward in rewards) {
					if(reward.type == RewardType.MaxCreature) {
						// The summary shows a creature in slot 3 when there are more than two
						// rewards and in slot 2 otherwise.
						if(rewards.Length > 2) {
							rewardObjects[3].SetActive(true);
							rewardObjects[2].SetActive(false);
						} else {
							rewardObjects[2].SetActive(true);
							rewardObjects[3].SetActive(false);
						}
					} else if(reward.type == RewardType.MoneySoftBySoftSpeed) {
						rewardObjects[0].SetActive(true);
					} else if(reward.type == RewardType.MoneyHard) {
						rewardObjects[1].SetActive(true);
					}
				}
			}
			// The index advances on every call, including the summary call, and the collect
			// button's close check depends on this.
			currentRewardIndex++;
		}

	}
}
