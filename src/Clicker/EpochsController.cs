/*
 * Owns one EpochController per epoch in game data and keeps MoneySoftSpeed, the summed soft income
 * per second, current. Creatures are routed to the epoch that game data assigns to their id. Each
 * add, removal or player change recalculates the rate and raises onMoneySoftSpeedUpdated, and Step
 * turns the rate into money.
 */
using System.Collections.Generic;
using Clicker;
using Swensen;
using UnityEngine;

namespace Clicker
{
    public delegate void OnMoneySoftSpeedUpdated();
    public class EpochsController
    {
        public Dictionary<int, EpochController> epochById;
        public List<EpochController> epochsList;
        public BigInt MoneySoftSpeed;
        public event OnMoneySoftSpeedUpdated onMoneySoftSpeedUpdated;

        public void Init()
        {
            int n = Core.GameData.Epochs.epochs.Length;
            epochById = new Dictionary<int, EpochController>();
            epochsList = new List<EpochController>();

            for (int i = 0; i < n; i++)
            {
                var epochController = new EpochController();
                epochController.Init(Core.GameData.Epochs.epochs[i].id, this);
                // Keyed by epoch id for lookup by creature; a duplicate id in game data would make
                // Dictionary.Add throw.
                epochById.Add(epochController.epochId, epochController);
                epochsList.Add(epochController);
            }

            Core.Player.OnChanged += onPlayerChanged;
        }

        public void ClearAll()
        {
            foreach (var epoch in epochsList)
            {
                epoch.ClearAll();
            }
        }

        void onPlayerChanged()
        {
            // Skips recalculation until the player data is loaded.
            if (!Core.Player.Initialized)
            {
                return;
            }
            updateMoneySoftSpeed();
        }

        void updateMoneySoftSpeed()
        {
            MoneySoftSpeed = 0;
            foreach (var e in epochsList)
            {
                MoneySoftSpeed += e.GetMoneySoftSpeed();
            }
            // Each active income booster doubles the sum, so both together give four times the
            // base rate.
            if (Core.Boosters.IsIncomeActive)
            {
                MoneySoftSpeed *= 2;

            }
            if (Core.Boosters.IsIncome2Active)
            {
                MoneySoftSpeed *= 2;
            }
            if (onMoneySoftSpeedUpdated != null)
            {
                onMoneySoftSpeedUpdated();
            }
        }

        public bool EnoughSpaceForCreature(int creatureId, int mergeFromCreatureId)
        {
            EpochData mergeFromEpoch = Core.GameData.Epochs.GetByCreatureId(mergeFromCreatureId);
            EpochData newCreatureEpoch = Core.GameData.Epochs.GetByCreatureId(creatureId);
            
            EpochController epoch = epochById[newCreatureEpoch.id];

            // When both creatures belong to the same epoch, IsEnoughSpaceForMerge counts two fewer
            // occupants; a result landing in another epoch needs a plain free slot there.
            if(newCreatureEpoch.id != mergeFromEpoch.id)
            {
               return epoch.EnoughSpaceForSpawn;
            }
            else
            {
                return epoch.IsEnoughSpaceForMerge();
            }
        }

        CreatureController addCreature(int creatureId)
        {
            EpochData epochData = Core.GameData.Epochs.GetByCreatureId(creatureId);
            // AddCreature returns null when the target epoch is full, and income is recalculated
            // only when a creature was actually added.
            var c = epochById[epochData.id].AddCreature(creatureId);
            if (c != null)
            {
                updateMoneySoftSpeed();
            }
            return c;
        }

        public void AddCreatureFromBubble(Vector3 position)
        {
            // The bubble is removed first, which frees a slot in epochsList[0]: 15 creatures plus
            // 1 bubble fill it, but after despawning 15 remain, under 16.
            epochsList[0].DespawnBubble();
            var progress = Core.Player.PlanetsSave.GetUpgradeProgress(UpgradeType.BubbleCreature);
            // The BubbleCreature upgrade's total value at the current level is used as an index
            // into epoch 1's creature list, choosing which creature the bubble yields.
            var creatureRank = Core.GameData.Upgrades.UpgradeByType(UpgradeType.BubbleCreature).TotalValue(progress.upgradeIndex);
            var creatureId = Core.GameData.Epochs.GetById(1).creatures[creatureRank];
            var creatureController = addCreature(creatureId);
            if (creatureController != null)
            {
               GameManager.gameView.SpawnCreature(creatureController,position);
            }
        }

        public bool AddCreature(int creatureId, Vector3 position, bool inBox, bool fromMerge)
        {
            var creatureController = addCreature(creatureId);
            if (creatureController != null)
            {
                var creatureView= GameManager.gameView.SpawnCreature(creatureController, position,inBox);

                // Only creatures produced by a merge show the adsEvolve popup for the new view.
                if(fromMerge)
                {
                    Core.UI.adsEvolve.Show(creatureId, creatureView);
                }
                return true;
            }
            return false;
        }

        public bool AddCreatureRandomPosition(int creatureId)
        {
            return AddCreature(creatureId, GameManager.GetRandomPointInCameraView(),true,false);
        }

        public void OnCreatureRemoved()
        {
            updateMoneySoftSpeed();
        }

        public void Step(float seconds)
        {
            // Seconds are rounded up to whole seconds: 0.2 pays one full second of income, 1.0
            // pays exactly one.
            BigInt moneyAdd = MoneySoftSpeed * Mathf.CeilToInt(seconds);
            Core.Player.AddMoney(MoneyType.Soft, moneyAdd);
        }
    }
}
