/*
 * Runs the planet map screen: buying and travelling between planets, plus the mission button with
 * its countdown and attention badge. Init wires the planet, missions and close buttons once. Show
 * draws the screen, starts the countdown and subscribes to player changes; Hide removes that
 * subscription, so the two must stay paired. updateUI redraws planets and mission markers from
 * save data. The timer path calls updateUI whenever the mission timer is missing or has run out,
 * which keeps the markers in step once a mission ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker {

	public class UIMap : UIBase {

		[SerializeField] private Button missionsBtn;
		[SerializeField] private Text missionsTimer;
		[SerializeField] private GameObject missionAttention;
		[SerializeField] private GameObject missionTimerObject;

		[SerializeField] private Button closeBtn;

		/// <summary>
		/// One entry per planet on the map; each carries its own id and widgets and is handled the
		/// same way by Init and updateUI.
		/// </summary>
		[SerializeField] private PlanetBtn[] planetItems;

		/// <summary>
		/// Tint applied to the images of planets the player does not own yet.
		/// </summary>
		[SerializeField] private Color lockColor;

		public override void Init() {
			base.Init();

			foreach(var item in planetItems) {
				// The id is copied into a local when Init runs, so the click handler keeps that
				// id.
				var planetId = item.planetId;
				item.btn.onClick.AddListener(()=> {
					var planetData = Core.GameData.Planets.GetPlanet(planetId);
					// An owned planet becomes the current one and play returns to the game screen.
					// An unowned planet is bought if the player can pay.
					if(Core.Player.PlanetsSave.HasPlanet(planetId)) {
						Core.Player.PlanetsSave.SetCurrentPlanet(planetId);
						Core.UI.SetState(UIState.Game);

						Core.Audio.PlayUI(AudioManager.UISoundType.UIToMap);
					} else {
						if(Core.Player.SpendMoney(
									planetData.GetPrice(),
									GameCategory.planet,
									GameScreen.map,
									planetData.planetName
						)) {
							Core.Player.PlanetsSave.AddPlanet(planetId);
							// Redraw so the bought planet shows its name and loses its lock and
							// price.
							updateUI();
						} else {
							// When the player can't pay, open the bank for the planet's currency.
							// A price in any other currency type does nothing.
							switch(planetData.GetPrice().priceType) {
								case MoneyType.Soft:
									Core.UI.SetState(UIState.BankSoft);
									break;
								case MoneyType.Hard:
									Core.UI.SetState(UIState.BankHard);
									break;
							}
						}
					}
				});
			}

			missionsBtn.onClick.AddListener(()=> {
				// Opens the empty-mission popup or the active-mission popup, then hides the badge
				// until the next updateUI.
				if(!Core.Player.Missions.HasActiveMission()) {
					Core.UI.missionEmpty.Show();
				} else {
					Core.UI.missionActive.Show();
				}
				missionAttention.SetActive(false);
			});

			closeBtn.onClick.AddListener(()=> {
				Core.UI.SetState(UIState.Game);
			});
		}

		public override void Show() {
			base.Show();
			updateUI();
			updateTimer();

			// Keeps the planet list current while the map is open. Hide must remove this handler.
			Core.Player.OnChanged += onPlayerDataChanged;
		}

		public override void Hide() {
			base.Hide();
			Core.Player.OnChanged -= onPlayerDataChanged;
		}

		private void onPlayerDataChanged() {
			// Events that arrive before the player data is loaded are ignored.
			if(!Core.Player.Initialized) return;

			updateUI();
		}

		/// <summary>
		/// Seconds gathered since the last countdown redraw. updateTimer resets it to zero.
		/// </summary>
		private float lastTimerUpdate;

		private void Update() {
			lastTimerUpdate += Time.deltaTime;

			// Limits the countdown redraw to about once per second instead of every frame.
			if(lastTimerUpdate > 1f) {
				updateTimer();
			}
		}

		private void updateTimer() {
			lastTimerUpdate = 0;

			if(!Core.Player.Missions.HasActiveMission()) return;

			var missionSave = Core.Player.Missions.missionInProgress;
			var missionData = Core.GameData.Missions.GetMission(missionSave.missionId);
			var missionTimer = Core.Player.Timers.GetTimerById(missionSave.timerId);
			// A timer that can't be found counts as zero seconds left.
			var totalSeconds = missionTimer != null ? missionTimer.SecondsLeft : 0;

			// When the timer has run out, refresh the markers and leave the old text in place.
			if(totalSeconds <= 0) {
				updateUI();
				return;
			}

			TimeSpan t = new TimeSpan(0, 0, totalSeconds);
			// TotalHours is not wrapped at 24. For example, 90125 seconds gives 25h 2m 5s.
			var hours = (int) t.TotalHours;
			var minutes = (int) (t.TotalMinutes % 60);
			var seconds = (int) (t.TotalSeconds % 60);

			missionsTimer.text = string.Format("{0}h {1}m {2}s",
				StringsCache.GetNumberWithZero(hours),
				StringsCache.GetNumberWithZero(minutes),
				StringsCache.GetNumberWithZero(seconds)
				);
		}

		private void updateUI() {
			// The badge shows while a mission is active but no longer in progress. The timer shows
			// only while it is in progress.
			missionAttention.SetActive(Core.Player.Missions.HasActiveMission() && !Core.Player.Missions.IsInProgress());
			missionTimerObject.SetActive(Core.Player.Missions.IsInProgress());

			foreach(var item in planetItems) {
				var planetData = Core.GameData.Planets.GetPlanet(item.planetId);
				bool hasPlanet = Core.Player.PlanetsSave.HasPlanet(item.planetId);
				bool youAreHere = Core.Player.PlanetsSave.currentPlanetId == item.planetId;

				item.titleField.text = Core.Localizator.Get(planetData.planetName);
				item.priceField.text = NUtils.FormatMoney(planetData.GetPrice().priceValue);
				item.youAreHere.SetActive(youAreHere);
				item.lockTitleField.gameObject.SetActive(!hasPlanet);
				item.titleField.gameObject.SetActive(hasPlanet);
				item.priceField.gameObject.SetActive(!hasPlanet);
				// Owned planets show their own colours; locked ones get lockColor.
				item.planetImage.color = hasPlanet ? Color.white : lockColor;
			}
		}
	}

	[Serializable]
	public class PlanetBtn {
		public int planetId;
		public Text priceField;
		public Button btn;
		public GameObject youAreHere;
		public Text titleField;
		public Text lockTitleField;
		public Image planetImage;
	}
}
