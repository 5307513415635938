/*
 * Runs the main game HUD. Init wires the buttons and subscribes to Core.Player.OnChanged. On each
 * change after the player is initialized, it refreshes booster badges, the visible menu buttons
 * and the attention markers. Each marker keeps a per-planet dictionary built once from the saved
 * planets and lights when the current planet's value differs from the stored one; opening that
 * menu clears it. Update redraws the bubble spawn progress and booster countdowns every frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIGame : UIBase
    {
        [SerializeField] private Button creaturesBtn, upgradesBtn, boostersBtn, mapBtn;
        /// <summary>
        /// Public so other panels can reach it; UIChestReward hides it when a spin starts.
        /// </summary>
        [SerializeField] public ChestButton chestBtn;
        [SerializeField] private Image bubbleProgressImage;
        [SerializeField] private Text bubbleProgressField;
        [SerializeField] private Button magnetBtn;
        [SerializeField] private Image magnetProgressImage;
        [SerializeField] private GameObject magnetOffObject, magnetOnObject;
        [SerializeField] private GameObject creaturesBonusObject;
        [SerializeField] private Text creaturesBonusTimerField;
        [SerializeField] private GameObject bubbleBonusObject;
        [SerializeField] private Text bubbleBonusTimerField;
        [SerializeField] private Text fullField;
        [SerializeField] public StarterPackButton starterPackButton;
        /// <summary>
        /// Public; UICoinsBooster calls ForceCheck on it after granting a booster.
        /// </summary>
        [SerializeField] public CoinsBoosterButton coinsBoosterButton;
        [SerializeField] public Button vipButton;

        /// <summary>
        /// Hidden in Init, lit only by the update*Attention methods and cleared by the matching
        /// click handler.
        /// </summary>
        [SerializeField] private GameObject attentionCreatures, attentionUpgrades, attentionBoosters, attentionMap;
        
        /// <summary>
        /// Both timers are cached on each player change and read every frame by
        /// updateBoostersTimers.
        /// </summary>
        private PlayerTimer creaturesBoosterTimer;
        private PlayerTimer bubbleBoosterTimer;
        
        [SerializeField] public EpochsList epochsList;
        
        public override void Init()
        {
            base.Init();
            
            creaturesBtn.onClick.AddListener(onClickCreatures);
            upgradesBtn.onClick.AddListener(onClickUpgrades);
            boostersBtn.onClick.AddListener(onClickBoosters);
            mapBtn.onClick.AddListener(onClickMap);
            magnetBtn.onClick.AddListener(onClickMagnet);
            vipButton.onClick.AddListener(() =>
            {
                Core.UI.vip.Show();
            });
            // Starts hidden; enableVipIfNeeded decides when it appears.
            vipButton.gameObject.SetActive(false);
            
            starterPackButton.Init();
            
            epochsList.Init();
            
            // Every HUD refresh after Init comes from this event.
            Core.Player.OnChanged += onPlayerChanged;

            attentionCreatures.SetActive(false);
            attentionBoosters.SetActive(false);
            attentionMap.SetActive(false);
            attentionUpgrades.SetActive(false);
        }

        private void onPlayerChanged()
        {
            // Changes before the player is initialized are ignored, so nothing below reads
            // unloaded save data.
            if (!Core.Player.Initialized)
            {
                return;
            }

            updateMagnetActive();

            creaturesBoosterTimer = Core.Player.Timers.GetTimerById(Core.Player.Timers.discountBoosterTimerId);
            // Each badge shows while its timer exists and is unfinished; updateBoostersTimers
            // hides it when the timer ends.
            creaturesBonusObject.SetActive(creaturesBoosterTimer != null && creaturesBoosterTimer.IsFinished == false);
            bubbleBoosterTimer = Core.Player.Timers.GetTimerById(Core.Player.Timers.bubbleBoosterTimerId);
            bubbleBonusObject.SetActive(bubbleBoosterTimer != null && bubbleBoosterTimer.IsFinished == false);
            
            // On planet 1 the menu buttons unlock step by step. Creatures shows when any is
            // purchasable, upgrades when any is available, and boosters and map when their lock
            // creature is collected. On any other planet all four show.
            creaturesBtn.gameObject.SetActive(Core.Player.PlanetsSave.CurrentPlanet.planetId != 1 ||
                                        Core.Player
                                            .PlanetsSave.CurrentPlanet.GetAvailableForPurchaseCreatures().Count > 0);
            upgradesBtn.gameObject.SetActive(Core.Player.PlanetsSave.CurrentPlanet.planetId != 1 ||
                                        Core.Player
                                            .PlanetsSave.CurrentPlanet.HasAnyUpgradesAvailable());
            boostersBtn.gameObject.SetActive(Core.Player.PlanetsSave.CurrentPlanet.planetId != 1 ||
                                             Core.Player.PlanetsSave.CurrentPlanet.collection.Contains(
                                                 Core.GameData.Gameplay.boostersCreatureLock));
            mapBtn.gameObject.SetActive(Core.Player.PlanetsSave.CurrentPlanet.planetId != 1 ||
                                             Core.Player.PlanetsSave.CurrentPlanet.collection.Contains(
                                                 Core.GameData.Gameplay.mapCreatureLock));
            // The epoch list appears only when the current planet has more than one epoch.
            epochsList.gameObject.SetActive(Core.Player.PlanetsSave.CurrentPlanet.epochs.Count > 1);
            updateCreatureAttention();
            updateUpgradesAttention();
            updateBoostersAttention();
            updateMapAttention();

            // Only hides the button here; showing it is left to enableVipIfNeeded.
            if (vipButton.gameObject.activeInHierarchy && Core.Store.VipActive)
            {
                vipButton.gameObject.SetActive(false);
            }
        }
        public void enableVipIfNeeded()
        {
            // Shown only when VIP is inactive, tutorial state is 0 and the store is initialized.
            Core.UI.game.vipButton.gameObject.SetActive(!Core.Store.VipActive && GameManager.tutorialState == 0 && Core.Store.IsInitialized);
        }

        /// <summary>
        /// Per planet id, whether the map lock creature was in that planet's collection when last
        /// checked.
        /// </summary>
        Dictionary<int, bool> mapAttentionDic;
        bool mapAttentionInitialized = false;
        
        private void updateMapAttention()
        {
            // Built lazily on the first call after the player is initialized; planets missing from
            // the save start as false.
            if (mapAttentionInitialized == false)
            {
                if (!Core.Player.Initialized)
                {
                    return;
                }

                mapAttentionDic = new Dictionary<int, bool>();
                mapAttentionInitialized = true;
                foreach (var epoch in Core.GameData.Planets.planets)
                {
                    // Dictionary.Add throws if two planets share an id.
                    mapAttentionDic.Add(epoch.id, false);
                    if (Core.Player.PlanetsSave.HasPlanet(epoch.id))
                    {
                        mapAttentionDic[epoch.id] =
                            Core.Player.PlanetsSave.GetPlanet(epoch.id).collection
                                .Contains(Core.GameData.Gameplay.mapCreatureLock);
                    }
                }
            }

            if (mapAttentionInitialized == true)
            {
                var newValue =
                    Core.Player.PlanetsSave.CurrentPlanet.collection.Contains(Core.GameData.Gameplay
                        .mapCreatureLock);
                // Lights on a change in either direction, then stores the new value so each change
                // lights it once. Example: collecting the lock creature flips false to true once.
                // currentPlanetId must be a planet in the game data, or the lookup throws.
                if (mapAttentionDic[Core.Player.PlanetsSave.currentPlanetId] != newValue)
                {
                    attentionMap.SetActive(true); 
                    mapAttentionDic[Core.Player.PlanetsSave.currentPlanetId] = newValue;
                }
                
                //check mission available
                
                if (Core.Player.Missions.HasActiveMission() && !Core.Player.Missions.IsInProgress())
                {
                    // Separate from the lock check: an active mission that is not in progress
                    // relights the marker on every player change.
                    attentionMap.SetActive(true);
                }
            }
        }
        /// <summary>
        /// Same scheme as the map marker, for the boosters lock creature.
        /// </summary>
        Dictionary<int, bool> boostersAttentionDic;
        bool boostersAttentionInitialized = false;
        private void updateBoostersAttention()
        {
            if (boostersAttentionInitialized == false)
            {
                if (!Core.Player.Initialized)
                {
                    return;
                }

                boostersAttentionDic = new Dictionary<int, bool>();
                boostersAttentionInitialized = true;
                foreach (var epoch in Core.GameData.Planets.planets)
                {
                    boostersAttentionDic.Add(epoch.id, false);
                    if (Core.Player.PlanetsSave.HasPlanet(epoch.id))
                    {
                        boostersAttentionDic[epoch.id] =
                            Core.Player.PlanetsSave.GetPlanet(epoch.id).collection
                                .Contains(Core.GameData.Gameplay.boostersCreatureLock);
                    }
                }
            }

            if (boostersAttentionInitialized == true)
            {
                var newValue =
                    Core.Player.PlanetsSave.CurrentPlanet.collection.Contains(Core.GameData.Gameplay
                        .boostersCreatureLock);
                if (boostersAttentionDic[Core.Player.PlanetsSave.currentPlanetId] != newValue)
                {
                    attentionBoosters.SetActive(true); 
                    boostersAttentionDic[Core.Player.PlanetsSave.currentPlanetId] = newValue;
                }
            }
        }
        /// <summary>
        /// Stores the count of available upgrades per planet. Any change, up or down, lights the
        /// marker, e.g. 2 falling to 1 after a purchase.
        /// </summary>
        Dictionary<int, int> upgradesAttentionDic;
        bool upgradesAttentionInitialized = false;
        private void updateUpgradesAttention()
        {
            if (upgradesAttentionInitialized == false)
            {
                if (!Core.Player.Initialized)
                {
                    return;
                }

                upgradesAttentionDic = new Dictionary<int, int>();
                upgradesAttentionInitialized = true;
                foreach (var epoch in Core.GameData.Planets.planets)
                {
                    upgradesAttentionDic.Add(epoch.id, 0);
                    if (Core.Player.PlanetsSave.HasPlanet(epoch.id))
                    {
                        upgradesAttentionDic[epoch.id] =
                            Core.Player.PlanetsSave.GetPlanet(epoch.id).GetAvailableUpgradesNumber();
                    }
                }
            }

            if (upgradesAttentionInitialized == true)
            {
                var newValue =
                    Core.Player.PlanetsSave.CurrentPlanet.GetAvailableUpgradesNumber();
                if (upgradesAttentionDic[Core.Player.PlanetsSave.currentPlanetId] != newValue)
                {
                    attentionUpgrades.SetActive(true); 
                    upgradesAttentionDic[Core.Player.PlanetsSave.currentPlanetId] = newValue;
                }
            }
        }Dictionary<int, int> creaturesAttentionDic;
        /// <summary>
        /// Stores the count of purchasable creatures per planet; a changed count lights the
        /// creatures marker.
        /// </summary>
        bool creaturesAttentionInitialized = false;
        private void updateCreatureAttention()
        {
            if (creaturesAttentionInitialized == false)
            {
                if (!Core.Player.Initialized)
                {
                    return;
                }

                creaturesAttentionDic = new Dictionary<int, int>();
                creaturesAttentionInitialized = true;
                foreach (var epoch in Core.GameData.Planets.planets)
                {
                    creaturesAttentionDic.Add(epoch.id, 0);
                    if (Core.Player.PlanetsSave.HasPlanet(epoch.id))
                    {
                        creaturesAttentionDic[epoch.id] =
                            Core.Player.PlanetsSave.GetPlanet(epoch.id).GetAvailableForPurchaseCreatures().Count;
                    }
                }
            }

            if (creaturesAttentionInitialized == true)
            {
                var newValue =
                    Core.Player.PlanetsSave.CurrentPlanet.GetAvailableForPurchaseCreatures().Count;
                if (creaturesAttentionDic[Core.Player.PlanetsSave.currentPlanetId] != newValue)
                {
                    attentionCreatures.SetActive(true); 
                    creaturesAttentionDic[Core.Player.PlanetsSave.currentPlanetId] = newValue;
                }
            }
        }

        private void updateMagnetActive()
        {
            // Hides the magnet button whenever it is assigned; onClickMagnet calls this too.
            if (magnetBtn != null)
            {
                magnetBtn.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs every frame; the booster timers come from the last player change.
        /// </summary>
        private void Update()
        {
            updateBubbleProgressUI();
            updateBoostersTimers();
        }

        private void updateBoostersTimers()
        {
            if (creaturesBoosterTimer != null && creaturesBoosterTimer.IsFinished == false)
            {
                var secondsSpeedLeft = creaturesBoosterTimer.SecondsLeft;
                // Seconds are split into minutes and remainder, e.g. 125 seconds gives 2 and 5.
                creaturesBonusTimerField.text = string.Format("{0:00}m {1:00}s", StringsCache.GetNumberWithZero(secondsSpeedLeft / 60), StringsCache.GetNumberWithZero(secondsSpeedLeft % 60));
            }
            else
            {
                // Hides the badge as soon as its timer ends, without waiting for a player change.
                creaturesBonusObject.SetActive(false);
            }
            
            if (bubbleBoosterTimer != null && bubbleBoosterTimer.IsFinished == false)
            {
                var bubbleSeconds = bubbleBoosterTimer.SecondsLeft;
                bubbleBonusTimerField.text = string.Format("{0:00}m {1:00}s", StringsCache.GetNumberWithZero(bubbleSeconds / 60), StringsCache.GetNumberWithZero(bubbleSeconds % 60));
            }
            else
            {
                bubbleBonusObject.SetActive(false);
            }
        }

        private void updateBubbleProgressUI()
        {
            // Only the first epoch's spawn space is checked. When it is full, the bar is filled
            // and the full label replaces the countdown.
            if (!GameManager.gameController.epochsList[0].EnoughSpaceForSpawn)
            {
                bubbleProgressImage.fillAmount = 1.0f;
                fullField.gameObject.SetActive(true);
            }
            else
            {
                // Fill is elapsed time over the period, clamped to 0..1. The countdown rounds up:
                // period 10 and 7.3 elapsed gives 0.73 fill and ceil(2.7) = 3 seconds.
                var progress = Mathf.Clamp01(GameManager.timeFromLastBubbleSpawn / GameManager.bubbleSpawnPeriod);
                bubbleProgressImage.fillAmount = progress;

                var timeLeft= Mathf.CeilToInt((1 - progress) * GameManager.bubbleSpawnPeriod);
                bubbleProgressField.text = StringsCache.GetNumber(timeLeft);
                fullField.gameObject.SetActive(false);
            }
        }

        private void updateMagnetProgressUI()
        {
            // Same clamped ratio, for the magnet period.
            var progress = Mathf.Clamp01(GameManager.timeFromLastMagnet / GameManager.magnetPeriod);
            magnetProgressImage.fillAmount = progress;
        }

        private void onClickMagnet()
        {
            // Flips the global flag; updateMagnetActive then hides the button again.
            GameManager.isMagnetActive = !GameManager.isMagnetActive;
            updateMagnetActive();
        }
        
        private void onClickMap()
        {
            // Map and boosters switch the UI state; each menu click also triggers periodic ads and
            // clears that menu's marker.
            Core.UI.SetState(UIState.Map);
            Core.PeriodicAds.Trigger();
            Core.Audio.PlayUI(AudioManager.UISoundType.UIToMap);
            attentionMap.SetActive(false);
        }

        private void onClickBoosters()
        {
            Core.UI.SetState(UIState.Boosters);
            Core.PeriodicAds.Trigger();
            attentionBoosters.SetActive(false);
        }

        private void onClickUpgrades()
        {
            // Upgrades and creatures open as panels through Show rather than a state change.
            Core.UI.upgrades.Show();
            Core.PeriodicAds.Trigger();
            attentionUpgrades.SetActive(false);
        }

        private void onClickCreatures()
        {
            Core.UI.creatures.Show();
            Core.PeriodicAds.Trigger();
            attentionCreatures.SetActive(false);
        }
    }
}
