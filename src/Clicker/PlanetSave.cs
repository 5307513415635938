/*
 * Serializable per-planet progress: field creatures, boxed creatures, the unlocked collection and
 * epochs, stored bubbles, upgrade levels, purchase counts and a merge bonus counter. Most mutating
 * methods call Core.Player.CallOnChanged so listeners such as GameManager and EpochsController
 * react. It also derives shop data from this state: which collected creatures may be bought, and
 * soft and hard prices that grow with creature rank and with earlier purchases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Swensen;
using Newtonsoft.Json;
using UnityEngine;


namespace Clicker
{
    [Serializable]
	public class PlanetSave
	 
	{
        public int planetId;
        public List<int> creatures;
        public List<int> creaturesInBox;
        public List<CreaturesPurchaseSave> creaturePurchases;
        [JsonIgnore]
        List<int> availableCreaturesForPurchase = new List<int>();

        public List<int> collection;
        public List<int> epochs;
        public int bubbles;

        public List<UpgradeProgressData> upgradesProgress;
        public int mergeProgress;

        // Constructor Method
        public PlanetSave(int id)
        {
            // A new planet starts with epoch 1 unlocked and reports that unlock to analytics;
            // creaturesInBox is left null.
            planetId = id;
            epochs = new List<int>() { 1 };
            Core.Analytics.SendEpochUnlockEvent(1, planetId);
            creatures = new List<int>();
            bubbles = 0;
            creaturePurchases = new List<CreaturesPurchaseSave>();
            collection = new List<int>();
            upgradesProgress = new List<UpgradeProgressData>();

        }

        /// <summary>
        /// Used when loading JSON; it sets nothing itself, so any list absent from the saved data
        /// stays null, except the scratch list with its initializer.
        /// </summary>
        [JsonConstructor]
        private PlanetSave() { }

        public void RemoveBoxCreature(int id)
        {
            // Removes one matching occurrence; when the list was never created, nothing happens
            // and no change is raised.
            if ( creaturesInBox != null)
            {
                creaturesInBox.Remove(id);
                Core.Player.CallOnChanged();
            }
            
        }

		// Add
		public void AddCreature(int id, bool inBox = false)
        {

            creatures.Add(id);

			if(inBox)
			{
                // Created lazily because neither constructor allocates it.
                if (creaturesInBox == null)
                {
					creaturesInBox = new List<int>();
                }
                creaturesInBox.Add(id);
			}
            // Core.Player.PlanetsSave keeps its own collection, checked apart from this planet's
            // one below. A first appearance there raises CallOnNewCreatureInCollection and, for
            // ids of 8 or more, starts the starter-pack timer if it is still 0.
            List<int> tmp = Core.Player.PlanetsSave.collection ;
            if (!tmp.Contains(id))
            {
                Core.Player.PlanetsSave.collection.Add(id);

                Core.Player.CallOnNewCreatureInCollection(id);

				if(id>= 8)
				{
					if(Core.Time.Initialized && Core.Player.Timers.starterPackTime == 0)
					{
						Core.Player.Timers.starterPackTime =  Core.Time.serverTime.Ticks;
						Core.UI.game.starterPackButton.Init();
						// The key is set inside the delayed callback, so the popup is not
						// scheduled again once it has been shown.
						if (!PlayerPrefs.HasKey("starterpack"))
						{
                            Core.WaitBefore(3f, () =>
                            {
                                PlayerPrefs.SetInt("starterpack", 1);
                                Core.UI.starterPackPopup.Show();
                            });
						}
					}
				}

            }
            // A creature new to this planet shows the new-creature panel after one second, except
            // id 1, and is reported to analytics with its rank.
            if (!collection.Contains(id))
			{
                collection.Add(id);
                if (id != 1)
                {
                    Core.WaitBefore(1, () => Core.UI.newCreature.Show(id));
                }
                
                var creature = Core.GameData.Creatures.Get(id);
                Core.Analytics.SendMonsterUnlockEvent(id,planetId,creature.creatureRank);
            }

            // For ids up to 6, every lower id in epoch 1's creature list is added to the front of
            // the collection, without panel or analytics. Walking backwards while inserting at
            // index 0 keeps the list order: with [1,2,3,4] and id 4 the collection goes [4],
            // [3,4], [2,3,4], [1,2,3,4].
            if (id <= 6)
            {
                EpochData cycle = Core.GameData.Epochs.GetById(1);
                for (int i = cycle.creatures.Count - 1; i >= 0; i--)
                {
                    int creatureId = cycle.creatures[i];
                    if (creatureId < id)
                    {
                        if (!collection.Contains(creatureId))
                        {
                            collection.Insert(0, creatureId);
                        }
                    }
                }
            }

            Core.Player.CallOnChanged();
        }

        public List<int> GetAvailableForPurchaseCreatures()
        {
            // The same list instance is cleared and returned on every call, so a caller's earlier
            // result changes on the next call.
            List<int> availableForMerge = availableCreaturesForPurchase ?? new List<int>();
            availableForMerge.Clear();
            int collectionCount = collection.Count;
            if (collectionCount == 0)
            {
                return availableForMerge;
            }
            int maxCreature = collection[collection.Count - 1];

            int distance = Core.GameData.Gameplay.creaturePurchaseDistance;
            // The distance shrinks by one for collections of four or fewer entries.
            if (collectionCount <= 4)
            {
                distance--;
            }
            foreach (var item in collection)
            {
                // An entry qualifies when its index in the current planet's collection plus the
                // distance stays below the count: with 6 entries and distance 3, indices 0, 1 and
                // 2 qualify, so the newest three are excluded.
                if (Core.Player.PlanetsSave.CurrentPlanet.collection.IndexOf(item) + distance < collectionCount)
                {
                    availableForMerge.Add(item);
                }
            }

            // Beyond planet 1, creature 1 is offered when nothing else qualifies.
            if (availableForMerge.Count == 0 && planetId > 1)
            {
                availableForMerge.Add(1);
            }

            return availableForMerge;
        }

        public Price GetCreatureSoftPriceWithMultiplayer(int creatureId)
        {
            int purchases = GetCreaturePurchasesSoft(creatureId);
            CreatureData creature = Core.GameData.Creatures.Get(creatureId);
            PlanetData planet = Core.GameData.Planets.GetPlanet(Core.Player.PlanetsSave.currentPlanetId);
            var basicPrice = Core.GameData.Planets.basicCreaturePriceSoft;
            
            var price = new Price();
            price.priceType = MoneyType.Soft;

            {
                // Growth bases are scaled by 100 and cast to int so the powers stay in integer
                // BigInt math with two decimals: an evolution base of 1.5 becomes 150, and at rank
                // 2 the factor is 22500 / 10000 = 2.25. The purchase base is applied the same way
                // once per earlier soft purchase.
                var receiver = planet.evolutionBaseSoft * 100;
                
                BigInt denominator1 = BigInt.Pow(100, (uint)creature.creatureRank);
                BigInt numerator1 = BigInt.Pow((int)receiver, (uint)creature.creatureRank);
                
                receiver = planet.purchasesBaseSoft * 100;

                BigInt numerator2 = BigInt.Pow((int)receiver, (uint)purchases);
                BigInt denominator2 = BigInt.Pow(100, (uint)purchases);
                
                // Multiplying everything before the single division keeps precision that dividing
                // each factor first would lose.
                price.priceValue = basicPrice * planet.pricesFactorSoft * numerator1 * numerator2 / (denominator1 * denominator2);
                
                if (Core.Boosters.IsCreaturesDiscountActive)
                {
                    // The discount divides before multiplying, so it truncates: 10 becomes 2 × 3 =
                    // 6, and a result of 0 is raised to 1.
                    price.priceValue = (price.priceValue / 4) * 3;
                    if (price.priceValue == 0)
                    {
                        price.priceValue = 1;
                    }
                }
            }
            return price;
        }

        public Price GetCreatureHardPriceWithMultiplayer(int creatureId)
        {
            int purchases = GetCreaturePurchasesHard(creatureId);
            CreatureData creature = Core.GameData.Creatures.Get(creatureId);
            PlanetData planet = Core.GameData.Planets.GetPlanet(Core.Player.PlanetsSave.currentPlanetId);

            var price = new Price();
            price.priceType = MoneyType.Hard;

            // Hard prices grow linearly: integer division adds 1 for each full 10 earlier hard
            // purchases, e.g. 25 purchases add 2.
            price.priceValue = creature.basePriceHard + planet.creaturePriceIncreaseHard + (purchases / 10);
            if (Core.Boosters.IsCreaturesDiscountActive)
            {
                price.priceValue = (price.priceValue / 4) * 3;
                if (price.priceValue == 0)
                {
                    price.priceValue = 1;
                }
            }
            return price;
        }
        public int GetCreaturePurchasesSoft(int creatureId)
        {
            foreach (var i in creaturePurchases)
            {
                if (i.id == creatureId)
                {
                    return i.s;
                }
            }
            return 0;
        }
        public int GetCreaturePurchasesHard(int creatureId)
        {
            foreach (var i in creaturePurchases)
            {
                if (i.id == creatureId)
                {
                    return i.h;
                }
            }
            return 0;
        }
        /// <summary>
        /// Updates the first record for the creature, or creates one with its first count at 1; s
        /// holds the soft count and h the hard count read by the getters above.
        /// </summary>
        public void AddCreaturePurchase(int creatureId, bool isSoft)
        {
            foreach (var i in creaturePurchases)
            {
                if (i.id == creatureId)
                {
                    if (isSoft)
                    {
                        i.s++;
                    }
                    else
                    {
                        i.h++;
                    }
                    Core.Player.CallOnChanged();
                    return;
                }
            }

            CreaturesPurchaseSave save = new CreaturesPurchaseSave();
            save.id = creatureId;
            if (isSoft)
            {
                save.s = 1;
            }
            else
            {
                save.h = 1;
            }
            creaturePurchases.Add(save);
            Core.Player.CallOnChanged();
        }

        public void AddEpoch(int epoch)
        {
            // Already unlocked epochs are ignored, so the panel and analytics fire once per epoch.
            if (epochs.Contains(epoch))
            {
                return;
            }
            epochs.Add(epoch);

            Core.UI.newCreature.SetNewEpochId(epoch);
            Core.Analytics.SendEpochUnlockEvent(epoch, planetId);
        }

        public UpgradeProgressData GetUpgradeProgress(UpgradeType upgradeType)
        {
            foreach (var upgradeProgress in upgradesProgress)
            {
                if (upgradeProgress.upgradeType == upgradeType)
                {
                    return upgradeProgress;
                }
            }
            // A missing entry is created at level 0 and saved, so even a read raises CallOnChanged
            // once per new upgrade type.
            UpgradeProgressData newUpgradeData = new UpgradeProgressData();
            newUpgradeData.upgradeType = upgradeType;
            upgradesProgress.Add(newUpgradeData);
            Core.Player.CallOnChanged();
            return newUpgradeData;
        }
        public void Upgrade(UpgradeType upgradeType)
        {
            foreach (var upgradeProgress in upgradesProgress)
            {
                if (upgradeProgress.upgradeType == upgradeType)
                {
                    upgradeProgress.upgradeIndex++;

                    Core.Analytics.SendUpgradeEvent(upgradeType, upgradeProgress.upgradeIndex, planetId);
                    Core.Player.CallOnChanged();
                    return;
                }
            }
            // An upgrade with no entry yet is created directly at level 1, the level that
            // incrementing from 0 would reach.
            UpgradeProgressData newUpgradeData = new UpgradeProgressData();
            newUpgradeData.upgradeType = upgradeType;
            newUpgradeData.upgradeIndex = 1;
            upgradesProgress.Add(newUpgradeData);

            Core.Player.CallOnChanged();
        }

        public void AddMergeProgress()
        {
            UpgradeProgressData mergeProgress = Core.Player.PlanetsSave.GetUpgradeProgress(UpgradeType.MergeBonus);
            // Merges count only once MergeBonus has at least one level; when the counter reaches
            // that level's total value, e.g. 5, the fifth merge resets it to 0 and raises
            // CallOnMergeBonus.
            if (mergeProgress.upgradeIndex > 0)
            {
                this.mergeProgress++;

                int upgradeRequire = Core.GameData.Upgrades.UpgradeByType(UpgradeType.MergeBonus).TotalValue(mergeProgress.upgradeIndex);
                if (this.mergeProgress >= upgradeRequire)
                {
                    this.mergeProgress = 0;

                    Core.Player.CallOnMergeBonus();
                }
                Core.Player.CallOnChanged();
            }
        }
        public int GetMergeProgress()
        {
            return mergeProgress;
        }

        public bool HasAnyUpgradesAvailable()
        {
            // An upgrade counts as available once its unlock creature is in this planet's
            // collection; cost is not checked.
            foreach (var upgradeData in Core.GameData.Upgrades.upgrades)
            {
                if (collection.Contains(upgradeData.unlockCreatureId))
                {
                    return true;
                }
            }
            return false;
        }

        public int GetAvailableUpgradesNumber()
        {
            int n = 0;
            foreach (var upgradeData in Core.GameData.Upgrades.upgrades)
            {
                if (collection.Contains(upgradeData.unlockCreatureId))
                {
                    n++;
                }
            }
            return n;
        }

    }

    [Serializable]
    public class UpgradeProgressData
    {
        public UpgradeType upgradeType;
        public int upgradeIndex;
    }

    [Serializable]
    public class CreaturesPurchaseSave
    {
        public int id;
        public int s;
        public int h;
    }
}
