/*
 * Loads the game's static balance data from JSON text resources into plain classes. It then builds
 * lookup tables for each collection and derived links, such as an epoch's predecessor and a
 * creature's final-form flag. Json.NET fills each class, and the OnDeserialized hooks turn decimal
 * strings into BigInt values before GameData.Init calls each collection's Init. Epoch indexing
 * reads creatures back through Core.GameData, so creatures must be indexed first. Price and income
 * helpers combine these tables with the player's current planet and VIP status, and Reward.Take
 * applies a reward to money, boosters or creatures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Swensen;

namespace Clicker
{
    public class GameData
    {
        public AppStoreData AppStore;
        public GameplayData Gameplay;
        public CreaturesData Creatures;
        public EpochsData Epochs;
        public UpgradesData Upgrades;
        public PlanetsData Planets;
        public MissionsData Missions;
        public ChestData Chest;

        /// <summary>
        /// Deserialises all eight tables first and only then indexes them. Creatures.Init runs
        /// before Epochs.Init because epoch indexing marks final-form creatures through
        /// Core.GameData.Creatures.Get. Gameplay gets no Init call.
        /// </summary>
        public void Init()
        {
            AppStore = loadJsonData<AppStoreData>("Data/AppStore");
            Gameplay = loadJsonData<GameplayData>("Data/Gameplay");
            Creatures = loadJsonData<CreaturesData>("Data/Creatures");
            Epochs = loadJsonData<EpochsData>("Data/Epochs");
            Upgrades = loadJsonData<UpgradesData>("Data/Upgrades");
            Planets = loadJsonData<PlanetsData>("Data/Planets");
            Missions = loadJsonData<MissionsData>("Data/Missions");
            Chest = loadJsonData<ChestData>("Data/Chest");


            Creatures.Init();
            Epochs.Init();
            Upgrades.Init();
            AppStore.Init();
            Planets.Init();
            Missions.Init();
            Chest.Init();
        }

        /// <summary>
        /// Reads a TextAsset from a Resources path given without extension and deserialises its
        /// text with Json.NET. Resources.Load returns null for a missing asset, so the text access
        /// then throws.
        /// </summary>
        private T loadJsonData<T>(string path)
        {
            TextAsset textAsset = Resources.Load<TextAsset>(path);
            return JsonConvert.DeserializeObject<T>(textAsset.text);
        }


        /// <summary>
        /// Linear search over in-app products by store identifier; returns the first match, or null
        /// when none matches.
        /// </summary>
        public AppStoreProduct GetAppStoreProductByPlatformId(string platformId)
        {
            foreach (AppStoreProduct product in AppStore.inAppProducts)
            {
                if (product.PlatformStoreId == platformId)
                {
                    return product;
                }
            }

            return null;
        }

        /// <summary>
        /// Same linear first-match search over in-game products, by id; null when nothing matches.
        /// </summary>
        public InGameProduct GetInGameProductById(string id)
        {
            foreach (InGameProduct product in AppStore.inGameProducts)
            {
                if (product.id == id)
                {
                    return product;
                }
            }

            return null;
        }

        /// <summary>
        /// Like the platform-id search, but compares the product's own id.
        /// </summary>
        public AppStoreProduct GetAppStoreProductById(string id)
        {
            foreach (AppStoreProduct product in AppStore.inAppProducts)
            {
                if (product.id == id)
                {
                    return product;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Creature table indexed by id; Init must run before Get.
    /// </summary>
    [Serializable]
    public class CreaturesData
    {
        public CreatureData[] creatures;

        Dictionary<int, CreatureData> creaturesDic { get; set; }

        public void Init()
        {
            creaturesDic = new Dictionary<int, CreatureData>();
            foreach (CreatureData creature in creatures)
            {
                // Dictionary.Add throws on a repeated id, so creature ids in the JSON must be
                // unique.
                creaturesDic.Add(creature.id, creature);
            }
        }

        /// <summary>
        /// Unlike the epoch, planet, upgrade and booster lookups, an unknown id gives null instead
        /// of throwing.
        /// </summary>
        public CreatureData Get(int id)
        {
            if (creaturesDic.ContainsKey(id) == true)
            {
                return creaturesDic[id];
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Epoch tree: each epoch lists its creatures and the ids of the epochs that can follow it,
    /// with epochLevel grouping epochs by step.
    /// </summary>
    [Serializable]
    public class EpochsData
    {
        public EpochData[] epochs;

        Dictionary<int, EpochData> epochById { get; set; }
        /// <summary>
        /// Maps each creature id to the one epoch containing it; a creature listed in two epochs
        /// makes Init throw.
        /// </summary>
        Dictionary<int, EpochData> epochByCreature { get; set; }
        /// <summary>
        /// Epochs grouped by level, used to search for a predecessor one level down.
        /// </summary>
        Dictionary<int, List<EpochData>> epochsByLevel { get; set; }


        public void Init()
        {
            epochById = new Dictionary<int, EpochData>();
            epochByCreature = new Dictionary<int, EpochData>();

            epochsByLevel = new Dictionary<int, List<EpochData>>();

            
            foreach (EpochData epoch in epochs)
            {
                // Duplicate epoch ids throw here.
                epochById.Add(epoch.id, epoch);

                if (epochsByLevel.ContainsKey(epoch.epochLevel) == false)
                {
                    epochsByLevel.Add(epoch.epochLevel, new List<EpochData>());
                }
                epochsByLevel[epoch.epochLevel].Add(epoch);

                foreach (int creatureId in epoch.creatures)
                {
                    epochByCreature.Add(creatureId, epoch);
                }

                // An epoch with no following epochs ends a branch, so its first creature is
                // flagged as final form. This needs Creatures.Init to have run, and an empty
                // creatures list would throw on index 0.
                if (epoch.nextEpochs == null || epoch.nextEpochs.Count == 0)
                {
                    Core.GameData.Creatures.Get(epoch.creatures[0]).IsFinalForm = true;
                }
            }

            // Second pass, run after every level list is complete. Each epoch above level 1 takes
            // as PrevEpochId the first epoch one level lower whose nextEpochs contains it. Level-1
            // epochs keep 0, which GetEpochsList treats as having no predecessor.
            foreach (EpochData epoch in epochs)
            {
                if (epoch.epochLevel != 1)
                {
                    // Indexing epochsByLevel throws KeyNotFoundException if no epoch exists at the
                    // level below.
                    for (int i = 0; i < epochsByLevel[epoch.epochLevel - 1].Count; i++)
                    {
                        EpochData prevEpoch = epochsByLevel[epoch.epochLevel - 1][i];
                        if (prevEpoch.nextEpochs != null && prevEpoch.nextEpochs.Contains(epoch.id) == true)
                        {
                            epoch.PrevEpochId = prevEpoch.id;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the epochs array in stored order, not the nextEpochs links. With creatures [1, 2]
        /// in epochs[0] and [3] in epochs[1], id 2 yields 3 and true, and id 1 yields 2. Id 3, last
        /// in the last array entry, returns false with -1, as does an id found nowhere.
        /// </summary>
        public bool GetNextCreature(int id, out int nextCreatureId)
        {
            nextCreatureId = -1;
            for (int i = 0; i < epochs.Length; i++)
            {
                EpochData epoch = epochs[i];
                int n = epoch.creatures.Count;
                for (int j = 0; j < n; j++)
                {
                    if (epoch.creatures[j] == id)
                    {
                        if (j < n - 1)
                        {
                            nextCreatureId = epoch.creatures[j + 1];
                        }
                        else
                        {
                            if (i < epochs.Length - 1)
                            {
                                nextCreatureId = epochs[i + 1].creatures[0];
                            }
                            else
                            {
                                return false;//maxCreature
                            }
                        }
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown id.
        /// </summary>
        public EpochData GetById(int id)
        {
            return epochById[id];
        }

        /// <summary>
        /// Throws KeyNotFoundException for a creature that no epoch lists.
        /// </summary>
        public EpochData GetByCreatureId(int id)
        {
            return epochByCreature[id];
        }


        /// <summary>
        /// Counts epochs along the chain from epochs[0], always following the first entry of
        /// nextEpochs. For a chain A -&gt; B -&gt; C where C has no next epoch, the result is 3.
        /// </summary>
        public int GetEpochsDepth()
        {
            int result = 0;
            EpochData epoch = epochs[0];
            while (epoch != null)
            {
                result++;
                if (epoch.nextEpochs != null && epoch.nextEpochs.Count > 0)
                {
                    epoch = Core.GameData.Epochs.GetById(epoch.nextEpochs[0]);
                }
                else
                {
                    epoch = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the full path through withEpochId. It first goes forward along first-next links
        /// to a branch end, then goes backward through PrevEpochId, inserting each predecessor at
        /// the front. For A -&gt; B -&gt; C with withEpochId B, the forward pass gives [B, C] and
        /// the backward pass makes [A, B, C].
        /// </summary>
        public List<int> GetEpochsList(int withEpochId)
        {
            List<int> result = new List<int>();
            GetEpochsDepth();
            EpochData nowEpoch = Core.GameData.Epochs.GetById(withEpochId);


            EpochData epoch = nowEpoch;
            while (epoch != null)
            {
                result.Add(epoch.id);
                if (epoch.nextEpochs != null && epoch.nextEpochs.Count > 0)
                {
                    epoch = Core.GameData.Epochs.GetById(epoch.nextEpochs[0]);
                }
                else
                {
                    epoch = null;
                }
            }


            epoch = nowEpoch;
            // Stops at PrevEpochId 0, the value Init leaves on level-1 epochs.
            while (epoch.PrevEpochId != 0)
            {
                epoch = Core.GameData.Epochs.GetById(epoch.PrevEpochId);
                result.Insert(0, epoch.id);
            }

            return result;
        }
    }

    /// <summary>
    /// Planet table plus two base soft prices, whose BigInt fields are filled from the matching Str
    /// strings after Json.NET has populated the object.
    /// </summary>
    [Serializable]
    public class PlanetsData
    {
        public BigInt basicPlanetPriceSoft;
        public BigInt basicCreaturePriceSoft;

        public PlanetData[] planets;

        Dictionary<int, PlanetData> planetsDic;

        public string basicPlanetPriceSoftStr;
        public string basicCreaturePriceSoftStr;


        public void Init()
        {
            planetsDic = new Dictionary<int, PlanetData>();

            foreach (PlanetData planet in planets)
            {
                planetsDic.Add(planet.id, planet);
            }
        }

        public PlanetData GetPlanet(int id)
        {
            // Throws KeyNotFoundException for an unknown planet id.
            return planetsDic[id];
        }

        /// <summary>
        /// Json.NET invokes this after filling the fields, converting the decimal strings into the
        /// BigInt values the price code multiplies.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized] 
        internal void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context) 
        { 
            basicPlanetPriceSoft = BigInt.Parse(basicPlanetPriceSoftStr);
            basicCreaturePriceSoft = BigInt.Parse(basicCreaturePriceSoftStr);
        }
    }

    [Serializable]
    public class PlanetData
    {
        public int id;
        public string planetName;
        public string priceFactorSoftStr;
        public string incomeFactorSoftStr;
        public float evolutionBaseSoft;
        public float purchasesBaseSoft;
        public int creaturePriceIncreaseHard;

        public BigInt pricesFactorSoft; 
        public BigInt incomeFactorSoft;

        /// <summary>
        /// Planet price is basicPlanetPriceSoft times the factor of the planet registered under
        /// this id; for example, a base of 100 and a factor of 5 give 500 soft.
        /// </summary>
        public Price GetPrice()
        {
            PlanetData current = Core.GameData.Planets.GetPlanet(id);
            return new Price() { priceType = MoneyType.Soft, priceValue = Core.GameData.Planets.basicPlanetPriceSoft * current.pricesFactorSoft }; 
        }

        /// <summary>
        /// Turns the two decimal factor strings into BigInt after deserialisation.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized] 
        internal void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context) 
        { 
            pricesFactorSoft = BigInt.Parse(priceFactorSoftStr);
            incomeFactorSoft = BigInt.Parse(incomeFactorSoftStr);
        }
    }

    [Serializable]
    public class UpgradesData
    {
        public UpgradeData[] upgrades;

        /// <summary>
        /// Keyed by upgradeType, so each type may appear only once; a repeat throws in Init.
        /// </summary>
        Dictionary<UpgradeType, UpgradeData> upgradesDic;

        public void Init()
        {
            upgradesDic = new Dictionary<UpgradeType, UpgradeData>();

            foreach (UpgradeData upgrade in upgrades)
            {
                upgradesDic.Add(upgrade.upgradeType, upgrade);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException if no upgrade of that type was loaded.
        /// </summary>
        public UpgradeData UpgradeByType(UpgradeType type)
        {
            return upgradesDic[type];
        }
    }

    [Serializable]
    public class UpgradeData
    {
        public UpgradeType upgradeType;
        public UpgradeStep[] steps;
        public int unlockCreatureId;

        /// <summary>
        /// Sums step values from index 0 through upgradeIndex inclusive, clamped to the step count.
        /// For values [2, 3, 5], index 1 gives 5, index 10 gives 10 and index -1 gives 0.
        /// </summary>
        public int TotalValue(int upgradeIndex)
        {
            int result = 0;
            for (int i = 0; i <= upgradeIndex && i < steps.Length; i++)
            {
                result += steps[i].value;
            }
            return result;
        }
    }

    [Serializable]
    public class UpgradeStep
    {
        public Price price;
        public int value;

        /// <summary>
        /// Builds a new Price so the multiplied amount is assigned to the copy's property, not to
        /// the stored step price. Soft prices scale by the current planet's price factor, so 50 at
        /// factor 3 costs 150; hard prices pass through unchanged.
        /// </summary>
        public Price GetPrice()
        {
            Price result = new Price();
            result.priceType = price.priceType;
            result.priceValue = price.priceValue;

            if (result.priceType == MoneyType.Soft)
            {
                PlanetData planet = Core.GameData.Planets.GetPlanet(Core.Player.PlanetsSave.currentPlanetId);
                result.priceValue *= planet.pricesFactorSoft;
            }

            return result;
        }
    }

    [Serializable]
    public class EpochData
    {
        public int id;
        public string epochName;
        public List<int> nextEpochs;
        public List<int> creatures;
        public int epochLevel;


        Dictionary<int, Sprite> spritesByPlanetsIds;

        /// <summary>
        /// Created on first use, the cache is keyed by planet id. Each new planet id loads
        /// EpochSprites/&lt;epoch id&gt; from Resources once, and later calls reuse the stored
        /// sprite.
        /// </summary>
        public Sprite EpochSprite(int planetId)
        {
            if (spritesByPlanetsIds == null)
            {
                spritesByPlanetsIds = new Dictionary<int, Sprite>();
            }
            if (spritesByPlanetsIds.ContainsKey(planetId) == false)
            {
                spritesByPlanetsIds.Add(planetId, Resources.Load<Sprite>("EpochSprites/" + id));
            }

            return spritesByPlanetsIds[planetId];
        }


        /// <summary>
        /// Set by EpochsData.Init; 0 means the epoch has no predecessor.
        /// </summary>
        public int PrevEpochId { get; set; }

        Sprite icon { get; set; }
        /// <summary>
        /// Loaded from EpochIcons/&lt;id&gt; on first access. A missing sprite leaves icon null, so
        /// the load is retried on the next access.
        /// </summary>
        public Sprite EpochIcon 
        { 
            get
            {
                if (icon == null)
                {
                    icon = Resources.Load<Sprite>("EpochIcons/" + id);
                }
                return icon;
            }
        }
    }

    [Serializable]
    public class CreatureData
    {
        public int id;
        public string creatureName;
        public int creatureRank;
        public int basePriceHard;
        public BigInt basicIncomeSoft;
        public string basicIncomeSoftStr;

        /// <summary>
        /// Set by EpochsData.Init on the first creature of each epoch that has no following epochs.
        /// </summary>
        public bool IsFinalForm { get; set; }

        Sprite sprite { get; set; }
        /// <summary>
        /// Taken from the creature icon set in game settings, by creature id.
        /// </summary>
        public Sprite CreatureSprite { get => Core.GameSettings.creaturesIcons.GetIcon(id); }


        /// <summary>
        /// Income is the base income times the current planet's income factor, then times the
        /// integer VIP bonus while VIP is active. For example, 10 at factor 4 gives 40, and with a
        /// VIP bonus of 2 gives 80.
        /// </summary>
        public BigInt GetSoftPerSecond()
        {
            PlanetData planet = Core.GameData.Planets.GetPlanet(Core.Player.PlanetsSave.currentPlanetId);
            BigInt val = basicIncomeSoft * planet.incomeFactorSoft;
            if (Core.Store.VipActive == true)
            {
                return val * Core.GameData.AppStore.vip.softMoneyIncomeBonus;
            }
            return val;
        }


        /// <summary>
        /// Replaces basicIncomeSoft with the parsed decimal string once deserialisation is done.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized] 
        internal void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        { 
            basicIncomeSoft = BigInt.Parse(basicIncomeSoftStr);
        }
    }

    [Serializable]
    public class AppStoreData
    {
        public AppStoreProduct[] inAppProducts;
        public InGameProduct[] inGameProducts;
        public Reward hardAdsBonusReward;

        public BoosterData[] boosters;
        public VipData vip;

        /// <summary>
        /// Keyed by booster type; a repeated type throws in Init.
        /// </summary>
        Dictionary<BoosterType, BoosterData> boostersDic;

        public void Init()
        {
            boostersDic = new Dictionary<BoosterType, BoosterData>();

            foreach (BoosterData booster in boosters)
            {
                boostersDic.Add(booster.boosterType, booster);
            }
        }

        public BoosterData GetBooster(BoosterType type)
        {
            // Throws KeyNotFoundException for a booster type not in the data.
            return boostersDic[type];
        }
    }

    [Serializable]
    public class VipData
    {
        /// <summary>
        /// Multiplier on hard money from in-app rewards, applied in Reward.Take with two-decimal
        /// precision.
        /// </summary>
        public float hardMoneyBonus;
        /// <summary>
        /// Whole-number multiplier on per-creature soft income while VIP is active.
        /// </summary>
        public int softMoneyIncomeBonus;
        public int hardMoneyDailyBonus;
    }

    [Serializable]
    public class BoosterData
    {
        public BoosterType boosterType;
        public Price price;
        public int durationSeconds;
    }

    /// <summary>
    /// In JSON the amount travels as a decimal string: OnSerializing writes priceValueStr from
    /// priceValue, and OnDeserialized parses it back.
    /// </summary>
    [Serializable]
    public class Price
    {
        public MoneyType priceType;

        public string priceValueStr;
        public BigInt priceValue { get; set; }

        [System.Runtime.Serialization.OnSerializing] 
        internal void OnSerializingMethod(System.Runtime.Serialization.StreamingContext context) 
        { 
            priceValueStr = priceValue.ToString();
        }

        [System.Runtime.Serialization.OnDeserialized] 
        internal void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context) 
        { 
            priceValue = BigInt.Parse(priceValueStr);
        }
    }

    /// <summary>
    /// value holds BigInt money amounts from valueStr, while valueInt is the amount passed to
    /// booster time.
    /// </summary>
    [Serializable]
    public class Reward
    {
        public RewardType type;

        public string valueStr;
        public int valueInt;
        public BigInt value { get; set; }

        [System.Runtime.Serialization.OnSerializing] 
        internal void OnSerializingMethod(System.Runtime.Serialization.StreamingContext context) 
        { 
            valueStr = value.ToString();
        }

        [System.Runtime.Serialization.OnDeserialized] 
        internal void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context) 
        {
            // An absent or empty valueStr leaves value at its default, for rewards that only use
            // valueInt or no amount at all.
            if (string.IsNullOrEmpty(valueStr) == false)
            {
                value = BigInt.Parse(valueStr);
            }
        }

        /// <summary>
        /// Applies the reward according to its type and always returns true. The item and current
        /// screen are passed on only for hard money, and types without a case here change nothing.
        /// </summary>
        public bool Take(string item, bool fromInApp = false)
        {
            // Before the UI exists, the source screen stays empty.
            GameScreen source = GameScreen.empty;
            if(Core.UI != null)
            {
                source = Core.UI.GetGameScreen();
            }

            Debug.Log(type + " " + value + " " + valueInt);
            switch (type)
            {
                case RewardType.MoneyHard:
                    // Only in-app hard money gets the VIP bonus. The float bonus becomes a
                    // truncated integer percentage, so a bonus of 1.5 gives 150 and 200 gems
                    // become 200 * 150 / 100 = 300.
                    if (fromInApp == true && Core.Store.VipActive == true)
                    {
                        Core.Player.AddMoney(MoneyType.Hard, value * (BigInt)(int)(Core.GameData.AppStore.vip.hardMoneyBonus * 100.0f) / (BigInt)100, GameCategory.empty, source, item);
                    }
                    else
                    {
                        Core.Player.AddMoney(MoneyType.Hard, value, GameCategory.empty, source, item);
                    }
                    break;
                case RewardType.MoneySoft:
                    Core.Player.AddMoney(MoneyType.Soft, value);
                    break;
                case RewardType.NoAds:
                    Core.Player.NoAds = 1;
                    break;

                case RewardType.MoneySoftBySoftSpeed:
                    // Grants value times the current soft income per second, using 1 when that
                    // rate is zero so a zero rate still grants value.
                    BigInt amount = GameManager.gameController.MoneySoftSpeed == (BigInt)0 ? (BigInt)1 : GameManager.gameController.MoneySoftSpeed;
                    Core.Player.AddMoney(MoneyType.Soft, value * amount);
                    break;

                case RewardType.MaxCreature:
                    // Adds another copy of the last entry in the last planet's collection; an
                    // empty collection makes the index -1, which throws.
                    int creaturesCount = Core.Player.PlanetsSave.LastPlanet.collection.Count;
                    int maxId = Core.Player.PlanetsSave.LastPlanet.collection[creaturesCount - 1];
                    Core.Player.PlanetsSave.LastPlanet.AddCreature(maxId, true);
                    GameManager.UpdateCurrentPlanet();
                    break;

                // Picks a random creature of the game view's selected epoch from the current
                // planet's collection. Any entry equal to the collection's last id is skipped
                // unless nothing has been gathered yet. For [3, 5, 5] with both in the epoch, only
                // 3 is eligible; for [5] alone, 5 is. Duplicates stay in the list and weight the
                // draw.
                case RewardType.RandomCreatureFromCurrentEpoch:
                    int epochId = GameManager.gameView.selectedEpochId;
                    PlanetSave planetSave = Core.Player.PlanetsSave.CurrentPlanet;

                    List<int> idsInEpoch = new List<int>();

                    for (int i = 0; i < planetSave.collection.Count; i++)
                    {
                        int creatureId = planetSave.collection[i];

                        bool isNeededEpoch = Core.GameData.Epochs.GetByCreatureId(creatureId).id == epochId;
                        bool isLastCreature = planetSave.collection[planetSave.collection.Count - 1] == creatureId;

                        if(isNeededEpoch == true)
                        {
                            if(isLastCreature == false || idsInEpoch.Count == 0)
                            {
                                idsInEpoch.Add(creatureId);
                            }
                        }
                    }

                    if (idsInEpoch.Count > 0)
                    {
                        // Random.Range with int bounds excludes the upper bound, so every index
                        // can be drawn.
                        int newCreatureId = idsInEpoch[UnityEngine.Random.Range(0, idsInEpoch.Count)];
                        GameManager.gameController.AddCreatureRandomPosition(newCreatureId);
                    }
                    break;

                case RewardType.BoosterIncomeX4:
                    // valueInt is the booster time added.
                    Core.Boosters.AddBoosterTime(BoosterType.IncomeX4, valueInt);
                    break;

                case RewardType.BoosterCreaturesDiscount:
                    Core.Boosters.AddBoosterTime(BoosterType.CreaturesDiscount, valueInt);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Only the two money types have an icon; every other type gives null.
        /// </summary>
        public Sprite icon
        { 
            get
            {
                switch (type)
                {
                    case RewardType.MoneyHard:
                        return Core.GameSettings.Icons.HardMoneyBig;
                    case RewardType.MoneySoft:
                        return Core.GameSettings.Icons.SoftMoneyBig;
                }
                return null;
            }
        }

        /// <summary>
        /// Display name for money and no-ads rewards; other types give an empty string.
        /// </summary>
        public string name
        {
            get
            {
                switch (type)
                {
                    case RewardType.MoneyHard:
                        return "Gems";
                    case RewardType.MoneySoft:
                        return "Coins";
                    case RewardType.NoAds:
                        return "No ads";
                }
                return string.Empty;
            }
        }
    }


    

}
